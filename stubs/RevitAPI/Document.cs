// Stand-in for Revit's API: a document of elements, its transactions, its collector and units.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        Dictionary<ElementId, Element> elements = new Dictionary<ElementId, Element>();
        Dictionary<Element, Element> saved;
        Transaction started;
        long lastId;

        public View ActiveView { get; set; }

        internal IEnumerable<Element> Elements => elements.Values;

        public Element GetElement(ElementId id)
        {
            Element element;
            return id != null && elements.TryGetValue(id, out element) ? element : null;
        }

        public Element GetElement(Reference reference) => GetElement(reference.ElementId);

        public void Delete(ElementId elementId)
        {
            EnsureModifiable();
            // Only this element goes here; Revit's Delete also removes the elements that depend on
            // it.
            elements.Remove(elementId);
        }

        internal void Add(Element element)
        {
            EnsureModifiable();
            element.Id = new ElementId(++lastId);
            elements.Add(element.Id, element);
        }

        internal void EnsureModifiable()
        {
            if (started == null)
                throw new InvalidOperationException("The document is modified outside a started transaction.");
        }

        internal void Start(Transaction transaction)
        {
            if (started != null)
                throw new InvalidOperationException("A transaction is already started.");
            started = transaction;
            saved = elements.Values.ToDictionary(x => x, x => x.Copy());
        }

        /// <summary>
        /// Ends the started transaction: a commit keeps the changes, else the document goes back to its start,
        /// with the same element objects.
        /// </summary>
        internal void End(Transaction transaction, bool commit)
        {
            if (started != transaction)
            {
                if (commit)
                    throw new InvalidOperationException("The transaction has not been started.");
                return;
            }
            if (!commit)
            {
                elements = saved.Keys.ToDictionary(x => x.Id);
                foreach (KeyValuePair<Element, Element> element in saved)
                    element.Key.Restore(element.Value);
            }
            started = null;
            saved = null;
        }
    }

    public class Transaction : IDisposable
    {
        readonly Document document;

        public Transaction(Document document, string name) { this.document = document; }

        public void Start() => document.Start(this);
        public void Commit() => document.End(this, true);
        public void Dispose() => document.End(this, false);
    }

    public class FilteredElementCollector
    {
        IEnumerable<Element> elements;

        public FilteredElementCollector(Document document) { elements = document.Elements; }

        public FilteredElementCollector WhereElementIsElementType()
        {
            elements = elements.Where(x => x is ElementType);
            return this;
        }

        public FilteredElementCollector OfClass(Type type)
        {
            elements = elements.Where(x => type.IsInstanceOfType(x));
            return this;
        }

        public IList<Element> ToElements() => elements.ToList();
    }

    public class ForgeTypeId { }

    public static class UnitTypeId
    {
        public static ForgeTypeId Meters { get; } = new ForgeTypeId();
        public static ForgeTypeId General { get; } = new ForgeTypeId();
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Number { get; } = new ForgeTypeId();
    }

    public static class UnitUtils
    {
        /// <summary>
        /// Converts to feet, Revit's internal length unit.
        /// </summary>
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId)
        {
            // Revit converts from any unit; here every unit but metres throws.
            if (unitTypeId != UnitTypeId.Meters)
                throw new ArgumentException("This stand-in converts metres only.");
            return value / 0.3048;
        }
    }
}
