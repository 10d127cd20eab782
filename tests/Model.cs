using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;

// The add-in keeps its state in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rebar_Split.Tests
{
    /// <summary>
    /// A document on the Revit stand-in, opened the way RebarSplitCommand opens the add-in.
    /// </summary>
    class Model
    {
        public readonly Document Doc = new Document();
        public readonly RebarBarType BarType;
        public readonly Element Host;

        public Model(ViewType activeView = ViewType.ThreeD)
        {
            Change(() => Doc.ActiveView = new View(Doc, activeView));
            BarType = AddBarType("12M", 0.012);
            Host = Change(() => new Element(Doc));
            UIApplication application = new UIApplication(new UIDocument(Doc));
            RevitTools.uidoc = application.ActiveUIDocument;
            RevitTools.app = application.Application;
            RevitTools.doc = RevitTools.uidoc.Document;
            RevitTools.sel = RevitTools.uidoc.Selection;
            ViewTools.spliceLengths = null;
        }

        public static double Feet(double metres) => UnitUtils.ConvertToInternalUnits(metres, UnitTypeId.Meters);
        public static XYZ Point(double x, double y) => new XYZ(Feet(x), Feet(y), 0);

        public T Change<T>(Func<T> change)
        {
            using (Transaction transaction = new Transaction(Doc, "Change"))
            {
                transaction.Start();
                T result = change();
                transaction.Commit();
                return result;
            }
        }

        public RebarBarType AddBarType(string name, double diameter)
        {
            return Change(() =>
            {
                RebarBarType type = RebarBarType.Create(Doc);
                type.Name = name;
                type.BarNominalDiameter = Feet(diameter);
                type.StandardBendDiameter = Feet(6 * diameter);
                return type;
            });
        }

        public Rebar AddBar(RebarHookType startHook, RebarHookType endHook, params Curve[] curves)
        {
            return Change(() => Rebar.CreateFromCurves(Doc, RebarStyle.Standard, BarType, startHook, endHook, Host, new XYZ(0, 0, 1), curves,
                RebarHookOrientation.Left, RebarHookOrientation.Left, true, true));
        }

        public Rebar AddStraightBar(double metres) => AddBar(null, null, Line.CreateBound(Point(0, 0), Point(metres, 0)));

        /// <summary>
        /// What the Split button stores before raising the event: lengths typed in metres, a blank
        /// lap as -1.
        /// </summary>
        public static void Type(string maxLength, double? spliceLength)
        {
            ViewTools.maxLength = maxLength.Split('-').Select(x => Feet(double.Parse(x, CultureInfo.InvariantCulture))).ToList();
            ViewTools.spliceLength = spliceLength.HasValue ? Feet(spliceLength.Value) : -1;
            ViewTools.isModeDivideLength = true;
        }

        /// <summary>
        /// The user clicks these elements, then RebarSplitHandler runs the split in its transaction.
        /// </summary>
        public void Split(params Element[] clicked)
        {
            RevitTools.sel.SetElementIds(clicked.Select(x => x.Id).ToList());
            using (Transaction transaction = new Transaction(Doc, "Rebar Split"))
            {
                try
                {
                    transaction.Start();
                    Rebar_Split.Split.Execute();
                    transaction.Commit();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The bars of the document, in the order they were made.
        /// </summary>
        public List<Rebar> Bars() => new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).ToElements().Cast<Rebar>().OrderBy(x => x.Id.Value).ToList();

        /// <summary>
        /// Start and end of each bar along the X axis, in metres; every bar lies on that axis.
        /// </summary>
        public static double[] Spans(IEnumerable<Rebar> bars)
        {
            List<XYZ> points = bars.Select(Centerline).SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            Assert.All(points, x => Assert.Equal(0, x.Y, 9));
            return points.Select(x => Math.Round(x.X * 0.3048, 6)).ToArray();
        }

        public static Curve Centerline(Rebar bar) => bar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).Single();
    }
}
