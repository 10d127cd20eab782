// Stand-in for Revit's API: extensible storage, schemas of fields kept on elements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
        // As in Revit, a schema lives for the session, across documents.
        static readonly Dictionary<Guid, Schema> schemas = new Dictionary<Guid, Schema>();
        readonly List<Field> fields;

        internal Schema(Guid guid, IEnumerable<string> fieldNames)
        {
            GUID = guid;
            fields = fieldNames.Select(x => new Field(this, x)).ToList();
            schemas.Add(guid, this);
        }

        public Guid GUID { get; }

        public static Schema Lookup(Guid guid)
        {
            Schema schema;
            return schemas.TryGetValue(guid, out schema) ? schema : null;
        }

        public Field GetField(string name) => fields.FirstOrDefault(x => x.FieldName == name);
    }

    public class SchemaBuilder
    {
        readonly Guid guid;
        readonly List<string> fieldNames = new List<string>();

        public SchemaBuilder(Guid guid) { this.guid = guid; }

        // The name only labels the schema in Revit's own tools.
        public void SetSchemaName(string schemaName) { }

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            fieldNames.Add(fieldName);
            return new FieldBuilder();
        }

        public Schema Finish()
        {
            if (Schema.Lookup(guid) != null)
                throw new InvalidOperationException("A schema with this Guid already exists.");
            return new Schema(guid, fieldNames);
        }
    }

    /// <summary>
    /// The spec tells Revit which units a value may be read in; this stand-in keeps values as given.
    /// </summary>
    public class FieldBuilder
    {
        public FieldBuilder SetSpec(ForgeTypeId specTypeId) => this;
    }

    public class Field
    {
        internal Field(Schema schema, string fieldName) { Schema = schema; FieldName = fieldName; }
        public Schema Schema { get; }
        public string FieldName { get; }
    }

    /// <summary>
    /// The values of one schema's fields; an entity made without a schema is not valid.
    /// </summary>
    public class Entity
    {
        readonly Dictionary<Field, object> values = new Dictionary<Field, object>();

        public Entity() { }
        public Entity(Schema schema) { Schema = schema; }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public void Set<FieldType>(Field field, FieldType value, ForgeTypeId unitTypeId)
        {
            if (field.Schema != Schema)
                throw new ArgumentException("The field is not of this entity's schema.");
            values[field] = value;
        }

        public FieldType Get<FieldType>(Field field, ForgeTypeId unitTypeId)
        {
            object value;
            return values.TryGetValue(field, out value) ? (FieldType)value : default(FieldType);
        }
    }

    public class DataStorage : Element
    {
        DataStorage(Document document) : base(document) { }

        public static DataStorage Create(Document document) => new DataStorage(document);
    }
}
