/*
 * Revit external application that keeps at most one modeless splitting window open. ShowForm
 * builds two external events, one for splitting rebar and one for saving splice settings, and
 * passes them to the window, because a modeless window must go through external events to change
 * the model. The static fields let handlers elsewhere reach the open window.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.IO;

namespace Rebar_Split
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    class QuaviriaApp : IExternalApplication
    {
        public const string ribbonTab = "Quaviria Structure";
        public const string ribbonPanel = "Panel";
        public static QuaviriaApp thisApp;
        public static ViewMain m_MyForm;
        public Result OnStartup(UIControlledApplication application)
        {
            // Startup only resets the static references; the window is built later, on demand, by
            // ShowForm.
            m_MyForm = null;
            thisApp = this;
            return Result.Succeeded;
        }
        public Result OnShutdown(UIControlledApplication application)
        {
            if (m_MyForm != null && m_MyForm.Visibility == System.Windows.Visibility.Visible)
            {
                m_MyForm.Close();
            }
            return Result.Succeeded;
        }
        public void ShowForm()
        {
            // A second call while the window exists does nothing, so only one window and one pair
            // of events live at a time.
            if (m_MyForm != null)
            {
                return;
            }
            RebarSplitHandler splitHandler = new RebarSplitHandler();
            ExternalEvent exEvent = ExternalEvent.Create(splitHandler);
            SplitConfigurationHandler splitConfigurationHandler = new SplitConfigurationHandler();
            ExternalEvent exConfig = ExternalEvent.Create(splitConfigurationHandler);
            m_MyForm = new ViewMain(exEvent, exConfig);
            // Closing the window clears m_MyForm, so the next ShowForm builds a fresh one.
            m_MyForm.Closed += MyFormClosed;
            m_MyForm.Show();
        }
        private void MyFormClosed(object sender, EventArgs e)
        {
            m_MyForm = null;
        }
    }
}
