/*
 * Drives one split. The user picks a single rebar, the splice length is resolved, and the bar's
 * centerline is read in two forms. A bar whose hookless centerline is a single curve is then
 * handed to OneStretchLengthMax when the window chose the divide-by-length mode. The picked bar
 * and its curves are kept in statics, and the work runs inside the transaction opened by
 * RebarSplitHandler.
 */
using Autodesk.Revit.UI.Selection;
using LibraryRevit.SelectionFilters;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using LibraryRevit;
using Autodesk.Revit.UI;
using Rebar_Split.Properties;

namespace Rebar_Split
{
    class Split
    {
        public static IList<Curve> curves { get; set; }
        public static IList<Curve> allCurves { get; set; }
        static Rebar r { get; set; }
        public static void Execute()
        {
            RebarSelectionFilter filter = new RebarSelectionFilter();
            Reference rebarReference = RevitTools.sel.PickObject(ObjectType.Element, filter, "Select the reinforcements you want to cut");
            r = RevitTools.doc.GetElement(rebarReference) as Rebar;

            if (r == null)
            {
                return;
            }
            SetInitialLength();
            // curves drops hooks and bend radii, so a straight bar gives one segment. allCurves
            // keeps hooks and bends and supplies the full length.
            curves = r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
            allCurves = r.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
            if (curves.Count() == 1)
            {
                if (ViewTools.isModeDivideLength)
                    OneStretchLengthMax.SpliceRebar(r, allCurves, curves);

            }
        }

        private static void SetInitialLength()
        {
            // -1 means the splice box was left empty, so the length stored for the bar's type, in
            // meters, is converted to internal feet: 1.2 m becomes about 3.94 ft.
            if (ViewTools.spliceLength == -1)
            {
                ElementId barTypeId = r.GetTypeId();
                SpliceConfigRebar spliceConfigRebar = ViewTools.spliceLengths.Where(x => x.elementId.Equals(barTypeId)).FirstOrDefault();
                ViewTools.spliceLength = UnitUtils.ConvertToInternalUnits(spliceConfigRebar.length, UnitTypeId.Meters);
            }
        }
    }
}
