/*
 * Edits a robot model's timeframe settings through two combo boxes, a text box and a compression
 * checkbox. Load copies the model's values into the controls and Save copies them back, so Load
 * should run first to fill the combo lists. Save only overwrites a field when its control holds a
 * usable value. Several members, such as IsChangeTimeFrame and the history setters, keep no state
 * and change nothing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.View.RobotSetting;
using ModulSolution.View.RobotSetting.ModelView;
using DralaTec.Model;
using DralaTec.SourceData;
using StyleAndControls.Controls;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Interaction logic for UcTimeFrame.xaml
    /// </summary>
    public partial class UcTimeFrame
    {
        private UcIndiView _ucIndiView;
        private bool _visibleCompress = true;
        private bool bz;
        private string _sourceTypeTimeFrame;
        private int _sourceTimeFrame;
        public UcTimeFrame()
        {
            InitializeComponent();
        }

        public void Load(BaseRobotModel brm, UcIndiView ucIndiView, 
            bool visibleCompress, bool isTest = false)
        {
            // The same two-item list instance is bound to both combo boxes, so both offer exactly
            // the minutes and hour choices.
            var item = new List<string> {ValueMember.TimeFrameMinutes, ValueMember.TimeFrameHour};
            CmbxTypeTimeframe.ItemsSource = item;
            CmbxTypeTimeframe.SelectedItem = brm.TypeTimeframe;
            TxbxTimeframe.Text = brm.Timeframe.ToString();

            _ucIndiView = ucIndiView;
            // VisibleCompress has an empty body, so the flag passed in has no visible effect here.
            VisibleCompress(visibleCompress);
            CmbxTimeframeCompress.ItemsSource = item;
            CmbxTimeframeCompress.SelectedItem = brm.TypeTimeframeCompressFrom;
            // Compression from the form turns on automatic compression; otherwise the checkbox is
            // cleared.
            if (brm.IsUseCompressFromForm)
            {
                ChbxIsCompress.IsChecked = true;
                SetAutoCompress();
                // The compress combo box ends up disabled in both branches, so after Load the user
                // cannot change the compression source directly.
                CmbxTimeframeCompress.IsEnabled = false;
            }
            else
            {
                ChbxIsCompress.IsChecked = false;
                
                CmbxTimeframeCompress.IsEnabled = false;
            }
        }

        public void VisibleCompress(bool visible)
        {
        }

        private void CompressFrame(string source, int timeFrame) {}

        public bool Save(BaseRobotModel brm)
        {
            // A null selection leaves the model's previous TypeTimeframe untouched.
            if (CmbxTypeTimeframe.SelectedItem != null) brm.TypeTimeframe = CmbxTypeTimeframe.SelectedItem.ToString();
            // Text "15" stores 15, while "abc" or an empty box fails TryParse and keeps the old
            // Timeframe.
            if (int.TryParse(TxbxTimeframe.Text, out var timeFrame)) brm.Timeframe = timeFrame;
            // An indeterminate checkbox (IsChecked null) is saved as false, because only an
            // explicit true passes the comparison.
            brm.IsUseCompressFromForm = ChbxIsCompress.IsChecked == true;
            if (CmbxTimeframeCompress.SelectedItem != null) brm.TypeTimeframeCompressFrom = CmbxTimeframeCompress.SelectedItem.ToString();
            // Save always reports success, even when some fields were skipped.
            return true;
        }

        private bool ResetStratetgy(object robot, object control)
        {
            return true;
        }

        public bool IsChangeTimeFrame
        {
            // The getter always returns true and the setter discards its value.
            get { return true; }
            set { }
        }

        private void CmbxTypeTimeframe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        private void TxbxTimeframe_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void SetAutoCompress()
        {
        }

        /// <summary>
        /// Тип таймфрейма по его имени
        /// </summary>
        public void SetTimeFrame(string nameTimeFrame)
        {
            CmbxTypeTimeframe.SelectedItem = nameTimeFrame;
        }

        public void SetTimeFrameHistory(string typeTimeFrame, int timeFrame, bool isSource = false)
        {
        }

        public void VisibleCompressHistory(bool visible)
        {
        }
    }
}
