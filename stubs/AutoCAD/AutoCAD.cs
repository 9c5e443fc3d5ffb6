// Stand-in for AutoCAD's .NET API, which these machines lack. It is not AutoCAD: it holds only the
// types and members the plug-in calls, plus the few a host program needs to drive them (set the
// active document, open a drawing into a new one, create the ribbon with its tabs). Editor writes
// to the console, which stands for AutoCAD's command line.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// The class of a plug-in's assembly that the host creates and initializes when it loads it.
    /// </summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>
    /// Marks a method the host runs when its command name is typed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }

    /// <summary>
    /// Marks a method the host calls as a LISP function of that name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class LispFunctionAttribute : Attribute
    {
        public LispFunctionAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }

    /// <summary>
    /// Type codes of LISP values passed in and out of a LISP function.
    /// </summary>
    public enum LispDataType
    {
        Nil,
        T_atom,
        Text
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// One value with its type code.
    /// </summary>
    public struct TypedValue
    {
        public TypedValue(int typeCode, object value = null)
        {
            TypeCode = typeCode;
            Value = value;
        }

        public int TypeCode { get; }
        public object Value { get; }
    }

    /// <summary>
    /// The list of values a LISP function is called with.
    /// </summary>
    public class ResultBuffer
    {
        private readonly TypedValue[] values;

        public ResultBuffer(params TypedValue[] values)
        {
            this.values = values;
        }

        public TypedValue[] AsArray()
        {
            return (TypedValue[])values.Clone();
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// A document's command line.
    /// </summary>
    public class Editor
    {
        public void WriteMessage(string message)
        {
            Console.Write(message);
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    using Autodesk.AutoCAD.EditorInput;

    public class DrawingOpenEventArgs : EventArgs
    {
    }

    /// <summary>
    /// An open document with its command line.
    /// </summary>
    public class Document
    {
        public Editor Editor { get; } = new Editor();

        public event EventHandler<DrawingOpenEventArgs> EndDwgOpen;

        /// <summary>
        /// Called by the host when it has finished opening a drawing into this document.
        /// </summary>
        public void EndOpen()
        {
            EndDwgOpen?.Invoke(this, new DrawingOpenEventArgs());
        }
    }

    /// <summary>
    /// The open documents; the host sets the active one.
    /// </summary>
    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }

        public event EventHandler DocumentCreated;

        /// <summary>
        /// Called by the host to open a drawing into a new document, which becomes the active one.
        /// Its drawing has opened by the time the document is announced as created.
        /// </summary>
        public void Open()
        {
            MdiActiveDocument = new Document();
            DocumentCreated?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}

namespace Autodesk.Windows
{
    public class RibbonTab
    {
        public string AutomationName { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsActive { get; set; }
    }

    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }
}

namespace Autodesk.AutoCAD.Ribbon
{
    using Autodesk.Windows;

    /// <summary>
    /// The palette set that holds the ribbon, made with the tabs of those names.
    /// </summary>
    public class RibbonPaletteSet
    {
        public RibbonPaletteSet(params string[] tabNames)
        {
            foreach (string name in tabNames)
            {
                RibbonControl.Tabs.Add(new RibbonTab { AutomationName = name });
            }
        }

        public RibbonControl RibbonControl { get; } = new RibbonControl();
    }

    public static class RibbonServices
    {
        /// <summary>
        /// Null until the host creates the ribbon.
        /// </summary>
        public static RibbonPaletteSet RibbonPaletteSet { get; set; }

        public static event EventHandler RibbonPaletteSetCreated;

        /// <summary>
        /// Called by the host to create the ribbon with these tabs and tell who listens.
        /// </summary>
        public static void CreateRibbonPaletteSet(params string[] tabNames)
        {
            RibbonPaletteSet = new RibbonPaletteSet(tabNames);
            RibbonPaletteSetCreated?.Invoke(null, EventArgs.Empty);
        }
    }
}
