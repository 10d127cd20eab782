// Stand-in for Revit's API: bar types, hook types and bars. Lengths are in feet, as in Revit.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public enum RebarStyle { Standard, StirrupTie }

    public enum RebarHookOrientation { Left, Right }

    public enum RebarLayoutRule { Single, FixedNumber, MaximumSpacing, NumberWithSpacing, MinimumClearSpacing }

    public class RebarBarType : ElementType
    {
        double barNominalDiameter;
        double standardBendDiameter;
        double stirrupTieBendDiameter;

        RebarBarType(Document document) : base(document) { }

        public static RebarBarType Create(Document doc) => new RebarBarType(doc);

        public double BarNominalDiameter { get { return barNominalDiameter; } set { Change(ref barNominalDiameter, value); } }
        public double StandardBendDiameter { get { return standardBendDiameter; } set { Change(ref standardBendDiameter, value); } }
        public double StirrupTieBendDiameter { get { return stirrupTieBendDiameter; } set { Change(ref stirrupTieBendDiameter, value); } }

        internal override object GetParameterValue(BuiltInParameter parameterId) => parameterId == BuiltInParameter.REBAR_BAR_TYPE_NAME ? Name : null;
    }

    public class RebarHookType : ElementType
    {
        RebarHookType(Document document, double multiplier) : base(document) { Multiplier = multiplier; }

        // The straight extension of the hook, in bar diameters.
        internal double Multiplier { get; }

        /// <summary>
        /// The angle is dropped here; a Revit hook type keeps it as its hook angle.
        /// </summary>
        public static RebarHookType Create(Document doc, double angle, double multiplier) => new RebarHookType(doc, multiplier);
    }

    public class Rebar : Element
    {
        RebarStyle style;
        ElementId barTypeId;
        ElementId[] hookTypeIds;
        RebarHookOrientation[] hookOrientations;
        ElementId hostId;
        List<Curve> curves;
        internal XYZ normal;
        internal bool barsOnNormalSide;

        Rebar(Document document) : base(document) { }

        /// <summary>
        /// A new bar has a single position (the layout rule Single).
        /// </summary>
        public static Rebar CreateFromCurves(Document doc, RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook, Element host, XYZ norm, IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient, bool useExistingShapeIfPossible, bool createNewShape)
        {
            return new Rebar(doc)
            {
                style = style,
                barTypeId = barType.Id,
                hookTypeIds = new[] { startHook?.Id ?? ElementId.InvalidElementId, endHook?.Id ?? ElementId.InvalidElementId },
                hookOrientations = new[] { startHookOrient, endHookOrient },
                hostId = host.Id,
                normal = norm,
                curves = curves.ToList()
            };
        }

        public RebarLayoutRule LayoutRule { get; internal set; }
        public int NumberOfBarPositions { get; internal set; }
        public double MaxSpacing { get; internal set; }
        public double ArrayLength { get; internal set; }
        public bool IncludeFirstBar { get; internal set; }
        public bool IncludeLastBar { get; internal set; }

        public override ElementId GetTypeId() => barTypeId;
        public ElementId GetHookTypeId(int end) => hookTypeIds[end];
        public RebarHookOrientation GetHookOrientation(int end) => hookOrientations[end];
        public ElementId GetHostId() => hostId;
        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => new RebarShapeDrivenAccessor(this);

        internal override object GetParameterValue(BuiltInParameter parameterId) => parameterId == BuiltInParameter.REBAR_ELEM_REBAR_SHAPE_STYLE ? (object)(int)style : null;

        /// <summary>
        /// The bar's curves and, unless hooks are suppressed, a straight hook segment at each hooked end.
        /// </summary>
        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex)
        {
            // Only suppressHooks is honoured: bends stay sharp whatever suppressBendRadius says,
            // and every bar position gives the same curves, unlike Revit.
            List<Curve> result = new List<Curve>(curves);
            if (suppressHooks)
                return result;
            Curve first = curves.First();
            Curve last = curves.Last();
            Curve startHook = GetHookSegment(0, first.GetEndPoint(0), first.Evaluate(0.001, true) - first.GetEndPoint(0));
            Curve endHook = GetHookSegment(1, last.GetEndPoint(1), last.GetEndPoint(1) - last.Evaluate(0.999, true));
            if (startHook != null)
                result.Insert(0, startHook);
            if (endHook != null)
                result.Add(endHook);
            return result;
        }

        Curve GetHookSegment(int end, XYZ point, XYZ direction)
        {
            RebarHookType hookType = Document.GetElement(hookTypeIds[end]) as RebarHookType;
            if (hookType == null)
                return null;
            double length = hookType.Multiplier * ((RebarBarType)Document.GetElement(barTypeId)).BarNominalDiameter;
            XYZ hook = normal.CrossProduct(direction).Normalize() * (hookOrientations[end] == RebarHookOrientation.Left ? length : -length);
            // A hook here is one straight segment; in Revit the hook also has its bend.
            return end == 0 ? Line.CreateBound(point + hook, point) : Line.CreateBound(point, point + hook);
        }
    }

    public class RebarShapeDrivenAccessor
    {
        readonly Rebar rebar;

        internal RebarShapeDrivenAccessor(Rebar rebar) { this.rebar = rebar; }

        public XYZ Normal => rebar.normal;
        public bool BarsOnNormalSide => rebar.barsOnNormalSide;

        public void SetLayoutAsFixedNumber(int numberOfBarPositions, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            SetLayout(RebarLayoutRule.FixedNumber, barsOnNormalSide, includeFirstBar, includeLastBar);
            rebar.NumberOfBarPositions = numberOfBarPositions;
            rebar.ArrayLength = arrayLength;
        }

        public void SetLayoutAsMaximumSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            SetLayout(RebarLayoutRule.MaximumSpacing, barsOnNormalSide, includeFirstBar, includeLastBar);
            rebar.MaxSpacing = spacing;
            rebar.ArrayLength = arrayLength;
        }

        public void SetLayoutAsNumberWithSpacing(int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            SetLayout(RebarLayoutRule.NumberWithSpacing, barsOnNormalSide, includeFirstBar, includeLastBar);
            rebar.NumberOfBarPositions = numberOfBarPositions;
            rebar.MaxSpacing = spacing;
        }

        public void SetLayoutAsMinimumClearSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            SetLayout(RebarLayoutRule.MinimumClearSpacing, barsOnNormalSide, includeFirstBar, includeLastBar);
            rebar.MaxSpacing = spacing;
            rebar.ArrayLength = arrayLength;
        }

        void SetLayout(RebarLayoutRule layoutRule, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            rebar.Document.EnsureModifiable();
            rebar.LayoutRule = layoutRule;
            rebar.barsOnNormalSide = barsOnNormalSide;
            rebar.IncludeFirstBar = includeFirstBar;
            rebar.IncludeLastBar = includeLastBar;
        }
    }
}
