/*
 * Geometry helpers for cutting a rebar's single centerline segment into shorter bars. GetSplitData
 * checks that the bar is longer than the allowed lengths, builds the first piece from the start of
 * the curve and counts the splices. GetNextCurve then yields each following piece between two
 * distances along the same curve, and CreateNewRebar replaces the original bar with one bar per
 * piece. Distances are internal feet, taken from the maximum and splice lengths in ViewTools, and
 * GetFirtsCurve leaves its cut point in OneStretchLengthMax._beforeLastPoint.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LibraryRevit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rebar_Split
{
    public class SplitUtils
    {
        /// <summary>
        /// A totalLength of 0 in the result tells the caller there is nothing to split, and the
        /// remaining fields are then left unset.
        /// </summary>
        public static SplitData GetSplitData(Rebar r, IList<Curve> curves, IList<Curve> allCurves)
        {
            SplitData data = new SplitData();
            data.totalLength = GetRebarLength(allCurves);
            if (data.totalLength == 0)
            {
                return data;
            }
            data.curve = curves.FirstOrDefault();
            data.firtsCurve = GetFirtsCurve(r, curves, allCurves, data.curve.Length);
            // No cut fits inside the curve, so the bar is left as it is with the same message.
            if (data.firtsCurve == null)
            {
                TaskDialog.Show("Error message", "The reinforcement is not greater than the maximum length");
                data.totalLength = 0;
                return data;
            }
            data.firtslength = data.firtsCurve.Length;
            // The splice overlap is added before counting: a 22 ft bar with a 2 ft splice and a
            // single 10 ft limit gives 24 ft and 2 splices.
            data.numberSplices = GetNumberSplices(data.totalLength + ViewTools.spliceLength);
            return data;
        }
        public static double GetRebarLength(IList<Curve> _allCurves)
        {
            // The total includes hooks and bends. The bar must exceed the sum of all maximum
            // lengths: 8 ft against [10] returns 0 after a dialog, and an exact match also counts
            // as too short.
            double totalLength = _allCurves.Sum(x => x.Length);
            if (totalLength <= ViewTools.maxLength.Sum(x => x))
            {
                TaskDialog.Show("Error message", "The reinforcement is not greater than the maximum length");
                return 0;
            }

            return totalLength;
        }
        public static void CreateNewRebar(Rebar r, List<Curve> newCurves)
        {

            RebarStyle style = (RebarStyle)r.get_Parameter(BuiltInParameter.REBAR_ELEM_REBAR_SHAPE_STYLE).AsInteger();
            RebarBarType barType = RevitTools.doc.GetElement(r.GetTypeId()) as RebarBarType;
            // Hook index 0 is the start of the bar and index 1 is the end.
            RebarHookType startHookType = RevitTools.doc.GetElement(r.GetHookTypeId(0)) as RebarHookType;
            RebarHookType endHookType = RevitTools.doc.GetElement(r.GetHookTypeId(1)) as RebarHookType;
            Element host = RevitTools.doc.GetElement(r.GetHostId());
            RebarHookOrientation startHookOrient = r.GetHookOrientation(0);
            RebarHookOrientation endHookOrient = r.GetHookOrientation(1);
            RebarShapeDrivenAccessor rebarDrivenAccessor = r.GetShapeDrivenAccessor();

            XYZ normal = rebarDrivenAccessor.Normal;
            int i = 1;

            // Only the first new bar gets the original start hook and only the last gets the end
            // hook, so the cut ends stay plain; a single curve gets both hooks.
            foreach (Curve curve in newCurves)
            {
                RebarHookType startHook = null;
                RebarHookType endHook = null;
                List<Curve> listCurve = new List<Curve>();
                listCurve.Add(curve);
                if (i == 1)
                {
                    startHook = startHookType;
                }
                if (i == newCurves.Count())
                {
                    endHook = endHookType;
                }

                // Each piece is created on its own, reusing or creating a matching shape, with the
                // original host, normal and hook orientations.
                Rebar newBar = Rebar.CreateFromCurves(RevitTools.doc, style,
                                                      barType,
                                                      startHook, endHook,
                                                      host, normal, listCurve,
                                                      startHookOrient,
                                                      endHookOrient,
                                                      true,
                                                      true);

                Rebars.CopyLayoutRule(r, newBar);
                i++;

            }

            // The original is deleted only after the loop, because CopyLayoutRule reads it for
            // every new bar.
            RevitTools.doc.Delete(r.Id);

        }
        /// <summary>
        /// Extra length taken by the start hook's bend is half the bend diameter plus one bar
        /// diameter: a 0.2 ft bend with a 0.05 ft bar gives 0.15 ft. A bar without a start hook
        /// gives 0.
        /// </summary>
        public static double GetAditionalDimension(Rebar r)
        {
            RebarHookType rebarHookType = RevitTools.doc.GetElement(r.GetHookTypeId(0)) as RebarHookType;
            if (rebarHookType == null)
            {
                return 0;
            }
            RebarBarType rebarBarType = RevitTools.doc.GetElement(r.GetTypeId()) as RebarBarType;
            RebarStyle style = (RebarStyle)r.get_Parameter(BuiltInParameter.REBAR_ELEM_REBAR_SHAPE_STYLE).AsInteger();
            double diamRebar = rebarBarType.BarNominalDiameter;
            double diameter = 0;
            // Standard bars use the standard bend diameter; other styles use the stirrup/tie bend
            // diameter.
            if (style == RebarStyle.Standard)
                diameter = rebarBarType.StandardBendDiameter;
            else
                diameter = rebarBarType.StirrupTieBendDiameter;
            return (diameter / 2) + diamRebar;
        }
        /// <summary>
        /// With one maximum length the count is pieces minus one: 24 ft over 10 ft gives ceil(2.4)
        /// - 1 = 2. With several lengths the count is the number of entries, except that a
        /// two-entry list whose second entry is 0 gives 1.
        /// </summary>
        public static int GetNumberSplices(double length)
        {
            int numberSplices = 0;
            if (ViewTools.maxLength.Count == 1)
            {
                numberSplices = (Convert.ToInt32(Math.Ceiling(length / ViewTools.maxLength.First()))) - 1;
            }
            else
            {
                if (ViewTools.maxLength.Count == 2 && ViewTools.maxLength[1] == 0)
                    return 1;

                numberSplices = (ViewTools.maxLength.Count());

            }
            return numberSplices;
        }
        /// <summary>
        /// Finds how far into the segment that reaches the first maximum length the cut falls. With
        /// segments of 2 and 12 ft and a 10 ft limit, the second segment reaches the limit and 10 -
        /// 2 = 8 ft is returned; if the segments never reach the limit, the result is 0.
        /// </summary>
        public static double GetFirtsLength(IList<Curve> allCurves)
        {
            double totalLength = 0;
            double firtsLength = 0;
            foreach (Curve curve in allCurves)
            {
                double lastLength = totalLength;
                totalLength += curve.Length;
                if (totalLength < ViewTools.maxLength.First())
                {
                    continue;
                }
                firtsLength = ViewTools.maxLength.First() - lastLength;
                return firtsLength;
            }
            return firtsLength;
        }
        /// <summary>
        /// Gives the length allowed for piece i: the first entry when there is a single limit,
        /// otherwise entry i, with i equal to numberSplices reusing entry i - 1. For [6, 4] and 2
        /// splices, i = 2 gives 4.
        /// </summary>
        public static double GetMaxLength(int i, int numberSplices)
        {
            double length = ViewTools.maxLength.First();
            int positionLength = i;
            if (i == numberSplices)
            {
                positionLength = i - 1;
            }
            if (ViewTools.maxLength.Count() > 1)
                length = ViewTools.maxLength[positionLength];
            return length;
        }
        public static Curve GetFirtsCurve(Rebar r, IList<Curve> curves, IList<Curve> allCurves, double totalLength)
        {
            Curve curve = curves.FirstOrDefault();
            if (curve == null)
            {
                return null;
            }
            double aditionalDimension = GetAditionalDimension(r);
            // The start hook allowance is added to the distance found along the full centerline;
            // if the sum reaches the curve's length, no cut is made.
            double firtsLength = GetFirtsLength(allCurves) + aditionalDimension;
            if (firtsLength >= curve.Length)
            {
                return null;
            }

            XYZ lastPoint = GetPoint(curve, firtsLength, totalLength);
            XYZ mediumPoint = GetPoint(curve, firtsLength / 2, totalLength);
            XYZ firtsPoint = curve.GetEndPoint(0);
            Curve newCurve = GetCurveForPoint(curve, firtsPoint, lastPoint, mediumPoint);
            // The cut point is stored in OneStretchLengthMax._beforeLastPoint, where the following
            // pieces can read it.
            OneStretchLengthMax._beforeLastPoint = lastPoint;
            return newCurve;
        }
        /// <summary>
        /// Builds the piece from anteriorlength to finalLengh along splitData.curve and returns its
        /// end point through currentLastPoint for the next call. The last piece always ends at the
        /// curve's end point and uses beforeLastPoint as its arc middle point. Earlier pieces place
        /// their middle point half of maxLength past their start.
        /// </summary>
        public static Curve GetNextCurve(SplitData splitData, double maxLength, double anteriorlength, double finalLengh, bool isLast, XYZ beforeLastPoint, out XYZ currentLastPoint)
        {
            XYZ firstPointNewCurve = GetPoint(splitData.curve, anteriorlength, splitData.curve.Length);
            XYZ mediumPointNewCurve = null;
            XYZ lastPointNewCurve = null;
            if (isLast)
            {
                lastPointNewCurve = splitData.curve.GetEndPoint(1);
                mediumPointNewCurve = beforeLastPoint;
            }
            else
            {
                lastPointNewCurve = GetPoint(splitData.curve, finalLengh, splitData.curve.Length);
                mediumPointNewCurve = GetPoint(splitData.curve, (anteriorlength + (maxLength / 2)), splitData.curve.Length);
            }
            var newCurve = GetCurveForPoint(splitData.curve, firstPointNewCurve, lastPointNewCurve, mediumPointNewCurve);
            currentLastPoint = lastPointNewCurve;
            return newCurve;

        }
        /// <summary>
        /// Lines ignore the middle point and arcs pass through it; any null point or other curve
        /// type gives null.
        /// </summary>
        private static Curve GetCurveForPoint(Curve curve, XYZ firtsPoint, XYZ lastPoint, XYZ mediumPoint)
        {
            if (firtsPoint == null || lastPoint == null || mediumPoint == null)
            {
                return null;
            }

            if (curve is Line)
            {
                return Line.CreateBound(firtsPoint, lastPoint);
            }
            if (curve is Arc)
            {
                return Arc.Create(firtsPoint, lastPoint, mediumPoint);
            }
            return null;

        }
        /// <summary>
        /// For a line the distance is used as a raw parameter. For an arc it becomes a fraction of
        /// totalLength, so 3 ft on a 12 ft arc evaluates at 0.25, and totalLength must be that
        /// arc's own length.
        /// </summary>
        private static XYZ GetPoint(Curve curve, double length, double totalLength)
        {
            XYZ rebPoint = null;
            if (curve is Line)
            {
                rebPoint = curve.Evaluate(length, false);
            }
            else if (curve is Arc)
            {
                //Porque la longitud del arco no se puede obtener en las unidades normales
                double arcLength = length / totalLength;
                rebPoint = curve.Evaluate(arcLength, true);
            }
            return rebPoint;
        }
    }
    /// <summary>
    /// One row of the splice table: diameter holds the bar type's name, length the stored splice
    /// length in meters, barDiameter the nominal diameter used for sorting, and elementId the bar
    /// type.
    /// </summary>
    class SpliceConfigRebar
    {
        public string diameter { get; set; }
        public double length { get; set; }
        public double barDiameter { get; set; }
        public ElementId elementId { get; set; }
    }
}
