using System;
using System.Collections.Generic;
using System.Windows.Controls;
using StyleAndControls.Controls;
using DralaTec.Model;
using DralaTec.MySeries;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    /// Interaction logic for UcOrderOpenCloseType.xaml
    /// </summary>
    public partial class UcSaveSeriesData : UserControl
    {
        private UcOrdersView _ucUcOrdersView;

        public UcSaveSeriesData()
        {

        }

        /// <summary>
        /// The selection is saved into CurrentOrderOpenCloseTypeModel only when the owning view
        /// raises OnCloseForm. Until then, changes only refresh the robot's series.
        /// </summary>
        public UcSaveSeriesData(OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView)
        {
            InitializeComponent();
            _ucUcOrdersView = ucOrdersView;
            LoadInitialSettings();
            _ucUcOrdersView.OnCloseForm += new Action(ucOrdersView_OnCloseForm);
            QuanelinHelperService.Localization(this);
        }

        private void ucOrdersView_OnCloseForm()
        {
            SaveInitialSettings();
        }

        public void LoadInitialSettings()
        {
            // Every SaveSeries value is offered, in declaration order, so a new enum member
            // appears without editing this list.
            var res = new List<SaveSeries>((SaveSeries[])Enum.GetValues(typeof(SaveSeries)));
            CmbxSaveSeries.ItemsSource = res;

            // Assigning SelectedItem here raises SelectionChanged, so UpdateSeries also runs once
            // during construction.
            CmbxSaveSeries.SelectedItem = _ucUcOrdersView.CurrentOrderOpenCloseTypeModel.SaveSeriesData;
        }

        public void SaveInitialSettings()
        {
            // The cast assumes a selection exists; the list always contains every enum value.
            _ucUcOrdersView.CurrentOrderOpenCloseTypeModel.SaveSeriesData = (SaveSeries)CmbxSaveSeries.SelectedItem;
        }

        private void CmbxSaveSeries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSeries();
        }

        private void UpdateSeries()
        {
            // The series is replaced only when a robot is attached and SeriesChange.ChangeFlag()
            // returns true.
            if (_ucUcOrdersView.Robot != null && SeriesChange.ChangeFlag())
            {
                var mySeries = _ucUcOrdersView.MySeries;

                // Устанавливаем главную серию
                _ucUcOrdersView.Robot.MainSeries = mySeries;

                // Пересчитать соотношение в режиме реального времени, если была заменена серия. 
                if ((_ucUcOrdersView.Robot.RobotState == RobotStateEnum.Started ||
                     _ucUcOrdersView.Robot.RobotState == RobotStateEnum.IsWorking)
                    && _ucUcOrdersView.Robot.RobotReleaseMode == RobotReleaseModes.RealTime)
                {
                    // Size properties are recalculated only for a robot that is started or working
                    // in real-time mode.
                    _ucUcOrdersView.Robot.RecalculateSizeProperties();
                }
            }
        }
    }
}
