/*
 * Static values shared between the window and the external event handlers: the splice table, the
 * chosen splice and maximum lengths in feet, and the split mode.
 */
using System.Collections.Generic;
using System.Windows;

namespace Rebar_Split
{
    class ViewTools
    {
        public static List<SpliceConfigRebar> spliceLengths { get; set; }
        public static double spliceLength { get; set; }

        public static List<double> maxLength { get; set; }

        public static bool isModeDivideLength { get; set; }
    }
}
