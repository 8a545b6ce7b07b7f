/*
 * Fills the stop-order settings panel from a robot model, a stop-order settings model and a
 * close-type model. The three models are kept in fields so other members of the partial class can
 * use them. Each combo box is given its list, set to its first item, and then set to the saved
 * value when one exists. The robot's optimization parameters then set the send type, the level
 * count and the other parameters, after which ten level controls are loaded from levelModels.
 * Finally, whether the "add" tab shows and whether manual stop moving is enabled depend on the
 * real-stop flag and the send type.
 */
using System.Collections.Generic;
using System.Windows;
using ModulStops.Models;
using DralaTec.Model;

namespace ModulStops.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcModulStopsStopOrders.xaml
    /// </summary>
    public partial class UcModulStopsStopOrders
    {
        #region Методы

        public void LoadInitialSettings(BaseRobotModel brm, StopOrdersForRobotModel stopOrderSetting, OrderOpenCloseTypeModel postonedCloseOrders)
        {
            // The arguments are stored before any control is filled, because the parameter loops
            // below read robotModel instead of brm.
            robotModel = brm;
            stopOrdersModel = stopOrderSetting;
            orderOpenCloseTypeModel = postonedCloseOrders;

            // ChbxHandleStop is set here, but its enabled state is set only at the end of this
            // method, from the real-stop flag and the send type.
            ChbxHandleStop.IsChecked = GetHandeMoveStop(stopOrderSetting);

            // Тип стоп-ордера
            CmbxTypeStop.ItemsSource = Adapter.Config.ConfigTermins.TypeStopOrdersList;
            CmbxTypeStop.SelectedIndex = 0;
            // This pattern repeats for every combo box: index 0 is the fallback, and a null or
            // empty saved string keeps it. The getter is called once for the test and again for
            // the assignment.
            if (!string.IsNullOrEmpty(GetStopLimitType(stopOrderSetting)))
                CmbxTypeStop.SelectedItem = GetStopLimitType(stopOrderSetting);

            ChbxIsRealStop.IsChecked = GetIsRealStop(stopOrderSetting);

            // The priority list comes from the adapter config, the same source as the stop type
            // list above.
            CmbxPriority.ItemsSource = Adapter.Config.ConfigTermins.PriorityPerfomedStopOrProfitOnTestList;
            CmbxPriority.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetPriority(stopOrderSetting)))
                CmbxPriority.SelectedItem = GetPriority(stopOrderSetting);

            // The send type starts at its first item and can be replaced by a matching robot
            // parameter in the loop below.
            CmbxTypeStopSend.ItemsSource = ModulStops.Config.CfgModulAutoStop.ListTypeStopSend;
            CmbxTypeStopSend.SelectedIndex = 0;
            foreach (var param in robotModel.ParamOptimizationsRobot)
            {
                // The parameter name is compared with a string from StringResources. If several
                // parameters match, the last match decides the value.
                if (GetParamName(param) == StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3546))
                {
                    // The saved string is applied through Text rather than SelectedItem, so it
                    // sets the combo by the item's text.
                    CmbxTypeStopSend.Text = GetParamValueString(param);
                }
            }

            // Обработка уровней открытий
            var listR = new List<int>()
                            {
                                1,
                                2,
                                3,
                                4,
                                5,                                        
                                6,
                                7,
                                8,
                                9,
                                10
                            };

            // The items are the level counts 1 to 10, so index 0 means one level.
            CmbxCountLevel.ItemsSource = listR;
            CmbxCountLevel.SelectedIndex = 0;

            CmbxCalcVolPozOnLevel.ItemsSource = ModulStops.Config.CfgModulAutoStop.TypeCalcVolPozOnLevelList;
            CmbxCalcVolPozOnLevel.SelectedIndex = 0;

            // With an empty list, ten new LevelModel entries are appended, which gives one entry
            // per UcLevel control.
            if (levelModels.Count < 10)
            {
                for (int i = 0; i < 10; i++)
                {
                    levelModels.Add(new LevelModel());
                }
            }

            // This loop runs after levelModels has been padded and before the levels are loaded.
            // Every parameter that isn't the level count goes to ApplyParameters.
            foreach (var param in robotModel.ParamOptimizationsRobot)
            {
                if (GetParamName(param) == ModulStops.Config.CfgModulAutoStop.CountLevel)
                {
                    // The list holds boxed ints, so the saved int matches an item by value.
                    // The level count is routed here instead of to ApplyParameters.
                    CmbxCountLevel.SelectedItem = GetParamValueInt(param);
                }
                else
                {
                    ApplyParameters(param);
                }
            }

            // Loads each level model into its matching control: index 0 goes to UcLevel1 and index
            // 9 to UcLevel10. Any index past 9 matches no case and is skipped.
            for (int i = 0; i < levelModels.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        LoadLevelSetting(UcLevel1, levelModels[i]);
                        break;
                    case 1:
                        LoadLevelSetting(UcLevel2, levelModels[i]);
                        break;
                    case 2:
                        LoadLevelSetting(UcLevel3, levelModels[i]);
                        break;
                    case 3:
                        LoadLevelSetting(UcLevel4, levelModels[i]);
                        break;
                    case 4:
                        LoadLevelSetting(UcLevel5, levelModels[i]);
                        break;
                    case 5:
                        LoadLevelSetting(UcLevel6, levelModels[i]);
                        break;
                    case 6:
                        LoadLevelSetting(UcLevel7, levelModels[i]);
                        break;
                    case 7:
                        LoadLevelSetting(UcLevel8, levelModels[i]);
                        break;
                    case 8:
                        LoadLevelSetting(UcLevel9, levelModels[i]);
                        break;
                    case 9:
                        LoadLevelSetting(UcLevel10, levelModels[i]);
                        break;
                }
            }

            // Стоп-лосс
            CmbxSlTypePrice.SelectedIndex = 0;
            // Here only the selection is set. The ItemsSource of CmbxSlTypePrice is not assigned
            // in this method.
            if (!string.IsNullOrEmpty(GetSlPriceStartCalcType(stopOrderSetting)))
                CmbxSlTypePrice.SelectedItem = GetSlPriceStartCalcType(stopOrderSetting);

            // ListCalc is shared by the stop-loss, take-profit and limit calculation-type combos.
            CmbxSlTypeCalculation.ItemsSource = ListCalc;
            CmbxSlTypeCalculation.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetSlCalcType(stopOrderSetting)))
                CmbxSlTypeCalculation.SelectedItem = GetSlCalcType(stopOrderSetting);

            // The stop-loss spread, offset, breakeven, activation, step and min/max offset types
            // all use the same StopsTypePriceList.
            CmbxSlTypeSpred.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxSlTypeSpred.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetSlSpreadType(stopOrderSetting)))
                CmbxSlTypeSpred.SelectedItem = GetSlSpreadType(stopOrderSetting);

            CmbxSlOtstupType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxSlOtstupType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetSlOffsetType(stopOrderSetting)))
                CmbxSlOtstupType.SelectedItem = GetSlOffsetType(stopOrderSetting);

            CmbxSlBreakevenType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxSlBreakevenType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetSlBreakevenType(stopOrderSetting)))
                CmbxSlBreakevenType.SelectedItem = GetSlBreakevenType(stopOrderSetting);

            // Numeric settings are shown with ToString(), so their text follows the current
            // culture's number format.
            TxbxSlOtstup.Text = GetSlOffset(stopOrderSetting).ToString();
            TxbxSlOtstupFromEnterMoney.Text = GetSlOffsetFromEntryMoney(stopOrderSetting).ToString();
            TxbxSlSpred.Text = GetSlSpread(stopOrderSetting).ToString();
            TxbxSlBreakeven.Text = GetSlBreakeven(stopOrderSetting).ToString();
            TxbxSlBreakevenOtstup.Text = GetSlBreakevenOffset(stopOrderSetting).ToString();

            // The market-order and trailing-stop checkboxes take their values straight from the
            // model getters.
            ChbxSlSpredMarket.IsChecked = GetSlSpreadIsMarketOrder(stopOrderSetting);
            ChbxSlIsUseTrellingStop.IsChecked = GetSlIsUseTrailingStop(stopOrderSetting);

            CmbxSlpActivationType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxSlpActivationType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetSlActivationType(stopOrderSetting)))
                CmbxSlpActivationType.SelectedItem = GetSlActivationType(stopOrderSetting);

            // The activation value is written after its unit combo, which mirrors the order of the
            // other stop-loss fields.
            TxbxSlActivation.Text = GetSlActivation(stopOrderSetting).ToString();

            CmbxSlStepType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxSlStepType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetSlStepType(stopOrderSetting)))
                CmbxSlStepType.SelectedItem = GetSlStepType(stopOrderSetting);

            TxbxSlStep.Text = GetSlStep(stopOrderSetting).ToString();

            CmbxSlOtstupMinMaxType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxSlOtstupMinMaxType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetSlOffsetMinMaxType(stopOrderSetting)))
                CmbxSlOtstupMinMaxType.SelectedItem = GetSlOffsetMinMaxType(stopOrderSetting);

            TxbxSlOtstupMinMax.Text = GetSlOffsetMinMax(stopOrderSetting).ToString();

            // Тейк-профит
            CmbxTpTypePrice.SelectedIndex = 0;
            // The take-profit section follows the same pattern as stop-loss: a fallback index of
            // 0, then the saved value if it is not empty.
            if (!string.IsNullOrEmpty(GetTpPriceStartCalcType(stopOrderSetting)))
                CmbxTpTypePrice.SelectedItem = GetTpPriceStartCalcType(stopOrderSetting);

            CmbxTpTypeCalculation.ItemsSource = ListCalc;
            CmbxTpTypeCalculation.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetTpCalcType(stopOrderSetting)))
                CmbxTpTypeCalculation.SelectedItem = GetTpCalcType(stopOrderSetting);

            CmbxTpSpredType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxTpSpredType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetTpSpreadType(stopOrderSetting)))
                CmbxTpSpredType.SelectedItem = GetTpSpreadType(stopOrderSetting);

            CmbxTpActivationPriceType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxTpActivationPriceType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetTpActivationPriceType(stopOrderSetting)))
                CmbxTpActivationPriceType.SelectedItem = GetTpActivationPriceType(stopOrderSetting);

            CmbxTpOtstupFromMinMaxType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxTpOtstupFromMinMaxType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetTpOffsetFromMinMaxType(stopOrderSetting)))
                CmbxTpOtstupFromMinMaxType.SelectedItem = GetTpOffsetFromMinMaxType(stopOrderSetting);

            // The immediate-activation flag is set before the activation price text box.
            ChbxTpIsActivationTpAtOnce.IsChecked = GetTpIsActivationAtOnce(stopOrderSetting);

            TxbxTpActivationPrice.Text = GetTpActivationPrice(stopOrderSetting).ToString();
            TxbxTpActivationFromEnterMoney.Text = GetTpActivationFromEntryMoney(stopOrderSetting).ToString();
            TxbxTpOtstupFromMinMaxType.Text = GetTpOffsetFromMinMax(stopOrderSetting).ToString();
            // The spread text comes from GetTpSpread2, not GetTpSpread.
            TxbxTpSpred.Text = GetTpSpread2(stopOrderSetting).ToString();
            ChbxTpSperdIsMarketOrder.IsChecked = GetTpSpreadIsMarketOrder(stopOrderSetting);

            // Лимитная заявка
            CmbxLimitTypePriceStrartCalculation.SelectedIndex = 0;
            // Like CmbxSlTypePrice and CmbxTpTypePrice, this combo gets only a selection here and
            // no ItemsSource.
            if (!string.IsNullOrEmpty(GetLimitPriceStartCalcType(stopOrderSetting)))
                CmbxLimitTypePriceStrartCalculation.SelectedItem = GetLimitPriceStartCalcType(stopOrderSetting);

            CmbxLimitTypeCalculation.ItemsSource = ListCalc;
            CmbxLimitTypeCalculation.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetLimitCalcType(stopOrderSetting)))
                CmbxLimitTypeCalculation.SelectedItem = GetLimitCalcType(stopOrderSetting);

            CmbxLimitPriceType.ItemsSource = Adapter.Config.ConfigTermins.StopsTypePriceList;
            CmbxLimitPriceType.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(GetLimitPriceType(stopOrderSetting)))
                CmbxLimitPriceType.SelectedItem = GetLimitPriceType(stopOrderSetting);

            // The limit price and the amount from entry money are shown as text in the current
            // culture.
            TxbxLimitPrice.Text = GetLimitPrice(stopOrderSetting).ToString();
            TxbxLimitFromEnterMoney.Text = GetLimitFromEntryMoney(stopOrderSetting).ToString();

            // Общие параметры
            ChbxCloseTimePozAfterOpen.IsChecked = GetIsCloseTimeAfterOpen(stopOrderSetting);
            // SetControlCloseTimePozAfterOpen gets the same flag as the checkbox, so the dependent
            // controls match it after loading.
            SetControlCloseTimePozAfterOpen(GetIsCloseTimeAfterOpen(stopOrderSetting));
            TxbxCloseTimePozAfterOpen.Text = GetCloseTimeAfterOpen(stopOrderSetting).ToString();

            // If the send-type combo has no selection, the method stops here, and the tab and
            // handle-stop controls keep whatever state they already had.
            if (CmbxTypeStopSend.SelectedItem == null)
                return;

            // IsChecked is a nullable bool. A null value, the indeterminate state, converts to
            // false.
            bool isRealStop = System.Convert.ToBoolean(ChbxIsRealStop.IsChecked);
            // Compares the selected send type with the many-level constant by its string form.
            bool isNotManyLevel = CmbxTypeStopSend.SelectedItem.ToString() != ModulStops.Config.CfgModulAutoStop.TypeStopSendManyLevel;

            // Example: with the real stop off and a single-level send type, TbiAdd is visible and
            // manual stop moving is disabled. With the real stop on, the tab is hidden and manual
            // moving is enabled. With the many-level send type, both the tab and manual moving are
            // off.
            TbiAdd.Visibility = !isRealStop && isNotManyLevel ? Visibility.Visible : Visibility.Collapsed;
            ChbxHandleStop.IsEnabled = isRealStop && isNotManyLevel;
            TxblHandleStop.IsEnabled = isRealStop && isNotManyLevel;
        }
        #endregion
    }
}
