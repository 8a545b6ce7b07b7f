/*
 * Code-behind for a trading time wizard page. Only the two combo boxes act: the trading day box
 * re-applies the calendar's display date, and the market box chooses a market string to pass to
 * SetTime.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TerminalZenravo.View.MainSettingWizard
{
    /// <summary>
    /// Interaction logic for UcWizardMainSettingTime.xaml
    /// </summary>
    public partial class UcWizardMainSettingTime 
    {
        public UcWizardMainSettingTime()
        {
            InitializeComponent();
        }

        private void Calendar_OnDisplayDateChanged(object sender, CalendarDateChangedEventArgs e)
        {
        }

        private void CalendarTimeTrade_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void CmbxTradeDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes the calendar's own current DisplayDate, so the month shown stays the same.
            ChangeDate(CalendarTimeTrade.DisplayDate);
        }
        
        private void ChangeDate(DateTime date)
        {
            CalendarTimeTrade.DisplayDate = date;
        }

        private void SetTime([SuppressMessage("ReSharper", "UnusedParameter.Local")] string market)
        {
        }
        
        private void ChangeEnableControl(bool visible)
        {
        }

        private void CmbxMarket_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 selects the first string; every other index, including -1 when nothing is
            // selected, selects the second.
            SetTime(CmbxMarket.SelectedIndex == 1 ? @"fut" : @"futoptevn");
        }
    }
}
