/*
 * Holds the static Revit context shared by the add-in and builds the per-bar-type splice table.
 * GetSpliceConfigRebars collects every rebar bar type in the static document and pairs each with
 * the splice length stored in the document through DataStorageRebarSettings. It then sorts the
 * result by nominal diameter and publishes it in ViewTools.spliceLengths, where the window, Split
 * and SplitConfigurationHandler read it. The statics are assigned outside these files and must be
 * set before any method here runs.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LibraryRevit;

namespace Rebar_Split
{
    class RevitTools
    {
        public static ExternalCommandData commandData { get; set; }
        public static UIDocument uidoc { get; internal set; }
        public static Application app { get; set; }
        public static Document doc { get; set; }
        public static Selection sel { get; set; }

        public static List<ElementId> typesId { get; set; }

        public static List<Element> GetRebarTypes()
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            return collector.WhereElementIsElementType().OfClass(typeof(RebarBarType)).ToElements().ToList();
        }

        public static List<SpliceConfigRebar> GetSpliceConfigRebars()
        {
            List<Element> types = GetRebarTypes();
            // With no bar types a dialog is shown and null returned, and ViewTools.spliceLengths
            // keeps its previous value.
            if (types == null || types.Count == 0)
            {
                TaskDialog.Show("Quaviria Ingenieros", "There is no type of reinforcement loaded in the model.");
                return null;
            }
            IDictionary<ElementId, double> spliceRebarsDic = DataStorageRebarSettings.GetSpliceRebars(doc);
            List<SpliceConfigRebar> spliceRebars = new List<SpliceConfigRebar>();
            foreach (RebarBarType type in types)
            {
                SpliceConfigRebar spliceConfigRebar = GetSpliceRebarElement(type, spliceRebarsDic);
                if (spliceConfigRebar == null)
                    continue;
                spliceRebars.Add(spliceConfigRebar);
            }
            // The list is ordered by nominal diameter rather than by collector order, so a 0.03 ft
            // type lists before a 0.05 ft one.
            spliceRebars = spliceRebars.OrderBy(x => x.barDiameter).ToList();
            ViewTools.spliceLengths = spliceRebars;
            return spliceRebars;
        }
        static SpliceConfigRebar GetSpliceRebarElement(RebarBarType rebarType, IDictionary<ElementId, double> spliceRebarsDic)
        {
            if (rebarType == null)
            {
                return null;
            }
            // A type with no stored entry, or a document with no stored table at all, gets a
            // splice length of 0.
            double length = 0;
            if (spliceRebarsDic != null)
                if (spliceRebarsDic.ContainsKey(rebarType.Id))
                    length = spliceRebarsDic[rebarType.Id];

            Parameter typeNameParameter = rebarType.get_Parameter(BuiltInParameter.REBAR_BAR_TYPE_NAME);
            if (typeNameParameter == null)
            {
                return null;
            }
            SpliceConfigRebar spliceConfigRebar = new SpliceConfigRebar();
            // The diameter field receives the type name text, not a number.
            spliceConfigRebar.diameter = typeNameParameter.AsString();
            spliceConfigRebar.elementId = rebarType.Id;
            spliceConfigRebar.length = length;
            spliceConfigRebar.barDiameter = rebarType.BarNominalDiameter;

            return spliceConfigRebar;
        }
    }
}
