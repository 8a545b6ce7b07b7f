/*
 * Event handlers and helpers for a WPF stop-orders control that enable or disable groups of input
 * fields according to combo box and check box choices. Each calculation-type handler first puts
 * its group into a default state, then enables only the fields matching the selected item, and for
 * the money-based types rewrites a label's text from the string resources. The real-stop and add
 * check box handlers run the same sequence: set a flag on stopOrdersModel, lock the market-order
 * spread option, and show or hide the add tab depending on the send-type combo. Helpers take a
 * boolean and apply it to a fixed set of paired controls, so each Checked and Unchecked pair
 * differs only in the value passed.
 */
using ModulStops.Config;
using DralaTec.Model;
using System.Windows;
using System.Windows.Controls;
using Adapter.Config;
using DralaTec;
using StyleAndControls.Controls;
using ClassControlsAndStyle.Dialogs;
using System;

namespace ModulStops.UserControls
{
  /// <summary>
  /// Логика взаимодействия для UcModulStopsStopOrders.xaml
  /// </summary>
  public partial class UcModulStopsStopOrders : UserControl
  {
    /// <summary>
    /// Puts the take-profit activation fields into a default state where only the price-type
    /// selector is on, then turns on the group matching item. Each match is a separate if, so an
    /// item that matches no known term leaves the defaults in place.
    /// </summary>
    private void UpdateTpActivationControls(string item)
    {
      TxblTpActivationPrice.IsEnabled = false;
      TxbxTpActivationPrice.IsEnabled = false;
      TxblTpActivationPriceV.IsEnabled = false;
      CmbxTpActivationPriceType.IsEnabled = false;
      CmbxTpTypePrice.IsEnabled = true;
      TxblTpTypePrice.IsEnabled = true;
      TxblTpActivationFromEnterMoney.IsEnabled = false;
      TxbxTpActivationFromEnterMoney.IsEnabled = false;

      if (ConfigTermins.TypeCalculationTrader.Equals(item))
      {
        TxblTpActivationPrice.IsEnabled = true;
        TxbxTpActivationPrice.IsEnabled = true;
        TxblTpActivationPriceV.IsEnabled = true;
        CmbxTpActivationPriceType.IsEnabled = true;
      }

      // The from-enter-money and fixed-sum types share one text box and label; only the label text
      // differs, loaded from the string resources.
      if (ConfigTermins.TypeCalculationFromEnterMoney.Equals(item))
      {
        TxbxTpActivationFromEnterMoney.IsEnabled = true;
        TxblTpActivationFromEnterMoney.IsEnabled = true;
        TxblTpActivationFromEnterMoney.Text = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4222);
      }

      if (ConfigTermins.TypeCalculationFixSumm.Equals(item))
      {
        TxbxTpActivationFromEnterMoney.IsEnabled = true;
        TxblTpActivationFromEnterMoney.IsEnabled = true;
        TxblTpActivationFromEnterMoney.Text = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4260);
      }

      // The script type is the only case that turns the price-type selector off; every other item
      // leaves it enabled.
      if (ConfigTermins.TypeCalculationFromFromScript.Equals(item))
      {
        CmbxTpTypePrice.IsEnabled = false;
        TxblTpTypePrice.IsEnabled = false;
      }
    }

    /// <summary>
    /// Locking disables both the market-order spread check box and its label; the check box value
    /// itself is left unchanged.
    /// </summary>
    private void SetTpSperdIsMarketOrderLocked(bool isLocked)
    {
      ChbxTpSperdIsMarketOrder.IsEnabled = !isLocked;
      TxblTpSperdIsMarketOrder.IsEnabled = !isLocked;
    }

    private void OnStopTypePriceChanged(object sender, SelectionChangedEventArgs e) // выбор записи
    {
      var cmb = sender as ComboBox;
      if (cmb == null) return;

      // IsDouble is turned off only when the point term is selected; for every other item it is
      // on.
      TxbxLimitPrice.IsDouble = cmb.SelectedItem.ToString() != ConfigTermins.StopsTypePricePoint;
    }

    private void OnLimitTypeSelectionChanged(object sender, SelectionChangedEventArgs ea) // выбор записи
    {
      // выключены все заполняемые строки
      TxblLimitPrice.IsEnabled = false;
      // Same reset-then-enable pattern as UpdateTpActivationControls, applied to the limit group.
      // The reset runs before the sender check, so a sender that is not a ComboBox still leaves
      // the fields in their default state.
      TxbxLimitPrice.IsEnabled = false;
      TxblLimitPriceV.IsEnabled = false;
      CmbxLimitPriceType.IsEnabled = false;
      CmbxLimitTypePriceStrartCalculation.IsEnabled = true;
      TxblLimitTypePriceStrartCalculation.IsEnabled = true;
      TxblLimitFromEnterMoney.IsEnabled = false;
      TxbxLimitFromEnterMoney.IsEnabled = false;

      var cmb = sender as ComboBox;
      if (cmb == null) return;

      if (ConfigTermins.TypeCalculationTrader.Equals(cmb.SelectedItem.ToString()))
      {
        TxbxLimitPrice.IsEnabled = true;
        TxblLimitPrice.IsEnabled = true;
        CmbxLimitPriceType.IsEnabled = true;
        TxblLimitPriceV.IsEnabled = true;
      }

      if (ConfigTermins.TypeCalculationFromEnterMoney.Equals(cmb.SelectedItem.ToString()))
      {
        TxblLimitFromEnterMoney.IsEnabled = true;
        TxbxLimitFromEnterMoney.IsEnabled = true;
        TxblLimitFromEnterMoney.Text = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4222);
      }

      if (ConfigTermins.TypeCalculationFixSumm.Equals(cmb.SelectedItem.ToString()))
      {
        TxblLimitFromEnterMoney.IsEnabled = true;
        TxbxLimitFromEnterMoney.IsEnabled = true;
        TxblLimitFromEnterMoney.Text = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4260);
      }

      if (ConfigTermins.TypeCalculationFromFromScript.Equals(cmb.SelectedItem.ToString()))
      {
        CmbxLimitTypePriceStrartCalculation.IsEnabled = false;
        TxblLimitTypePriceStrartCalculation.IsEnabled = false;
      }
    }

    public void VisibilityFalseStopsFromScript()
    {
    }

    private void OnIsRealStopChanged(object sender, RoutedEventArgs e)
    {
      var cheeckBox = sender as CheckBox;
      if (cheeckBox == null) return;

      // When the temporary open/close model marks its close management orders as physical, a
      // message dialog is shown and the box is forced back to unchecked, with no other state
      // changed.
      if (stopOrdersModel.TmpOrderOpenCloseTypeModel != null &&
          stopOrdersModel.TmpOrderOpenCloseTypeModel.CloseManagmentOrders.IsPhysicalOrderTmp)
      {
        new DialogMessage(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4298), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(1076));
        ChbxIsRealStop.IsChecked = false;
        return;
      }

      stopOrdersModel.IsRealStopTmp = true;
      SetTpSperdIsMarketOrderLocked(cheeckBox.IsChecked == true);
      // Checked collapses and disables the add tab and its grid; unchecked shows and enables them.
      TbiAdd.Visibility = cheeckBox.IsChecked != true ? Visibility.Visible : Visibility.Collapsed;
      TbiAdd.IsEnabled = cheeckBox.IsChecked != true;
      GridAdd.IsEnabled = cheeckBox.IsChecked != true;

      if (CmbxTypeStopSend.SelectedItem == null) return;

      // With a send type selected, the add tab stays visible only when the box is unchecked and
      // the send type is not many-level, while handle-stop is enabled only when the box is checked
      // and the type is not many-level. Example: unchecked with many-level selected collapses the
      // tab and disables handle-stop.
      TbiAdd.Visibility = cheeckBox.IsChecked != true && CmbxTypeStopSend.SelectedItem.ToString() != CfgModulAutoStop.TypeStopSendManyLevel
        ? Visibility.Visible
        : Visibility.Collapsed;
      ChbxHandleStop.IsEnabled = cheeckBox.IsChecked == true && CmbxTypeStopSend.SelectedItem.ToString() != CfgModulAutoStop.TypeStopSendManyLevel;
      TxblHandleStop.IsEnabled = cheeckBox.IsChecked == true && CmbxTypeStopSend.SelectedItem.ToString() != CfgModulAutoStop.TypeStopSendManyLevel;
    }

    private void OnAddTabToggled(object sender, RoutedEventArgs e)
    {
      var check = sender as CheckBox;
      if (check == null) return;

      // Same steps as OnIsRealStopChanged without the physical-order check, and the real-stop flag
      // is set to false instead of true.
      stopOrdersModel.IsRealStopTmp = false;
      SetTpSperdIsMarketOrderLocked(check.IsChecked == true);
      TbiAdd.Visibility = check.IsChecked != true ? Visibility.Visible : Visibility.Collapsed;
      TbiAdd.IsEnabled = check.IsChecked != true;
      GridAdd.IsEnabled = check.IsChecked != true;

      if (CmbxTypeStopSend.SelectedItem == null) return;

      TbiAdd.Visibility = check.IsChecked != true && CmbxTypeStopSend.SelectedItem.ToString() != CfgModulAutoStop.TypeStopSendManyLevel
        ? Visibility.Visible
        : Visibility.Collapsed;
      ChbxHandleStop.IsEnabled = check.IsChecked == true && CmbxTypeStopSend.SelectedItem.ToString() != CfgModulAutoStop.TypeStopSendManyLevel;
      TxblHandleStop.IsEnabled = check.IsChecked == true && CmbxTypeStopSend.SelectedItem.ToString() != CfgModulAutoStop.TypeStopSendManyLevel;
    }

    private void OnTpActivationReset(object sender, RoutedEventArgs e)
    {
      // The selector update runs first, so the lines after it override its enabling: after this
      // handler all activation fields are off whatever type is selected.
      ApplyTpTypeCalculation(false);
      CmbxTpActivationPriceType.IsEnabled = false;
      TxbxTpActivationPrice.IsEnabled = false;
      TxblTpActivationPriceV.IsEnabled = false;
      TxblTpActivationPrice.IsEnabled = false;
      TxblTpActivationFromEnterMoney.IsEnabled = false;
      TxbxTpActivationFromEnterMoney.IsEnabled = false;
    }

    private void OnTpCalculationTypeChanged(object sender, RoutedEventArgs e)
    {
      // Enables every activation field after the first selector update, so the final update below
      // decides which ones stay on.
      ApplyTpTypeCalculation(true);
      CmbxTpActivationPriceType.IsEnabled = true;
      TxbxTpActivationPrice.IsEnabled = true;
      TxblTpActivationPriceV.IsEnabled = true;
      TxblTpActivationPrice.IsEnabled = true;
      TxblTpActivationFromEnterMoney.IsEnabled = true;
      TxbxTpActivationFromEnterMoney.IsEnabled = true;

      // This second call narrows the fields just enabled to the selected type's group; with
      // nothing selected, all of them remain enabled.
      if (CmbxTpTypeCalculation.SelectedItem != null)
        UpdateTpActivationControls(CmbxTpTypeCalculation.SelectedItem.ToString());
    }

    /// <summary>
    /// Re-applies the take-profit calculation type currently selected; with no selection the
    /// controls are left as they are.
    /// </summary>
    private void ApplyTpTypeCalculation(bool isChecked)
    {
      if (CmbxTpTypeCalculation.SelectedItem != null)
        UpdateTpActivationControls(CmbxTpTypeCalculation.SelectedItem.ToString());
    }

    private void OnSpredUnchecked(object sender, RoutedEventArgs e)
    {
      SetSpredControlsEnabled(false);
    }

    private void OnSpredChecked(object sender, RoutedEventArgs e)
    {
      SetSpredControlsEnabled(true);
    }

    /// <summary>
    /// Switches the stop-loss spread type, value and both labels together so they never disagree.
    /// </summary>
    private void SetSpredControlsEnabled(bool isEnabled)
    {
      CmbxSlTypeSpred.IsEnabled = isEnabled;
      TxbxSlSpred.IsEnabled = isEnabled;
      TxblSlSpredV.IsEnabled = isEnabled;
      TxblSlSpred.IsEnabled = isEnabled;
    }

    private void OnCloseTimeAfterOpenChecked(object sender, RoutedEventArgs e)
    {
      SetControlCloseTimePozAfterOpen(true);
    }

    private void OnCloseTimeAfterOpenUnchecked(object sender, RoutedEventArgs e)
    {
      SetControlCloseTimePozAfterOpen(false);
    }

    /// <summary>
    /// Public, so code outside the check box handlers can set the close-after-open time box and its
    /// two labels to the same state.
    /// </summary>
    public void SetControlCloseTimePozAfterOpen(bool isEnabled)
    {
      TxbxCloseTimePozAfterOpen.IsEnabled = isEnabled;
      TxblCloseTimePozAfterOpen1.IsEnabled = isEnabled;
      TxblCloseTimePozAfterOpen2.IsEnabled = isEnabled;
    }
  }
}
