using System;
using System.Collections.Generic;
using System.Windows.Controls;
using StyleAndControls.Controls;
using DralaTec.Model;
using DralaTec.MySeries;
using BelbeNor.CommonSettings.Storages;
using ModulSolution.Logic;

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
            _ucUcOrdersView.OnCloseForm += ucOrdersView_OnCloseForm;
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
            var res = new List<TypeSaveData>((TypeSaveData[])Enum.GetValues(typeof(TypeSaveData)));
            CmbxSaveSeries.ItemsSource = res;

            // Assigning SelectedItem here raises SelectionChanged, so UpdateSeries also runs once
            // during construction.
            CmbxSaveSeries.SelectedItem = _ucUcOrdersView.CurrentOrderOpenCloseTypeModel.SaveSeriesData;
        }

        public void SaveInitialSettings()
        {
            // The cast assumes a selection exists; the list always contains every enum value.
            _ucUcOrdersView.CurrentOrderOpenCloseTypeModel.SaveSeriesData = (TypeSaveData)CmbxSaveSeries.SelectedItem;
        }

        private void CmbxSaveSeries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSeries();
        }

        private void UpdateSeries()
        {
            // The series is replaced only when a robot is attached and a new series was chosen.
            if (_ucUcOrdersView.Robot != null && _ucUcOrdersView.MySeries != null)
            {
                var mySeries = _ucUcOrdersView.MySeries;

                // Устанавливаем главную серию
                _ucUcOrdersView.Robot.ScriptRobot.Candles = mySeries;

                // Пересчитать соотношение в режиме реального времени, если была заменена серия. 
                if (_ucUcOrdersView.Robot.IsRun
                    && _ucUcOrdersView.Robot.Status == RobotStates.Realtime)
                {
                    // The values over the series (the script's indicators) are recalculated only
                    // for a running robot in real-time mode.
                    LogicModuls.CalcIndicators(_ucUcOrdersView.Robot);
                }
            }
        }
    }
}
