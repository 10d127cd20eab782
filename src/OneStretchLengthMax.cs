using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;

namespace Rebar_Split
{
    /// <summary>
    /// Cuts a bar of one straight or arc curve into pieces no longer than the maximum lengths,
    /// each starting one lap before the previous one ends.
    /// </summary>
    class OneStretchLengthMax
    {
        /// <summary>
        /// End of the first piece, set by SplitUtils.GetFirtsCurve.
        /// </summary>
        public static XYZ _beforeLastPoint;

        public static void SpliceRebar(Rebar r, IList<Curve> allCurves, IList<Curve> curves)
        {
            SplitData data = SplitUtils.GetSplitData(r, curves, allCurves);
            // GetSplitData has already shown the message.
            if (data.totalLength == 0)
            {
                return;
            }
            List<Curve> newCurves = new List<Curve>();
            newCurves.Add(data.firtsCurve);
            XYZ beforeLastPoint = _beforeLastPoint;
            double finalLength = data.firtslength;
            for (int i = 1; i <= data.numberSplices; i++)
            {
                double maxLength = SplitUtils.GetMaxLength(i, data.numberSplices);
                double anteriorLength = finalLength - ViewTools.spliceLength;
                finalLength = anteriorLength + maxLength;
                XYZ lastPoint;
                newCurves.Add(SplitUtils.GetNextCurve(data, maxLength, anteriorLength, finalLength, i == data.numberSplices, beforeLastPoint, out lastPoint));
                beforeLastPoint = lastPoint;
            }
            SplitUtils.CreateNewRebar(r, newCurves);
        }
    }
}
