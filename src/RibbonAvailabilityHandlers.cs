/*
 * Availability checks that enable ribbon commands according to the kind of view active in Revit.
 * Each check returns false when no document is open, then compares the active view's ViewType. One
 * accepts only sheets, one only schedules, and one a set of model views. Revit calls these checks
 * as the UI changes, so they only read the view type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Rebar_Split
{
    public class AvailabilityViewSheet : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication a, CategorySet selectedCategories)
        {
            // Without an open document ActiveUIDocument is null, so the check stops here before
            // reading a view.
            if (a.ActiveUIDocument == null)
            {
                return false;
            }
            else if (a.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.DrawingSheet)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class AvailabilitySchedule : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication a, CategorySet selectedCategories)
        {
            if (a.ActiveUIDocument == null)
            {
                return false;
            }
            else if (a.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.Schedule)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Accepts 3D, section, floor plan, structural (engineering) plan and detail views; elevations,
    /// drafting views and every other type disable the command.
    /// </summary>
    public class AvailabilityModelView : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication a, CategorySet selectedCategories)
        {
            if (a.ActiveUIDocument == null)
            {
                return false;
            }
            else if (a.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.ThreeD)
            {
                return true;
            }
            else if (a.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.Section)
            {
                return true;
            }
            else if (a.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.FloorPlan)
            {
                return true;
            }
            else if (a.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.EngineeringPlan)
            {
                return true;
            }
            else if (a.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.Detail)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
