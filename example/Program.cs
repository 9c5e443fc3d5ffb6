// Example program that does AutoCAD's part over the stand-in in stubs/AutoCAD: it loads the
// plug-in, creates the ribbon with the tabs named as arguments and reads standard input as the
// command line, printing the tabs after each line.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace TCADRIB.Example
{
    public static class Program
    {
        private static readonly Assembly plugin = Assembly.Load("TCADRIB");

        /// <summary>
        /// Starts the host with one active document and a ribbon of the tabs given as arguments.
        /// </summary>
        public static void Main(string[] tabNames)
        {
            AcAp.DocumentManager.MdiActiveDocument = new Document();
            // As at AutoCAD's start-up, the plug-in is loaded before the ribbon is created.
            Type application = plugin.GetTypes().Single(type => typeof(IExtensionApplication).IsAssignableFrom(type));
            ((IExtensionApplication)Activator.CreateInstance(application)).Initialize();
            RibbonServices.CreateRibbonPaletteSet(tabNames);
            PrintTabs();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("Command: " + line);
                Run(line.Trim());
                PrintTabs();
            }
        }

        // "OPEN name.dwg" opens a drawing into a new document, "(Name "a" "b")" calls a LISP
        // function, and a bare word runs a command.
        private static void Run(string line)
        {
            Match lisp = Regex.Match(line, @"^\(([^\s()]+)(.*)\)$");
            if (line.StartsWith("OPEN ", StringComparison.OrdinalIgnoreCase))
            {
                AcAp.DocumentManager.Open();
                Console.WriteLine(line.Substring(5).Trim() + " opened.");
            }
            else if (lisp.Success)
            {
                MethodInfo function = Find<LispFunctionAttribute>(lisp.Groups[1].Value, found => found.GlobalName);
                if (function == null)
                {
                    Console.WriteLine("no function definition: " + lisp.Groups[1].Value);
                    return;
                }
                TypedValue[] values = Regex.Matches(lisp.Groups[2].Value, "\"([^\"]*)\"")
                    .Select(arg => new TypedValue((int)LispDataType.Text, arg.Groups[1].Value)).ToArray();
                // AutoCAD passes a null buffer to a function called with no arguments.
                ResultBuffer args = values.Length == 0 ? null : new ResultBuffer(values);
                TypedValue result = (TypedValue)Invoke(function, args);
                Console.WriteLine(result.TypeCode == (int)LispDataType.T_atom ? "T" : "nil");
            }
            else
            {
                MethodInfo command = Find<CommandMethodAttribute>(line, found => found.GlobalName);
                if (command == null)
                    Console.WriteLine("Unknown command \"" + line + "\".");
                else
                    Invoke(command);
            }
        }

        private static MethodInfo Find<T>(string name, Func<T, string> globalName) where T : Attribute
        {
            return plugin.GetTypes().SelectMany(type => type.GetMethods()).FirstOrDefault(method =>
                method.GetCustomAttribute<T>() is T found
                && String.Equals(globalName(found), name, StringComparison.OrdinalIgnoreCase));
        }

        private static object Invoke(MethodInfo method, params object[] args)
        {
            return method.Invoke(Activator.CreateInstance(method.DeclaringType), args);
        }

        private static void PrintTabs()
        {
            foreach (RibbonTab tab in RibbonServices.RibbonPaletteSet.RibbonControl.Tabs)
            {
                Console.WriteLine("  " + tab.AutomationName + ": " + (tab.IsVisible ? "visible" : "hidden")
                    + ", " + (tab.IsActive ? "active" : "inactive"));
            }
        }
    }
}
