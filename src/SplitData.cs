using Autodesk.Revit.DB;

namespace Rebar_Split
{
    /// <summary>
    /// What SplitUtils.GetSplitData reads off one bar before it is cut.
    /// </summary>
    public class SplitData
    {
        public double totalLength { get; set; }
        public Curve curve { get; set; }
        public Curve firtsCurve { get; set; }
        public double firtslength { get; set; }
        public int numberSplices { get; set; }
    }
}
