/*
 * Checks the lap settings kept per bar type. GetSpliceConfigRebars fills ViewTools.spliceLengths
 * with one entry per bar type, sorted by diameter, and Save writes those laps into the document
 * for later reads to return. A split with a blank lap field must use the saved lap of the bar's
 * type.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LibraryRevit;
using Xunit;

namespace Rebar_Split.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Save in the settings dialog: SplitConfigurationHandler stores ViewTools.spliceLengths.
        /// </summary>
        static void Save(Model model)
        {
            using (Transaction transaction = new Transaction(model.Doc, "Split Configuration"))
            {
                transaction.Start();
                // The laps are keyed by bar type id, so ToDictionary throws if one id appears
                // twice in the list.
                DataStorageRebarSettings.SetSpliceRebars(RevitTools.doc, ViewTools.spliceLengths.ToDictionary(x => x.elementId, x => x.length));
                transaction.Commit();
            }
        }

        [Fact]
        public void SavedLapsComeBackForEveryBarTypeByDiameter()
        {
            Model model = new Model();
            model.AddBarType("25M", 0.025);
            model.AddBarType("10M", 0.010);

            // Model already made 12M, yet the list comes back as 10M, 12M, 25M, by diameter and
            // not in creation order.
            Assert.Equal(new[] { "10M", "12M", "25M" }, RevitTools.GetSpliceConfigRebars().Select(x => x.diameter));
            Assert.All(ViewTools.spliceLengths, x => Assert.Equal(0, x.length));
            // The settings dialog edits the laps in metres, and a second save replaces the first.
            ViewTools.spliceLengths[0].length = 0.3;
            ViewTools.spliceLengths[2].length = 0.9;
            Save(model);
            ViewTools.spliceLengths[0].length = 0.4;
            Save(model);
            model.AddBarType("16M", 0.016);

            // 0.4 replaced the first save's 0.3, and 16M, made after saving, starts at 0.
            Assert.Equal(new[] { 0.4, 0, 0, 0.9 }, RevitTools.GetSpliceConfigRebars().Select(x => x.length));
            Assert.Equal(new[] { "10M", "12M", "16M", "25M" }, ViewTools.spliceLengths.Select(x => x.diameter));
            // A document with nothing saved.
            new Model();
            // A new Model opens a fresh document holding only 12M and resets spliceLengths, so
            // nothing saved in the other document shows.
            Assert.Equal(new[] { 0.0 }, RevitTools.GetSpliceConfigRebars().Select(x => x.length));
        }

        [Fact]
        public void ABlankLapFieldTakesTheSavedLapOfTheBarType()
        {
            Model model = new Model();
            model.AddBarType("25M", 0.025);
            Rebar bar = model.AddStraightBar(12);
            RevitTools.GetSpliceConfigRebars();
            ViewTools.spliceLengths.ForEach(x => x.length = x.elementId.Equals(model.BarType.Id) ? 1 : 0.5);
            Save(model);
            // The window loads the saved laps when it opens.
            ViewTools.spliceLengths = null;
            RevitTools.GetSpliceConfigRebars();
            Model.Type("5", null);

            model.Split(bar);

            // With a 5 m maximum and the 1 m lap saved for 12M, the pieces are 0–5, then 4–9
            // starting one lap back, then 8–12.
            Assert.Equal(new[] { 0, 5, 4, 9, 8, 12.0 }, Model.Spans(model.Bars()));
        }
    }
}
