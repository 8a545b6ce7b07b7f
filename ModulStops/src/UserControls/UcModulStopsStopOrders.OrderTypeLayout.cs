/*
 * Sets which of the stop-limit, take-profit and trailing-profit tabs are enabled, selected and
 * visible for an order-type string, and handles the combo box changes inside those tabs.
 * ApplyOrderTypeLayout disables all three tabs and their grids, turns on those that match the
 * type, and then calls ApplyTabVisibility, which hides every tab before showing the matching ones.
 * Each selection handler reads the sender combo's selected item as a string and compares it with
 * ConfigTermins constants to set input flags or enable related fields.
 */
using System.Windows;
using System.Windows.Controls;
using Adapter.Config;

namespace ModulStops.UserControls
{
    public partial class UcModulStopsStopOrders
    {

        /// <summary>
        /// Each branch compares strings with ==, which is an ordinal value comparison. An order
        /// type with no branch here leaves every tab and grid disabled. The type is then passed on
        /// to ApplyTabVisibility.
        /// </summary>
        void ApplyOrderTypeLayout(string orderType)
        {
            // Everything is reset first so that switching from one order type to another leaves no
            // earlier tab or grid enabled.
            TbiStopLimit.IsEnabled = false;
            TbiTrallingProfit.IsEnabled = false;
            TbiProfit.IsEnabled = false;
            GridStopLimit.IsEnabled = false;
            GridTrallingProfit.IsEnabled = false;
            GridProfit.IsEnabled = false;

            if (orderType == ConfigTermins.StopLimit)
            {
                TbiStopLimit.IsSelected = true;
                TbiStopLimit.IsEnabled = true;
                GridStopLimit.IsEnabled = true;
                // IsChecked is a nullable bool, so == true treats an indeterminate checkbox as
                // unchecked. In that case the spread controls are enabled.
                SetSpredControlsEnabled(!(ChbxSlSpredMarket.IsChecked == true));
            }

            if (orderType == ConfigTermins.TakeProfitLimitOrder)
            {
                TbiProfit.IsEnabled = true;
                GridProfit.IsEnabled = true;
                TbiProfit.IsSelected = true;
            }

            if (orderType == ConfigTermins.LinkedOrder)
            {
                TbiStopLimit.IsEnabled = true;
                GridStopLimit.IsEnabled = true;
                TbiProfit.IsEnabled = true;
                GridProfit.IsEnabled = true;
                // The take-profit tab stays selected if the user is already on it. Otherwise
                // selection falls back to the stop-limit tab.
                if (!TbiProfit.IsSelected)
                {
                    TbiStopLimit.IsSelected = true;
                }
                SetSpredControlsEnabled(!(ChbxSlSpredMarket.IsChecked == true));
            }

            if (orderType == ConfigTermins.TrallingProfit)
            {
                TbiTrallingProfit.IsEnabled = true;
                GridTrallingProfit.IsEnabled = true;
                TbiTrallingProfit.IsSelected = true;
                // The argument is true only when the activate-at-once checkbox is not checked.
                ApplyTpTypeCalculation(!(ChbxTpIsActivationTpAtOnce.IsChecked == true));
            }

            if (orderType == ConfigTermins.StopAndTrallinProfit)
            {
                TbiStopLimit.IsEnabled = true;
                GridStopLimit.IsEnabled = true;
                TbiTrallingProfit.IsEnabled = true;
                GridTrallingProfit.IsEnabled = true;
                // As in the linked-order case, the trailing tab keeps its selection if it already
                // has it. Otherwise the stop-limit tab is selected.
                if (!TbiTrallingProfit.IsSelected)
                {
                    TbiStopLimit.IsSelected = true;
                }
                ApplyTpTypeCalculation(!(ChbxTpIsActivationTpAtOnce.IsChecked == true));
                SetSpredControlsEnabled(!(ChbxSlSpredMarket.IsChecked == true));
            }

            // Visibility is set last, from the same order type, after the enabled and selected
            // states have been set.
            ApplyTabVisibility(orderType);
        }

        /// <summary>
        /// StopOrderNotUse shows all three tabs. ApplyOrderTypeLayout has no branch for that value,
        /// so the three tabs appear but stay disabled.
        /// </summary>
        void ApplyTabVisibility(string orderType)
        {
            // All tabs are collapsed first, so only the branch that matches the type decides what
            // is shown.
            TbiStopLimit.Visibility = Visibility.Collapsed;
            TbiProfit.Visibility = Visibility.Collapsed;
            TbiTrallingProfit.Visibility = Visibility.Collapsed;

            if (orderType == ConfigTermins.StopOrderNotUse)
            {
                TbiStopLimit.Visibility = Visibility.Visible;
                TbiProfit.Visibility = Visibility.Visible;
                TbiTrallingProfit.Visibility = Visibility.Visible;
            }

            if (orderType == ConfigTermins.LinkedOrder)
            {
                TbiStopLimit.Visibility = Visibility.Visible;
                TbiProfit.Visibility = Visibility.Visible;
            }

            if (orderType == ConfigTermins.TakeProfitLimitOrder)
            {
                TbiProfit.Visibility = Visibility.Visible;
            }

            if (orderType == ConfigTermins.StopLimit)
            {
                TbiStopLimit.Visibility = Visibility.Visible;
            }

            if (orderType == ConfigTermins.TrallingProfit)
            {
                TbiTrallingProfit.Visibility = Visibility.Visible;
            }

            if (orderType == ConfigTermins.StopAndTrallinProfit)
            {
                TbiStopLimit.Visibility = Visibility.Visible;
                TbiTrallingProfit.Visibility = Visibility.Visible;
            }
        }

        private void OnSlSpredTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            // A sender that is not a ComboBox makes the handler return without touching the spread
            // box.
            var cmb = sender as ComboBox;
            if (cmb == null)
            {
                return;
            }
            // IsDouble is true for every selected unit except StopsTypePricePoint. Choosing price
            // points sets it to false.
            TxbxSlSpred.IsDouble = cmb.SelectedItem.ToString() != ConfigTermins.StopsTypePricePoint;
        }

        private void OnSlBreakevenTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            if (cmb == null)
            {
                return;
            }
            // This follows the same rule as the spread handler, applied to the breakeven box.
            TxbxSlBreakeven.IsDouble = cmb.SelectedItem.ToString() != ConfigTermins.StopsTypePricePoint;
        }

        /// <summary>
        /// The defaults are applied before the sender check. If the sender is not a ComboBox, every
        /// offset field stays off and the price-type controls stay on.
        /// </summary>
        private void OnSlCalculationTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            TxblSlOtstup.IsEnabled = false;
            TxbxSlOtstup.IsEnabled = false;
            TxblSlOtstupV.IsEnabled = false;
            CmbxSlOtstupType.IsEnabled = false;
            CmbxSlTypePrice.IsEnabled = true;
            TxblSlTypePrice.IsEnabled = true;
            TxbxSlOtstupFromEnterMoney.IsEnabled = false;
            TxblSlOtstupFromEnterMoney.IsEnabled = false;

            var cmb = sender as ComboBox;
            if (cmb == null)
            {
                return;
            }

            // Only the trader calculation type enables the offset box together with its label and
            // its unit combo.
            if (cmb.SelectedItem.ToString() == ConfigTermins.TypeCalculationTrader)
            {
                TxblSlOtstup.IsEnabled = true;
                TxbxSlOtstup.IsEnabled = true;
                TxblSlOtstupV.IsEnabled = true;
                CmbxSlOtstupType.IsEnabled = true;
            }

            if (cmb.SelectedItem.ToString() == ConfigTermins.TypeCalculationFromEnterMoney)
            {
                TxbxSlOtstupFromEnterMoney.IsEnabled = true;
                TxblSlOtstupFromEnterMoney.IsEnabled = true;
                // The from-entry-money type and the fixed-sum type share one box. Only the label
                // text differs: TmpRub for this type and TmpPoints for the fixed-sum type.
                TxblSlOtstupFromEnterMoney.Text = StrTempOrders.TmpRub;
            }

            if (cmb.SelectedItem.ToString() == ConfigTermins.TypeCalculationFixSumm)
            {
                TxbxSlOtstupFromEnterMoney.IsEnabled = true;
                TxblSlOtstupFromEnterMoney.IsEnabled = true;
                TxblSlOtstupFromEnterMoney.Text = StrTempOrders.TmpPoints;
            }

            // The script type keeps the default-off offset fields and also disables the price-type
            // combo and its label.
            if (cmb.SelectedItem.ToString() == ConfigTermins.TypeCalculationFromFromScript)
            {
                CmbxSlTypePrice.IsEnabled = false;
                TxblSlTypePrice.IsEnabled = false;
            }
        }

        private void OnSlOtstupTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;

            if (cmb == null)
            {
                return;
            }
           
            // This applies the price-point rule to the stop-loss offset box.
            TxbxSlOtstup.IsDouble = cmb.SelectedItem.ToString() != ConfigTermins.StopsTypePricePoint;
        }

        private void OnTpActivationTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            if (cmb == null)
            {
                return;
            }
            // This applies the same rule to the trailing activation price box.
            TxbxTpActivationPrice.IsDouble = cmb.SelectedItem.ToString() != ConfigTermins.StopsTypePricePoint;
        }

        private void OnTpOffsetTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            if (cmb == null)
            {
                return;
            }
            // This applies it to the offset-from-min/max box.
            TxbxTpOtstupFromMinMaxType.IsDouble = cmb.SelectedItem.ToString() != ConfigTermins.StopsTypePricePoint;
        }

        private void OnTpSpredTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;

            if (cmb == null)
            {
                return;
            }
            // This applies it to the take-profit spread box.
            TxbxTpSpred.IsDouble = cmb.SelectedItem.ToString() != ConfigTermins.StopsTypePricePoint;
        }

        private void OnRealStopAndActivationChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            if (cmb != null)
            {
                // The activation controls are refreshed from the selected item only when the
                // sender really is a ComboBox.
                UpdateTpActivationControls(cmb.SelectedItem.ToString());
            }

            if (ChbxTpIsActivationTpAtOnce.IsChecked == true)
            {
                // Inside this branch the checkbox is checked, so the argument always evaluates to
                // false.
                ApplyTpTypeCalculation(!(ChbxTpIsActivationTpAtOnce.IsChecked == true));
            }

            // This call runs whatever the sender is, passing true only when the real-stop checkbox
            // is checked.
            MySetTrIsUseAdjustFunc(ChbxIsRealStop.IsChecked == true);
        }

      
    }
}
