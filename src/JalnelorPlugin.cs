using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Windows;
using Autodesk.AutoCAD.Ribbon;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace TCADRIB
{
    /// <summary>
    /// Entry point AutoCAD loads with the assembly. Hides the listed ribbon tabs once the ribbon
    /// exists; the document event in JalnelorCommands hides them when a drawing has opened.
    /// </summary>
    public class JalnelorPlugin : IExtensionApplication
    {
        public void Initialize()
        {
            // At start-up AutoCAD loads the plug-in before the ribbon palette set is created.
            if (RibbonServices.RibbonPaletteSet != null)
                RibCntrl_Initialized();
            else
                RibbonServices.RibbonPaletteSetCreated += (sender, e) => RibCntrl_Initialized();
        }

        /// <summary>
        /// Close few tabs in ribbon that are not active for TeamCAD
        /// </summary>
        private void RibCntrl_Initialized()
        {
            // Tab names are matched against AutomationName without regard to case, so the casing
            // here does not need to match the ribbon.
            List<string> tabsForClose = new List<string> { 
                "PowerMenu", 
                "AutoAREA (TA)", "AutoAREA (JER)", "AutoAREA (IL)", "AutoAREA (OLD)",
                "GeoMAVAT", "GeoTAZAR", "GeoCADASTER", "TabaMAVAT", 
                "Reshimot", "Tcplan", "Civil3DIL" 
            };

            foreach (RibbonTab RunTab in GetRibbonCtrl().Tabs)
            {
                string tabName = RunTab.AutomationName;

                foreach (string name in tabsForClose)
                {
                    if (IsSameString(tabName, name))
                    {
                        // A tab that is already hidden is left untouched. Either way the inner
                        // loop stops at the first matching name.
                        if (RunTab.IsVisible == false)
                            break;
                        RunTab.IsVisible = false;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Compares the two strings after ToUpper, so "Open" and "OPEN" count as equal. Neither
        /// argument may be null.
        /// </summary>
        private bool IsSameString(string str1, string str2)
        {
            return str1.ToUpper() == str2.ToUpper();
        }
        private Editor GetEditor()
        {
            return AcAp.DocumentManager.MdiActiveDocument.Editor;
        }
        // Get ribbon control
        private RibbonControl GetRibbonCtrl()
        {
            // This needs the ribbon palette set to exist already, so callers should only run once
            // the ribbon has been created.
            return RibbonServices.RibbonPaletteSet.RibbonControl;
        }

        public void Terminate()
        {
        }
    }
}
