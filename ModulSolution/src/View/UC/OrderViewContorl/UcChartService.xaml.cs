using System;
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
    public partial class UcChartService : UserControl
    {
        private OrderOpenCloseTypeModel model;
        private UcOrdersView _ucUcOrdersView;

        public UcChartService()
        {
            InitializeComponent();
        }

        public UcChartService(OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView)
        {
            InitializeComponent();
            _ucUcOrdersView = ucOrdersView;
            model = mod;
            LoadInitialSettings();
            _ucUcOrdersView.OnCloseForm += ucOrdersView_OnCloseForm;
               
        }

        private void ucOrdersView_OnCloseForm()
        {
            SaveInitialSettings();
        }

        /// <summary>
        /// Times are shown as 24-hour "HH:mm", for example 09:30 or 18:45. Any seconds and the date
        /// part are not displayed.
        /// </summary>
        public void LoadInitialSettings()
        {
            ChbxIsUseTimePeriodForDataCandle.IsChecked = model.ChartService.IsUseTimePeriodForDataCandle;
            TxbxStartTimeDataCandle.Text = model.ChartService.StartTimePeriodForDataCandle.ToString("HH:mm");
            TxbxEndTimeDataCandle.Text = model.ChartService.EndTimePeriodForDataCandle.ToString("HH:mm");
        }

        public void SaveInitialSettings()
        {
            model.ChartService.IsUseTimePeriodForDataCandle = ChbxIsUseTimePeriodForDataCandle.IsChecked.Value;
            // Parsing an "HH:mm" string gives that time on the current date, so the date part
            // saved differs from the one loaded. A masked text that is not a valid time, such as
            // an empty box, leaves the saved time as it was.
            DateTime time;
            if (DateTime.TryParse(TxbxStartTimeDataCandle.Text, out time))
                model.ChartService.StartTimePeriodForDataCandle = time;
            if (DateTime.TryParse(TxbxEndTimeDataCandle.Text, out time))
                model.ChartService.EndTimePeriodForDataCandle = time;
        }
    }
}
