/*
 * Drives the plug-in the way the host would, through the static document manager and ribbon
 * services: each test builds a ribbon with known tab names, triggers start-up, a drawing-open
 * event or the LISP function, and then checks each tab's IsVisible and IsActive flags. Console
 * output is captured so the plug-in's command-line messages can be checked.
 */
using System;
using System.IO;
using System.Linq;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using Xunit;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

// The host's document, ribbon and command line are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TCADRIB.Tests
{
    /// <summary>
    /// Drives the plug-in as AutoCAD would, through the stand-in in stubs/AutoCAD.
    /// </summary>
    public class RibbonTabTests
    {
        /// <summary>
        /// Collects everything the Editor writes, because the constructor points Console.Out here;
        /// only the wrong-argument test reads it.
        /// </summary>
        private readonly StringWriter commandLine = new StringWriter();

        public RibbonTabTests()
        {
            // xUnit builds a new instance for each test, so every test starts with a fresh active
            // document that carries no EndDwgOpen handlers from earlier tests.
            AcAp.DocumentManager.MdiActiveDocument = new Document();
            Console.SetOut(commandLine);
        }

        [Fact]
        public void LoadingPluginHidesListedTabsOnceRibbonExists()
        {
            // Loaded at start-up, before the ribbon is created.
            RibbonServices.RibbonPaletteSet = null;
            new JalnelorPlugin().Initialize();
            RibbonServices.CreateRibbonPaletteSet("PowerMenu", "Home", "geotazar");
            Assert.False(Tab("PowerMenu").IsVisible);
            Assert.False(Tab("geotazar").IsVisible);
            Assert.True(Tab("Home").IsVisible);

            // Loaded late, when the ribbon is already there.
            RibbonServices.RibbonPaletteSet = new RibbonPaletteSet("Tcplan", "Insert");
            // The ribbon is assigned directly and no creation event is raised, so this covers
            // initializing against a ribbon that already exists.
            new JalnelorPlugin().Initialize();
            Assert.False(Tab("Tcplan").IsVisible);
            Assert.True(Tab("Insert").IsVisible);
        }

        [Fact]
        public void EndOpenDocEventHidesListedTabsWhenDrawingHasOpened()
        {
            RibbonServices.RibbonPaletteSet = new RibbonPaletteSet("Home", "PowerMenu", "AutoAREA (TA)", "Civil3DIL");
            new JalnelorCommands().AddDocEvent();
            Assert.True(Tab("PowerMenu").IsVisible);

            // Raises EndDwgOpen on the document that was active when AddDocEvent ran.
            AcAp.DocumentManager.MdiActiveDocument.EndOpen();

            Assert.False(Tab("PowerMenu").IsVisible);
            Assert.False(Tab("AutoAREA (TA)").IsVisible);
            Assert.False(Tab("Civil3DIL").IsVisible);
            Assert.True(Tab("Home").IsVisible);

            // A drawing opened later comes in a new document.
            Tab("PowerMenu").IsVisible = true;
            // Open replaces the active document and raises DocumentCreated, so the tab is hidden
            // again only if the hook also reaches documents created later.
            AcAp.DocumentManager.Open();
            Assert.False(Tab("PowerMenu").IsVisible);
        }

        [Fact]
        public void RibbonTeamCADOpensAndClosesTabByName()
        {
            RibbonServices.RibbonPaletteSet = new RibbonPaletteSet("Home", "Insert");
            Tab("Home").IsVisible = false;

            // Both the tab name and the action are given in a different case from the ribbon, so
            // both must match case-insensitively.
            Assert.Equal((int)LispDataType.T_atom, Lisp("home", "OPEN").TypeCode);
            Assert.True(Tab("Home").IsVisible);
            Assert.True(Tab("Home").IsActive);

            Assert.Equal((int)LispDataType.T_atom, Lisp("HOME", "close").TypeCode);
            Assert.False(Tab("Home").IsVisible);
            Assert.False(Tab("Home").IsActive);

            // A visible tab is only activated.
            Assert.Equal((int)LispDataType.T_atom, Lisp("Insert", "open").TypeCode);
            Assert.True(Tab("Insert").IsActive);

            // A name with no matching tab returns Nil instead of throwing.
            Assert.Equal((int)LispDataType.Nil, Lisp("Nope", "open").TypeCode);
        }

        [Theory]
        [InlineData(new string[0], "Expected 1 parameter, received none")]
        [InlineData(new[] { "Home" }, "Expected two Strings")]
        [InlineData(new[] { "", "open" }, "Incorrect first argument.")]
        [InlineData(new[] { "Home", "shut" }, "Incorrect second argument shut.")]
        public void RibbonTeamCADRejectsWrongArguments(string[] args, string message)
        {
            RibbonServices.RibbonPaletteSet = new RibbonPaletteSet("Home");

            // Each bad call returns Nil, writes its message and leaves the tab untouched.
            Assert.Equal((int)LispDataType.Nil, Lisp(args).TypeCode);
            Assert.Contains(message, commandLine.ToString());
            Assert.True(Tab("Home").IsVisible);
            Assert.False(Tab("Home").IsActive);
        }

        private static RibbonTab Tab(string name)
        {
            // Single throws when the name is missing or appears twice, so a misspelt name fails
            // the test.
            return RibbonServices.RibbonPaletteSet.RibbonControl.Tabs.Single(tab => tab.AutomationName == name);
        }

        // AutoCAD passes a null buffer when the function is called with no arguments.
        private static TypedValue Lisp(params string[] args)
        {
            // With no strings the buffer is null, as in the example host's Run.
            ResultBuffer buffer = args.Length == 0 ? null
                : new ResultBuffer(args.Select(arg => new TypedValue((int)LispDataType.Text, arg)).ToArray());
            return new JalnelorCommands().RibbonTeamCAD(buffer);
        }
    }
}
