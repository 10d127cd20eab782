/*
 * Checks the three command-availability classes against the type of the active view. Model views
 * (3D, section, floor and engineering plans, detail) enable only AvailabilityModelView, a sheet
 * only AvailabilityViewSheet and a schedule only AvailabilitySchedule. With no document open,
 * every class must answer false.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace Rebar_Split.Tests
{
    public class AvailabilityTests
    {
        [Theory]
        [InlineData(ViewType.ThreeD, true, false, false)]
        [InlineData(ViewType.Section, true, false, false)]
        [InlineData(ViewType.FloorPlan, true, false, false)]
        [InlineData(ViewType.EngineeringPlan, true, false, false)]
        [InlineData(ViewType.Detail, true, false, false)]
        [InlineData(ViewType.DrawingSheet, false, true, false)]
        [InlineData(ViewType.Schedule, false, false, true)]
        public void EachClassAnswersForTheActiveView(ViewType activeView, bool modelView, bool sheet, bool schedule)
        {
            // Model gives its document an active view of the row's type, and this application
            // wraps that document as the active one.
            UIApplication application = new UIApplication(new UIDocument(new Model(activeView).Doc));

            Assert.Equal(modelView, new AvailabilityModelView().IsCommandAvailable(application, new CategorySet()));
            Assert.Equal(sheet, new AvailabilityViewSheet().IsCommandAvailable(application, new CategorySet()));
            Assert.Equal(schedule, new AvailabilitySchedule().IsCommandAvailable(application, new CategorySet()));
        }

        [Fact]
        public void NoActiveDocumentDisablesAll()
        {
            // A null UIDocument is a session with no open document; the test passes only if each
            // class returns false here instead of throwing.
            UIApplication application = new UIApplication(null);

            Assert.False(new AvailabilityModelView().IsCommandAvailable(application, new CategorySet()));
            Assert.False(new AvailabilityViewSheet().IsCommandAvailable(application, new CategorySet()));
            Assert.False(new AvailabilitySchedule().IsCommandAvailable(application, new CategorySet()));
        }
    }
}
