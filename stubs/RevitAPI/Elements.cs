// Stand-in for Revit's API: element ids, elements, parameters and views.
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(long id) { Value = id; }
        public long Value { get; }

        public override bool Equals(object obj) => obj is ElementId other && other.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
    }

    /// <summary>
    /// Created on a document, it stands for any host element, and is added to the document.
    /// </summary>
    public class Element
    {
        Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();
        string name;

        public Element(Document document)
        {
            Document = document;
            document.Add(this);
        }

        public ElementId Id { get; internal set; }
        public Document Document { get; }
        public string Name { get { return name; } set { Change(ref name, value); } }

        public virtual ElementId GetTypeId() => ElementId.InvalidElementId;

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            object value = GetParameterValue(parameterId);
            return value == null ? null : new Parameter(value);
        }

        /// <summary>
        /// Here only the parameters a subclass overrides exist and all others give null; a Revit
        /// element has many built-in parameters.
        /// </summary>
        internal virtual object GetParameterValue(BuiltInParameter parameterId) => null;

        public Entity GetEntity(Schema schema)
        {
            Entity entity;
            return entities.TryGetValue(schema.GUID, out entity) ? entity : new Entity();
        }

        public void SetEntity(Entity entity)
        {
            Document.EnsureModifiable();
            entities[entity.Schema.GUID] = entity;
        }

        protected void Change<T>(ref T field, T value)
        {
            Document.EnsureModifiable();
            field = value;
        }

        internal Element Copy()
        {
            Element copy = (Element)MemberwiseClone();
            copy.entities = new Dictionary<Guid, Entity>(entities);
            return copy;
        }

        internal void Restore(Element saved)
        {
            for (Type type = GetType(); type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(this, field.GetValue(saved));
        }
    }

    public class ElementType : Element
    {
        internal ElementType(Document document) : base(document) { }
    }

    public enum BuiltInParameter { REBAR_BAR_TYPE_NAME, REBAR_ELEM_REBAR_SHAPE_STYLE }

    public class Parameter
    {
        readonly object value;

        internal Parameter(object value) { this.value = value; }

        public string AsString() => value as string;
        public int AsInteger() => (int)value;
    }

    public enum ViewType { FloorPlan, EngineeringPlan, Section, Detail, ThreeD, DrawingSheet, Schedule }

    public class View : Element
    {
        public View(Document document, ViewType viewType) : base(document) { ViewType = viewType; }
        public ViewType ViewType { get; }
    }

    public class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }
        public ElementId ElementId { get; }
    }

    public class CategorySet { }

    public class ElementSet { }

    public enum MultiplanarOption { IncludeOnlyPlanarCurves }
}
