/*
 * Runs the pick-and-split operation inside one Revit transaction when the window raises its
 * external event. Any exception leaves the transaction uncommitted, so disposing it rolls back
 * every change, and a dialog reports the failure.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;

namespace Rebar_Split
{
    class RebarSplitHandler : IExternalEventHandler
    {

        public void Execute(UIApplication app)
        {
            Document activeDoc = app.ActiveUIDocument.Document;
            using (Transaction transaction = new Transaction(activeDoc, "Rebar Split"))
            {
                try
                {
                    transaction.Start();
                    // Split reads its document and selection from the RevitTools statics, not from
                    // app. Cancelling the pick also throws and ends up in the catch below.
                    Split.Execute();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (QuaviriaApp.m_MyForm != null)
                    {
                        // The window is lowered so the error dialog can appear above it, then
                        // raised again.
                        QuaviriaApp.m_MyForm.Topmost = false;
                    }
                    TaskDialog.Show("Rebar Split: Error", "An error has occured. Cannot Split");
                    if (QuaviriaApp.m_MyForm != null)
                        QuaviriaApp.m_MyForm.Topmost = true;
                }

            }
        }
        public string GetName()
        {
            return "Rebar Split Handler";
        }
    }
}
