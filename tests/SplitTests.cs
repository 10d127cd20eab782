/*
 * Runs Split.Execute through Model.Split on bars laid along the X axis. A straight bar longer than
 * the typed maximum is replaced by pieces, each starting one lap before the previous piece ends.
 * An arc bar is replaced by arcs on its circle. The pieces keep the bar's type, host, style and
 * layout, and its hooks stay at the outer ends. A 4 m bar under a 5 m maximum and a two-segment
 * bar stay as they are, and CopyLayoutRule is checked on its own for each layout rule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LibraryRevit;
using Xunit;

namespace Rebar_Split.Tests
{
    public class SplitTests
    {
        [Fact]
        public void SplitsAStraightBarIntoLappedPieces()
        {
            Model model = new Model();
            Rebar bar = model.AddStraightBar(12);
            // Four bar positions 1 m apart; each piece must carry this layout.
            model.Change(() => { bar.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(4, Model.Feet(1), true, true, true); return bar; });
            Model.Type("5", 0.5);

            // The host is clicked first, and only the bar can be picked.
            model.Split(model.Host, bar);

            Assert.Null(model.Doc.GetElement(bar.Id));
            List<Rebar> pieces = model.Bars();
            // 12 m bar, 5 m maximum, 0.5 m lap: 0–5, 4.5–9.5, then 9 to the bar's end at 12.
            Assert.Equal(new[] { 0, 5, 4.5, 9.5, 9, 12 }, Model.Spans(pieces));
            Assert.All(pieces, piece =>
            {
                Assert.Equal(model.BarType.Id, piece.GetTypeId());
                Assert.Equal(model.Host.Id, piece.GetHostId());
                Assert.Equal((int)RebarStyle.Standard, piece.get_Parameter(BuiltInParameter.REBAR_ELEM_REBAR_SHAPE_STYLE).AsInteger());
                Assert.Equal(RebarLayoutRule.FixedNumber, piece.LayoutRule);
                Assert.Equal(4, piece.NumberOfBarPositions);
            });
        }

        [Theory]
        [InlineData("6-4", new[] { 0, 6, 5.5, 9.5, 9, 12 })]
        [InlineData("6-0", new[] { 0, 6, 5.5, 12 })]
        public void SplitsBySeveralMaximumLengths(string maxLength, double[] spans)
        {
            Model model = new Model();
            Rebar bar = model.AddStraightBar(12);
            Model.Type(maxLength, 0.5);

            model.Split(bar);

            Assert.Equal(spans, Model.Spans(model.Bars()));
        }

        [Fact]
        public void SplitsAnArcBarIntoArcsOnItsCircle()
        {
            Model model = new Model();
            // A half circle of radius 12/π metres is 12 m long, so pieces of 5, 5 and 3 m add up
            // to 13 m: the arc plus two 0.5 m laps.
            double radius = 12 / Math.PI;
            Curve arc = Arc.Create(Model.Point(radius, 0), Model.Point(-radius, 0), Model.Point(0, radius));
            Rebar bar = model.AddBar(null, null, arc);
            Model.Type("5", 0.5);

            model.Split(bar);

            List<Curve> pieces = model.Bars().Select(Model.Centerline).ToList();
            Assert.Equal(new[] { 5, 5, 3.0 }, pieces.Select(x => Math.Round(x.Length * 0.3048, 6)));
            Assert.All(pieces, piece =>
            {
                Assert.IsType<Arc>(piece);
                foreach (double parameter in new[] { 0, 0.5, 1 })
                    Assert.Equal(Model.Feet(radius), piece.Evaluate(parameter, true).DistanceTo(new XYZ(0, 0, 0)), 6);
            });
            // Together the pieces cover the arc from its start to its end.
            Assert.Equal(0, pieces.First().GetEndPoint(0).DistanceTo(arc.GetEndPoint(0)), 6);
            Assert.Equal(0, pieces.Last().GetEndPoint(1).DistanceTo(arc.GetEndPoint(1)), 6);
        }

        [Fact]
        public void KeepsTheStartHookOnTheFirstPieceAndTheEndHookOnTheLast()
        {
            Model model = new Model();
            RebarHookType startHook = model.Change(() => RebarHookType.Create(model.Doc, Math.PI / 2, 12));
            RebarHookType endHook = model.Change(() => RebarHookType.Create(model.Doc, Math.PI, 4));
            Rebar bar = model.AddBar(startHook, endHook, Line.CreateBound(Model.Point(0, 0), Model.Point(12, 0)));
            Model.Type("5", 0.5);

            model.Split(bar);

            List<Rebar> pieces = model.Bars();
            ElementId none = ElementId.InvalidElementId;
            // Only the first piece keeps the start hook and only the last keeps the end hook; the
            // middle piece has neither.
            Assert.Equal(new[] { startHook.Id, none, none }, pieces.Select(x => x.GetHookTypeId(0)));
            Assert.Equal(new[] { none, none, endHook.Id }, pieces.Select(x => x.GetHookTypeId(1)));
        }

        [Fact]
        public void LeavesAShortBarAndABentBarAsTheyAre()
        {
            Model model = new Model();
            Rebar shortBar = model.AddStraightBar(4);
            Rebar bentBar = model.AddBar(null, null, Line.CreateBound(Model.Point(0, 0), Model.Point(6, 0)), Line.CreateBound(Model.Point(6, 0), Model.Point(6, 6)));
            Model.Type("5", 0.5);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                model.Split(shortBar);
                model.Split(bentBar);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("Error message: The reinforcement is not greater than the maximum length", output.ToString());
            Assert.Equal(new[] { shortBar.Id, bentBar.Id }, model.Bars().Select(x => x.Id));
            // Spans needs a single centerline curve per bar, so only the straight bar is measured;
            // it still runs 0–4.
            Assert.Equal(new[] { 0, 4.0 }, Model.Spans(model.Bars().Take(1)));
        }

        /// <summary>
        /// One setting for each of the four layout rules, with differing values and flags.
        /// </summary>
        public static IEnumerable<object[]> Layouts => new[]
        {
            new object[] { (Action<RebarShapeDrivenAccessor>)(x => x.SetLayoutAsFixedNumber(4, 3, true, false, true)) },
            new object[] { (Action<RebarShapeDrivenAccessor>)(x => x.SetLayoutAsMaximumSpacing(0.5, 3, false, true, false)) },
            new object[] { (Action<RebarShapeDrivenAccessor>)(x => x.SetLayoutAsNumberWithSpacing(5, 0.75, true, true, false)) },
            new object[] { (Action<RebarShapeDrivenAccessor>)(x => x.SetLayoutAsMinimumClearSpacing(0.25, 2, true, false, false)) },
        };

        [Theory]
        [MemberData(nameof(Layouts))]
        public void CopiesEachLayoutRuleWithItsValues(Action<RebarShapeDrivenAccessor> setLayout)
        {
            Model model = new Model();
            Rebar from = model.AddStraightBar(12);
            Rebar to = model.AddStraightBar(6);
            model.Change(() => { setLayout(from.GetShapeDrivenAccessor()); Rebars.CopyLayoutRule(from, to); return to; });

            Func<Rebar, object[]> layout = x => new object[] { x.LayoutRule, x.NumberOfBarPositions, x.MaxSpacing, x.ArrayLength,
                x.GetShapeDrivenAccessor().BarsOnNormalSide, x.IncludeFirstBar, x.IncludeLastBar };
            // Rule, count, spacing, array length, side and first and last flags must all match.
            Assert.Equal(layout(from), layout(to));
        }
    }
}
