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
        }

        /// <summary>
        /// Times are shown as 24-hour "HH:mm", for example 09:30 or 18:45. Any seconds and the date
        /// part are not displayed.
        /// </summary>
        public void LoadInitialSettings()
        {
            ChbxIsUseTimePeriodForDataCandle.IsChecked = model.IsUseTimePeriodForDataCandle;
            TxbxStartTimeDataCandle.Text = model.StartTimeDataCandle.ToString("HH:mm");
            TxbxEndTimeDataCandle.Text = model.EndTimeDataCandle.ToString("HH:mm");
        }

        public void SaveInitialSettings()
        {
            model.IsUseTimePeriodForDataCandle = ChbxIsUseTimePeriodForDataCandle.IsChecked.Value;
            // DateTime.Parse of an "HH:mm" string gives that time on the current date, so the date
            // part saved differs from the one loaded. It throws FormatException if the masked text
            // is not a valid time.
            model.StartTimeDataCandle = DateTime.Parse(TxbxStartTimeDataCandle.Text);
            model.EndTimeDataCandle = DateTime.Parse(TxbxEndTimeDataCandle.Text);
        }
    }
}
