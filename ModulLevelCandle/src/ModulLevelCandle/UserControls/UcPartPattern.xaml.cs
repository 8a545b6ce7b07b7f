/*
 * Edits one candle pattern in a user control: the constructor fills the price-type and deviation
 * combo boxes and selects their first entries, LoadParam copies a CandlePatternModel into the
 * controls, and SaveParam writes the edited values back into a model. The close button raises
 * OnCloseCandlePattrn with the control itself, so a subscriber can tell which instance asked to
 * close.
 */
using ModulLevelCandle.Models;
using DralaTec.Config;
using Resources;
using DevExpress.Xpf.Docking;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ModulLevelCandle.UserControls
{
    public partial class UcPartPattern : UserControl
    {
        public delegate void CloseCandlePattrn(UcPartPattern pattern);

        public event CloseCandlePattrn OnCloseCandlePattrn;

        public void Raise_CloseCandlePattrn(UcPartPattern pattern)
        {
            // Skips the call when no handler is attached, since invoking a null delegate would
            // throw.
            if (OnCloseCandlePattrn != null)
            {
                OnCloseCandlePattrn(pattern);
            }
        }

        public UcPartPattern()
        {
            InitializeComponent();

            CmbxTypeCandlePrice.ItemsSource = new List<string>() { CandleSettings.TypeCandlePriceClose, CandleSettings.TypeCandlePriceOpen, CandleSettings.TypeCandlePriceHigh, CandleSettings.TypeCandlePriceLow };

            // Starting with the first entry selected lets SaveParam call ToString on SelectedItem
            // without the user making a choice.
            CmbxTypeCandlePrice.SelectedIndex = 0;

            CmbxTypeDevation.ItemsSource = ResourceKeys.AllKeys;

            CmbxTypeDevation.SelectedIndex = 0;
        }

        public void LoadParam(CandlePatternModel candle)
        {
            CmbxTypeCandlePrice.SelectedItem = candle.TypePrice;
            TxbxNumberCandle.Text = candle.NumberCandle.ToString();
            TxbxDistanceBetweenCandle.Text = candle.DistanceFromCandle.ToString();
            CmbxTypeDevation.SelectedItem = candle.DivationFromLevel;
            TxbxNameCandle.Text = candle.NameCandle;
        }

        public void SaveParam(CandlePatternModel candle)
        {
            candle.TypePrice = CmbxTypeCandlePrice.SelectedItem.ToString();
            // Convert.ToInt32 throws FormatException on non-numeric text, and Math.Abs stores
            // negatives as positive, so "-3" becomes 3.
            candle.NumberCandle = Math.Abs(Convert.ToInt32(TxbxNumberCandle.Text));
            candle.DistanceFromCandle = Math.Abs(Convert.ToInt32(TxbxDistanceBetweenCandle.Text));
            candle.DivationFromLevel = CmbxTypeDevation.SelectedItem.ToString();
            candle.NameCandle = TxbxNameCandle.Text;
        }

        private void BtnCloseUc_Click(object sender, RoutedEventArgs e)
        {
            Raise_CloseCandlePattrn(this);
            return;
        }

        public void SetEnableFirstControl()
        {
            CmbxTypeDevation.IsEnabled = false;
        }
    }
}
