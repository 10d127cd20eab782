// Stand-in for Revit's API (RevitAPIUI): the host's side of an add-in, which Revit itself provides.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application { }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class UIControlledApplication { }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    /// <summary>
    /// Revit calls the handler of a raised event when it is idle; this stand-in has no such loop.
    /// </summary>
    public class ExternalEvent
    {
        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent();
        public void Raise() { }
    }

    /// <summary>
    /// The session, with its active document (null when no document is open).
    /// </summary>
    public class UIApplication
    {
        public UIApplication(UIDocument activeUIDocument) { ActiveUIDocument = activeUIDocument; }
        public UIDocument ActiveUIDocument { get; }
        public ApplicationServices.Application Application { get; } = new ApplicationServices.Application();
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
    }

    public class TaskDialog
    {
        public static void Show(string title, string mainInstruction) => Console.WriteLine(title + ": " + mainInstruction);
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Element }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
    }

    public class Selection
    {
        readonly Document document;
        ICollection<ElementId> clicked = new List<ElementId>();

        internal Selection(Document document) { this.document = document; }

        /// <summary>
        /// The elements the user clicks on, in order.
        /// </summary>
        public void SetElementIds(ICollection<ElementId> elementIds) { clicked = elementIds; }

        /// <summary>
        /// The first clicked element that the filter allows; none is as if the user pressed Esc.
        /// </summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            Element element = clicked.Select(x => document.GetElement(x)).FirstOrDefault(x => x != null && selectionFilter.AllowElement(x));
            if (element == null)
                throw new OperationCanceledException("The user cancelled the selection.");
            return new Reference(element);
        }
    }
}
