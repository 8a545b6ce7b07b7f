/*
 * Copies the stop-order panel's control values into a StopOrdersForRobotModel and into the robot's
 * optimization parameters, and switches the panel layout when the send type changes.
 * SaveInitialSettings reads the stop-loss, limit, take-profit and general fields. It then has each
 * level control save into its entry of levelModels, and only afterwards walks
 * robotModel.ParamOptimizationsRobot, so FillOptimizationLists sees the level models after those
 * calls. The fields levelModels and robotModel are shared with the rest of the partial class.
 */
using System;
using System.Windows.Controls;
using DralaTec.Model;

namespace ModulStops.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcModulStopsStopOrders.xaml
    /// </summary>
    public partial class UcModulStopsStopOrders
    {
        /// <summary>
        /// Every ComboBox read here needs a selected item, and every numeric TextBox must parse
        /// with Convert in the current culture; otherwise the method throws partway, leaving
        /// earlier fields already written to stopOrderSetting.
        /// </summary>
        public void SaveInitialSettings(StopOrdersForRobotModel stopOrderSetting, BaseRobotModel brm)
        {
            // SL 
            stopOrderSetting.SlTypeCalculation = CmbxSlTypeCalculation.SelectedItem.ToString();
            stopOrderSetting.SlTypePriceStrartCalculation = CmbxSlTypePrice.SelectedItem.ToString();

            stopOrderSetting.SlOtstup = Convert.ToDouble(TxbxSlOtstup.Text);
            stopOrderSetting.SlOtstupType = CmbxSlOtstupType.SelectedItem.ToString();
            stopOrderSetting.SlOtstupFromEnterMoney = Convert.ToDouble(TxbxSlOtstupFromEnterMoney.Text);
            stopOrderSetting.SlOtstupMinMax = Convert.ToDouble(TxbxSlOtstupMinMax.Text);
            stopOrderSetting.SlOtstupMinMaxType = CmbxSlOtstupMinMaxType.SelectedItem.ToString();

            stopOrderSetting.SlSpredType = CmbxSlTypeSpred.SelectedItem.ToString();
            stopOrderSetting.SlSpred = Convert.ToDouble(TxbxSlSpred.Text);
            // IsChecked is a nullable bool; a null (indeterminate) state is stored as false, the
            // same as unchecked.
            stopOrderSetting.SlSperdIsMarketOrder = ChbxSlSpredMarket.IsChecked != null && (bool) ChbxSlSpredMarket.IsChecked;

            stopOrderSetting.SlBreakevenType = CmbxSlBreakevenType.SelectedItem.ToString();
            stopOrderSetting.SlBreakeven = Convert.ToDouble(TxbxSlBreakeven.Text);
            stopOrderSetting.SlBreakevenOtstup = Convert.ToDouble(TxbxSlBreakevenOtstup.Text);

            stopOrderSetting.SlIsUseTrallingStop = ChbxSlIsUseTrellingStop.IsChecked != null && (bool) ChbxSlIsUseTrellingStop.IsChecked;
            stopOrderSetting.SlActivation = Convert.ToDouble(TxbxSlActivation.Text);
            stopOrderSetting.SlActivationType = CmbxSlpActivationType.SelectedItem.ToString();
            stopOrderSetting.SlStepType=CmbxSlStepType.SelectedItem.ToString();      
            stopOrderSetting.SlStep = Convert.ToDouble(TxbxSlStep.Text);


            // limit
            stopOrderSetting.LimitTypeCalculation = CmbxLimitTypeCalculation.SelectedItem.ToString();
            stopOrderSetting.LimitTypePriceStrartCalculation = CmbxLimitTypePriceStrartCalculation.SelectedItem.ToString();

            stopOrderSetting.LimitPriceType = CmbxLimitPriceType.SelectedItem.ToString();
            stopOrderSetting.LimitPrice = Convert.ToDouble(TxbxLimitPrice.Text);
            stopOrderSetting.LimitFromEnterMoney = Convert.ToDouble(TxbxLimitFromEnterMoney.Text);


            // ТР 
            stopOrderSetting.TpTypeCalculation = CmbxTpTypeCalculation.SelectedItem.ToString();
            stopOrderSetting.TpTypePriceStrartCalculation = CmbxTpTypePrice.SelectedItem.ToString();

            stopOrderSetting.TpIsActivationTpAtOnce = ChbxTpIsActivationTpAtOnce.IsChecked != null && (bool)ChbxTpIsActivationTpAtOnce.IsChecked;
            stopOrderSetting.TpActivationPriceType = CmbxTpActivationPriceType.SelectedItem.ToString();
            stopOrderSetting.TpActivationPrice = Convert.ToDouble(TxbxTpActivationPrice.Text);
            stopOrderSetting.TpActivationFromEnterMoney = Convert.ToDouble(TxbxTpActivationFromEnterMoney.Text);
            stopOrderSetting.TpOtstupFromMinMaxType = CmbxTpOtstupFromMinMaxType.SelectedItem.ToString();
            stopOrderSetting.TpOtstupFromMinMax = Convert.ToDouble(TxbxTpOtstupFromMinMaxType.Text);


            stopOrderSetting.TpSpredType = CmbxTpSpredType.SelectedItem.ToString();
            stopOrderSetting.TpSpred = Convert.ToDouble(TxbxTpSpred.Text);

            stopOrderSetting.TpSperdIsMarketOrder = ChbxTpSperdIsMarketOrder.IsChecked != null && (bool)ChbxTpSperdIsMarketOrder.IsChecked;

            stopOrderSetting.IsCloseTimePozAfterOpen = ChbxCloseTimePozAfterOpen.IsChecked != null && (bool)ChbxCloseTimePozAfterOpen.IsChecked;
            // Stored as a whole number, so text such as "10.5" does not convert and throws.
            stopOrderSetting.CloseTimePozAfterOpen = Convert.ToInt32(TxbxCloseTimePozAfterOpen.Text);

            // МНОГО УРОВНЕЙ СТОП ЛОССА

            for (var i = 0; i < levelModels.Count; i++)
            {
                // Index i maps to control UcLevel(i+1); with three level models only UcLevel1 to
                // UcLevel3 are called, and any index past 9 matches no case and is skipped.
                switch (i)
                {
                    case 0:
                        UcLevel1.SaveSetting(levelModels[i]);
                        break;
                    case 1:
                        UcLevel2.SaveSetting(levelModels[i]);
                        break;
                    case 2:
                        UcLevel3.SaveSetting(levelModels[i]);
                        break;
                    case 3:
                        UcLevel4.SaveSetting(levelModels[i]);
                        break;
                    case 4:
                        UcLevel5.SaveSetting(levelModels[i]);
                        break;
                    case 5:
                        UcLevel6.SaveSetting(levelModels[i]);
                        break;
                    case 6:
                        UcLevel7.SaveSetting(levelModels[i]);
                        break;
                    case 7:
                        UcLevel8.SaveSetting(levelModels[i]);
                        break;
                    case 8:
                        UcLevel9.SaveSetting(levelModels[i]);
                        break;
                    case 9:
                        UcLevel10.SaveSetting(levelModels[i]);
                        break;
                }
            }

            // настройки 
            stopOrderSetting.TypeStopLimit = CmbxTypeStop.SelectedItem.ToString();
            // Same nullable-to-false rule as the other check boxes.
            stopOrderSetting.IsRealStop = ChbxIsRealStop.IsChecked != null && (bool) ChbxIsRealStop.IsChecked;
            stopOrderSetting.Priority = CmbxPriority.SelectedItem.ToString();
            stopOrderSetting.IsHandeMoveStop = ChbxHandleStop.IsChecked != null && (bool) ChbxHandleStop.IsChecked;

            // Runs after the per-level loop so the lists filled by FillOptimizationLists take the
            // level values just saved. The level-count parameter gets its single integer from the
            // combo box and is not passed to FillOptimizationLists.
            foreach (var param in robotModel.ParamOptimizationsRobot)
            {
                if (param.NameParam == ModulStops.Config.CfgModulAutoStop.CountLevel)
                {
                    // Convert.ToInt32 works on the selected item object itself, so it must be a
                    // number or numeric string.
                    param.ValueInt = Convert.ToInt32(CmbxCountLevel.SelectedItem);
                }
                else
                    FillOptimizationLists(param);
            }

            // A separate pass over the same collection, matching by a localized name, so it
            // depends on Language.Str returning the same text used when the parameter was created.
            foreach (var param in robotModel.ParamOptimizationsRobot)
            {
                if (param.NameParam == Language.Str(3546))
                    param.ValueString = CmbxTypeStopSend.Text;
            }
        }


        /// <summary>
        /// Copies one field of every level model into the slot of the same index in the parameter's
        /// ListDouble, ListString or ListBool, chosen by matching the parameter name. The target
        /// list must already hold at least levelModels.Count entries, because it is written by
        /// index and never grown.
        /// </summary>
        private void FillOptimizationLists(ParamOptimization param)
        {
            for (var i = 0; i < levelModels.Count; i++)
            {
                // All names are compared on every pass. Since a parameter has one name, at most
                // one list is written for it; a parameter matching none is left unchanged.
                if (param.NameParam == Language.Str(3634))
                    param.ListDouble[i] = levelModels[i].PositionSize;

                if (param.NameParam == Language.Str(3686))
                    param.ListDouble[i] = levelModels[i].ProfitOtstup;

                // Type fields go to ListString and numeric fields to ListDouble, so each
                // parameter's list kind must match the field it is named after.
                if (param.NameParam == Language.Str(3728))
                    param.ListString[i] = levelModels[i].ProfitOtstupType;

                if (param.NameParam == Language.Str(3776))
                    param.ListDouble[i] = levelModels[i].SlOtstup;

                if (param.NameParam == Language.Str(3810))
                    param.ListString[i] = levelModels[i].SlOtstupType;

                if (param.NameParam == Language.Str(3850))
                    param.ListDouble[i] = levelModels[i].SlSpread;

                if (param.NameParam == Language.Str(3882))
                    param.ListString[i] = levelModels[i].SlSpreadType;

                if (param.NameParam == Language.Str(3920))
                    param.ListDouble[i] = levelModels[i].TpPriceActivation;

                if (param.NameParam == Language.Str(3968))
                    param.ListString[i] = levelModels[i].TpPriceActivationType;

                // The only boolean field, written to ListBool.
                if (param.NameParam == Language.Str(4022))
                    param.ListBool[i] = levelModels[i].TpIsActivation;

                if (param.NameParam == Language.Str(4078))
                    param.ListDouble[i] = levelModels[i].TpOtstup;

                if (param.NameParam == Language.Str(4112))
                    param.ListString[i] = levelModels[i].TpOtstupType;

                if (param.NameParam == Language.Str(4152))
                    param.ListDouble[i] = levelModels[i].TpSpread;

                if (param.NameParam == Language.Str(4184))
                    param.ListString[i] = levelModels[i].TpSpreadType;
            }
        }


        /// <summary>
        /// Handles send-type changes. The layout is rebuilt only for modes other than the
        /// many-level one.
        /// </summary>
        private void CmbxTypeStopSendSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // In many-level mode the current layout is kept and ApplyOrderTypeLayout is not
            // called.
            if (CmbxTypeStopSend.SelectedItem?.ToString() == ModulStops.Config.CfgModulAutoStop.TypeStopSendManyLevel)
                return;

            // The sender is expected to be a ComboBox; any other sender, or no selection, exits
            // without changing the layout.
            var sd = sender as ComboBox;
            if (sd?.SelectedItem == null)
                return;

            // Passes the selected item's text, so the layout is chosen by the displayed string
            // value.
            ApplyOrderTypeLayout(sd.SelectedItem.ToString());
        }
    }
}
