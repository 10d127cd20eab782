/*
 * Code behind the modeless splitting window. Its buttons copy the typed maximum lengths, the
 * splice length and the mode into the static ViewTools fields, then raise the external events
 * given by the application class. Revit later runs RebarSplitHandler, or SplitConfigurationHandler
 * through the settings dialog, so the window itself never touches the model. It also collapses to
 * a title bar on double-click and can be dragged by its border.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LibraryRevit;
using Rebar_Split.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Rebar_Split
{
    /// <summary>
    /// Lógica de interacción para ViewMain.xaml
    /// </summary>
    public partial class ViewMain : Window
    {
        ExternalEvent m_ExEvent;
        ExternalEvent m_ExConfig;
        static double ThisHeigth;
        static bool IsMinimize;
        public string projectVersion = CommonAssemblyInfo.Number;
        /// <summary>
        /// The splice table is loaded only while ViewTools.spliceLengths is empty; reopening the
        /// window reuses the table already held.
        /// </summary>
        public ViewMain(ExternalEvent exEvent, ExternalEvent exConfig)
        {
            m_ExEvent = exEvent;
            m_ExConfig = exConfig;
            InitializeComponent();
            // The designed height is kept so that ChangeHeigth can restore it after collapsing to
            // 70.
            ThisHeigth = this.Height;
            IsMinimize = false;
            if (ViewTools.spliceLengths == null || !ViewTools.spliceLengths.Any())
                RevitTools.GetSpliceConfigRebars();
        }

        public void ChangeHeigth()
        {
            if (IsMinimize)
            {
                this.Height = ThisHeigth;
                IsMinimize = false;
            }
            else
            {
                this.Height = 70;
                IsMinimize = true;
            }
        }

        private void TtitleButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ChangeHeigth();
        }

        public string ProjectVersion
        {
            get { return projectVersion; }
            set { projectVersion = value; }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws unless the left button is down, so that exception is ignored.
                DragMove();
            }
            catch
            {
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void imgLogo_Loaded(object sender, RoutedEventArgs e)
        {
            var icon = Properties.Resources.Icon;
            var image = ImageUti.GetImageSource(icon);
            this.Icon = image;
            this.imgLogo.Source = image;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Values are stored before Raise because the handler runs later and reads only
            // ViewTools.
            ViewTools.maxLength = GetListMaximunLength();
            ViewTools.spliceLength = ConvertStringDouble(txtSplice.Text);
            ViewTools.isModeDivideLength = rbtnLength.IsChecked.Value;
            m_ExEvent.Raise();
        }

        private List<double> GetListMaximunLength()
        {
            List<double> lengths = new List<double>();
            List<string> strLengthsText = new List<string>();
            // Several lengths are separated by dashes: "6-4" gives [6, 4] meters, and each part is
            // converted on its own.
            if (txtLength.Text.Contains("-"))
                strLengthsText = txtLength.Text.Split('-').ToList();
            else
                strLengthsText.Add(txtLength.Text);


            foreach (string txtLength in strLengthsText)
            {
                double length = ConvertStringDouble(txtLength);
                lengths.Add(length);
            }
            return lengths;
        }

        /// <summary>
        /// Empty text gives -1, which means use the bar type's stored splice length. Text that does
        /// not parse as a number in the current culture gives 0; otherwise meters become internal
        /// feet, so 3 m gives about 9.84 ft.
        /// </summary>
        private double ConvertStringDouble(string value)
        {
            double response = 0;

            if (string.IsNullOrEmpty(value))
            {
                return -1;
            }

            try
            {
                response = Convert.ToDouble(value);
            }
            catch
            {
                return 0;
            }

            return UnitUtils.ConvertToInternalUnits(response, UnitTypeId.Meters);
        }

        private void btn_Settings_Click(object sender, RoutedEventArgs e)
        {
            ViewSettingsSplice viewSettingsSplice = new ViewSettingsSplice(m_ExConfig);
            viewSettingsSplice.ShowDialog();
        }
    }
}
