using Autodesk.Revit.DB.Structure;

namespace LibraryRevit
{
    class Rebars
    {
        /// <summary>
        /// Gives the bar "to" the layout rule of the bar "from" with its values. A single bar needs
        /// nothing.
        /// </summary>
        public static void CopyLayoutRule(Rebar from, Rebar to)
        {
            RebarShapeDrivenAccessor accessor = to.GetShapeDrivenAccessor();
            // The bar side comes from the accessor of "from".
            bool barsOnNormalSide = from.GetShapeDrivenAccessor().BarsOnNormalSide;
            // Single, and any rule not listed here, sets nothing, so "to" keeps its own layout.
            switch (from.LayoutRule)
            {
                case RebarLayoutRule.FixedNumber:
                    accessor.SetLayoutAsFixedNumber(from.NumberOfBarPositions, from.ArrayLength, barsOnNormalSide, from.IncludeFirstBar, from.IncludeLastBar);
                    break;
                case RebarLayoutRule.MaximumSpacing:
                    accessor.SetLayoutAsMaximumSpacing(from.MaxSpacing, from.ArrayLength, barsOnNormalSide, from.IncludeFirstBar, from.IncludeLastBar);
                    break;
                case RebarLayoutRule.NumberWithSpacing:
                    // This rule takes a count and a spacing but no array length; MaxSpacing
                    // carries the spacing in all three spacing rules.
                    accessor.SetLayoutAsNumberWithSpacing(from.NumberOfBarPositions, from.MaxSpacing, barsOnNormalSide, from.IncludeFirstBar, from.IncludeLastBar);
                    break;
                case RebarLayoutRule.MinimumClearSpacing:
                    accessor.SetLayoutAsMinimumClearSpacing(from.MaxSpacing, from.ArrayLength, barsOnNormalSide, from.IncludeFirstBar, from.IncludeLastBar);
                    break;
            }
        }
    }
}
