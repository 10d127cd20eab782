/*
 * Saves the splice length table into the document when the settings dialog raises its external
 * event. Every entry of ViewTools.spliceLengths becomes a type-id-to-length pair in a dictionary,
 * which DataStorageRebarSettings.SetSpliceRebars writes. The write sits in a transaction because
 * it changes the model, and RevitTools.GetSpliceConfigRebars reads the same data back.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;

namespace Rebar_Split
{
    class SplitConfigurationHandler : IExternalEventHandler
    {

        public void Execute(UIApplication app)
        {
            Document activeDoc = app.ActiveUIDocument.Document;
            using (Transaction transaction = new Transaction(activeDoc, "Split Configuration"))
            {
                try
                {
                    transaction.Start();
                    System.Collections.Generic.IDictionary<ElementId, double> spliceRebarsDic = new System.Collections.Generic.Dictionary<ElementId, double>();
                    foreach (SpliceConfigRebar config in ViewTools.spliceLengths)
                    {
                        // Add throws on a repeated type id; the exception lands in the catch, and
                        // nothing is saved. The table built by RevitTools holds one entry per
                        // type.
                        spliceRebarsDic.Add(config.elementId, config.length);
                    }
                    LibraryRevit.DataStorageRebarSettings.SetSpliceRebars(RevitTools.doc, spliceRebarsDic);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The form is made not-topmost while the dialog shows, so the error message is
                    // not hidden behind it. It may already be closed, so it is checked for null.
                    if (QuaviriaApp.m_MyForm != null)
                        QuaviriaApp.m_MyForm.Topmost = false;
                    TaskDialog.Show("Rebar Match: Error", "An error has occured. Cannot Split Configuration");
                    if (QuaviriaApp.m_MyForm != null)
                        QuaviriaApp.m_MyForm.Topmost = true;
                }

            }
        }
        public string GetName()
        {
            return "Rebar Handler";
        }
    }
}
