/*
 * Provides an AutoCAD command and a LISP function that show, activate or hide ribbon tabs,
 * matching each tab's automation name against a given name regardless of case. The EndOpenDocEvent
 * command subscribes a handler that hides a fixed list of tabs when a drawing opens. RibbonTeamCAD
 * validates its two arguments first, then scans the ribbon tabs and acts on the first tab whose
 * name matches. Both paths reach the ribbon through RibbonServices.RibbonPaletteSet, so they need
 * the ribbon palette set to exist.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Windows;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Ribbon;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace TCADRIB
{
    public class JalnelorCommands
    {
        [CommandMethod("EndOpenDocEvent")]
        public void AddDocEvent()
        {
            // The active document's event fires only if its drawing is still opening. A drawing
            // opened later gets a new document, whose drawing has opened once it is created.
            AcAp.DocumentManager.MdiActiveDocument.EndDwgOpen += AcDoc_EndDwgOpen;
            // The handler never reads its event arguments, so null is passed in their place.
            AcAp.DocumentManager.DocumentCreated += (sender, e) => AcDoc_EndDwgOpen(sender, null);
        }
        private void AcDoc_EndDwgOpen(object sender, Autodesk.AutoCAD.ApplicationServices.DrawingOpenEventArgs e)
        {
            // This list must match the one in JalnelorPlugin so both paths hide the same tabs.
            List<string> tabsForClose = new List<string> { 
                "PowerMenu", 
                "AutoAREA (TA)", "AutoAREA (JER)", "AutoAREA (IL)", "AutoAREA (OLD)",
                "GeoMAVAT", "GeoTAZAR", "GeoCADASTER", "TabaMAVAT", 
                "Reshimot", "Tcplan", "Civil3DIL" 
            };

            // The inner break ends the name search once a tab has matched, since one tab needs at
            // most one change.
            foreach (RibbonTab RunTab in GetRibbonCtrl().Tabs)
            {
                string tabName = RunTab.AutomationName;

                foreach (string name in tabsForClose)
                {
                    if (IsSameString(tabName, name))
                    {
                        // A tab that is already hidden is left unchanged.
                        if (RunTab.IsVisible == false)
                            break;
                        RunTab.IsVisible = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// RibbonTeamCAD - this function is LISP function of ribbon tab management 
        /// This function can open and close ribbon table
        /// </summary>
        /// <param name="args[0]">the keyboard shortcut of the ribbon table</param>
        /// <param name="args[1]">"open" or "close" argument</param>
        [LispFunction("RibbonTeamCAD")]
        public TypedValue RibbonTeamCAD(ResultBuffer args)
        {
            Editor ed = GetEditor();
            if (!ValidateLispArgs(ed, args))
            {
                return new TypedValue((int)LispDataType.Nil);
            }

            // ValidateLispArgs has confirmed that there are exactly two values, that the first is
            // not empty and that the second is open or close in any case.
            string tabShortcut = Convert.ToString(args.AsArray()[0].Value);
            string action = Convert.ToString(args.AsArray()[1].Value);

            // run on all ribbon tabs for find give name
            foreach (RibbonTab RunTab in GetRibbonCtrl().Tabs)
            {
                // For example, ("reshimot" "OPEN") matches a tab named Reshimot, makes it visible
                // if it was hidden, and activates it.
                if (IsSameString(RunTab.AutomationName, tabShortcut))
                {
                    if (IsSameString(action, "open"))
                    {
                        if (RunTab.IsVisible == false)
                        {
                            RunTab.IsVisible = true;
                            RunTab.IsActive = true;
                        }
                        else
                            RunTab.IsActive = true;
                    }
                    else if (IsSameString(action, "close"))
                    {
                        // Closing a tab that is already hidden changes nothing, but the call still
                        // returns T below.
                        if (RunTab.IsVisible == true)
                        {
                            RunTab.IsVisible = false;
                            RunTab.IsActive = false;
                        }
                    }

                    // T means a tab name matched, whether or not any visibility changed; the
                    // return also stops the search at the first match.
                    return new TypedValue((int)LispDataType.T_atom);
                }
            }
            // Nil tells the LISP caller that no ribbon tab had the given name.
            return new TypedValue((int)LispDataType.Nil);
        }

        /// <summary>
        /// A missing or wrong-length argument list returns at once, while the two value checks both
        /// run, so both of their messages can print.
        /// </summary>
        private bool ValidateLispArgs(Editor ed, ResultBuffer args)
        {
            bool result = true;
            if (args == null)
            {
                ed.WriteMessage("\nIncorrect number of arguments.  Expected 1 parameter, received none\n");
                return false;
            }

            if (args.AsArray().Length != 2)
            {
                ed.WriteMessage(
                    "\nRibbonTeamCAD - Incorrect number of arguments.  Expected two Strings " +
                    "- tab keyboard shortcut and open or close argument\n");
                return false;
            }

            string action = Convert.ToString(args.AsArray()[1].Value);
            string tabShortcut = Convert.ToString(args.AsArray()[0].Value);

            // Convert.ToString turns a null value into an empty string, so a nil first argument
            // fails here.
            if (String.IsNullOrEmpty(tabShortcut))
            {
                ed.WriteMessage(
                    "\nIncorrect first argument.\n");
                result = false;
            }
            if (!IsSameString(action, "open") && !IsSameString(action, "close"))
            {
                ed.WriteMessage(
                    "\nIncorrect second argument " + action + ".\n");
                result = false;
            }
            return result;
        }

        private Editor GetEditor()
        {
            // This needs an active document, and it throws if none is open.
            return AcAp.DocumentManager.MdiActiveDocument.Editor;
        }
        // Get ribbon control
        private RibbonControl GetRibbonCtrl()
        {
            return RibbonServices.RibbonPaletteSet.RibbonControl;
        }
        private bool IsSameString(string str1, string str2)
        {
            // Both strings are upper-cased with the current culture and compared; a null first
            // string throws.
            return str1.ToUpper() == str2.ToUpper();
        }
    }
}
