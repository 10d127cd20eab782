using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LibraryRevit
{
    /// <summary>
    /// Keeps the lap length of each bar type in the document's extensible storage, on one
    /// DataStorage element.
    /// </summary>
    class DataStorageRebarSettings
    {
        static readonly Guid schemaGuid = new Guid("5b8e2f41-7c3d-4a96-b0e1-9d4f6a2c8e37");
        const string fieldName = "SpliceRebars";

        /// <summary>
        /// The saved lap lengths by bar type id, or null when nothing is saved.
        /// </summary>
        public static IDictionary<ElementId, double> GetSpliceRebars(Document doc)
        {
            Schema schema = Schema.Lookup(schemaGuid);
            if (schema == null)
            {
                return null;
            }
            DataStorage dataStorage = GetDataStorage(doc, schema);
            if (dataStorage == null)
            {
                return null;
            }
            return dataStorage.GetEntity(schema).Get<IDictionary<ElementId, double>>(schema.GetField(fieldName), UnitTypeId.General);
        }

        /// <summary>
        /// Stores the lap lengths, creating the storage on the first save. It must run inside the
        /// caller's transaction.
        /// </summary>
        public static void SetSpliceRebars(Document doc, IDictionary<ElementId, double> spliceRebars)
        {
            Schema schema = Schema.Lookup(schemaGuid) ?? CreateSchema();
            DataStorage dataStorage = GetDataStorage(doc, schema) ?? DataStorage.Create(doc);
            Entity entity = new Entity(schema);
            entity.Set(schema.GetField(fieldName), spliceRebars, UnitTypeId.General);
            dataStorage.SetEntity(entity);
        }

        static Schema CreateSchema()
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);
            schemaBuilder.SetSchemaName("SpliceRebars");
            schemaBuilder.AddMapField(fieldName, typeof(ElementId), typeof(double)).SetSpec(SpecTypeId.Number);
            return schemaBuilder.Finish();
        }

        static DataStorage GetDataStorage(Document doc, Schema schema)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            return collector.OfClass(typeof(DataStorage)).ToElements().Cast<DataStorage>().FirstOrDefault(x => x.GetEntity(schema).IsValid());
        }
    }
}
