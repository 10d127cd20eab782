using Autodesk.Revit.UI;
using System.Windows;
using System.Windows.Controls;

namespace Rebar_Split
{
    /// <summary>
    /// Lists the lap length of each bar type for editing, and Save hands them to the
    /// SplitConfigurationHandler through its ExternalEvent.
    /// </summary>
    public partial class ViewSettingsSplice : Window
    {
        ExternalEvent m_ExConfig;
        public ViewSettingsSplice(ExternalEvent exConfig)
        {
            m_ExConfig = exConfig;
            InitializeComponent();
            dgSpliceLengths.ItemsSource = ViewTools.spliceLengths;
        }

        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            // A cell still being edited is committed to ViewTools.spliceLengths first.
            dgSpliceLengths.CommitEdit(DataGridEditingUnit.Row, true);
            m_ExConfig.Raise();
            this.Close();
        }
    }
}
