/*
 * Shows, hides, enables and selects the controls of a WPF settings panel for stop-loss, breakeven,
 * trailing, limit and take-profit orders, driven by two settings models and the panel's own combo
 * boxes. LoadInitialSettings stores the working model and the deferred-close model and lays the
 * panel out from their enum values. SetVisibleControlForTest recomputes the layout from combo
 * indexes and the test model, and every SelectionChanged handler here calls it. The constructor
 * gives the test model a fresh instance until SetRefForTest replaces it, while the working model
 * is assigned only in LoadInitialSettings, so that call comes before the stop-type handler, the
 * parameterless SetMinStep or SetTlSpredControl read it. SaveInitialSettings writes the
 * close-after-open choice back, and OnChangeParamStop reports stop type, trailing and
 * close-by-time flags after the controls that change them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using StyleAndControls.Controls;
using DralaTec.Model;
using System.Linq;
using DralaTec.Model.Ka;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Логика взаимодействия для UcStopsView.xaml
    /// </summary>
    public partial class UcStopsView
    {
        /// <summary>
        /// Signature of OnChangeParamStop: the stop-type text, whether trailing is on, and whether
        /// the position is closed by time. Raise_ChangeParamStop fills all three from the current
        /// controls.
        /// </summary>
        public delegate void ChangeParamStop(string typeStop, bool isUseTrallingStop, bool isHoldClosePos);

        /// <summary>
        /// Изменились тип стопа, трейлинг или закрытие позиции по времени
        /// </summary>
        public event ChangeParamStop OnChangeParamStop;

        /// <summary>
        /// Called by the stop-type selection handler, the trailing checkbox click and the
        /// close-time checkbox click, each after it has updated its own controls.
        /// </summary>
        private void Raise_ChangeParamStop()
        {
            // Reads the controls at the moment of the call, not the models. typeStop is null when
            // CmbxTypeStop has no selection, and an indeterminate (null) checkbox counts as false
            // because only IsChecked == true passes. With no subscriber the null-conditional
            // Invoke does nothing.
            OnChangeParamStop?.Invoke(CmbxTypeStop.SelectedItem?.ToString(), ChbxSlIsUseTrellingStop.IsChecked == true, ChbxCloseTimePozAfterOpen.IsChecked == true);
        }

        /// <summary>
        /// Отложенные заявки на закрытие позиций
        /// </summary>
        private OrderOpenCloseTypeModel _postonedCloseOrders;
        /// <summary>
        /// Режим расчета
        /// </summary>
        private List<string> bx = new List<string> { "Profit", "Close", "HighLow", "HighLowCandle" };

        /// <summary>
        /// Working model, assigned only by LoadInitialSettings, which lays the panel out from it.
        /// The stop-type handler, SetTlSpredControl and the parameterless SetMinStep also read it,
        /// and LoadInitialSettings overwrites its breakeven fields when IsVirtualStop is set.
        /// </summary>
        private StopOrdersForRobotModel _stopOrderSetting;
        /// <summary>
        /// Model behind SetVisibleControlForTest, SetTypeCalc and SetTypeCalcModuls. The
        /// constructor fills it with a fresh instance so those reads have an object before
        /// SetRefForTest supplies another one. EnableMarketTpIsReal writes TpIsUseTrallMarketSpred
        /// into it.
        /// </summary>
        private StopOrdersForRobotModel _stopOrderSettingTest;

        /// <summary>
        /// Используется для теста. Сначала нужно скрипт, если он расчетный или по сделкам, то стоп будет виртуальным.
        /// </summary>
        public bool IsVirtualStop { get; set; }

        /// <summary>
        /// Pass-through to CmbxTypeStop's index. Index 1 takes the separate branch in the stop-type
        /// handler, SetTpActivetionControl and SetTlSpredControl, and index 0 the special case in
        /// EnableMarketTpIsReal.
        /// </summary>
        public int CmbxTypeStopSelectedIndex
        {
            get { return CmbxTypeStop.SelectedIndex; }
            set { CmbxTypeStop.SelectedIndex = value; }
        }

        /// <summary>
        /// Item-level counterpart of CmbxTypeStopSelectedIndex. Raise_ChangeParamStop sends this
        /// item's ToString as the stop type.
        /// </summary>
        public object CmbxTypeStopSelectedItem
        {
            get { return CmbxTypeStop.SelectedItem; }
            set { CmbxTypeStop.SelectedItem = value; }
        }

        /// <summary>
        /// Write-only: it replaces the combo's item source. VisibilityFalseStopsFromScript clears
        /// ItemsSource before it adds to Items directly, so the two ways of filling the combo are
        /// not used at once.
        /// </summary>
        public System.Collections.IEnumerable CmbxTypeStopItemSource
        {
            set { CmbxTypeStop.ItemsSource = value; }
        }

        public UcStopsView()
        {
            InitializeComponent();
            // Gives _stopOrderSettingTest a default instance as soon as the controls exist, so
            // SetVisibleControlForTest and SetTypeCalc have a model to read before a caller passes
            // its own through SetRefForTest.
            SetRefForTest(new StopOrdersForRobotModel());
        }

        /// <summary>
        /// Shows the instrument's minimum price step in TxbxMinStep, taking the step from the
        /// argument. Here the fractional branch is chosen by minSetp &lt; 1, unlike the
        /// parameterless overload, which decides by splitting on ','.
        /// </summary>
        public void SetMinStep(double minSetp)
        {
            Action a = () =>
            {
                if (minSetp < 1)
                {
                    // Expects a ',' in the Formatter text, because arr[1] is read. The number of
                    // zeros printed is the span from the first to the last '1' in the fractional
                    // part, inclusive: a part "1001" gives 3 - 0 + 1 = 4 zeros. With no '1' both
                    // indexes are -1, which gives one zero.
                    var s = minSetp.ToString().Formatter();
                    var arr = s.Split(',');

                    TxbxMinStep.Text = "Минимальный шаг: " + arr[0] + "," +
                                       new string('0', arr[1].LastIndexOf('1') - arr[1].IndexOf('1') + 1);
                    // The tooltip repeats the full label, so a long value is still readable when
                    // the text box clips it.
                    TxbxMinStep.ToolTip = TxbxMinStep.Text;
                }
                else
                {
                    // A step of 1 or more prints with no decimals through "F0": 10 gives
                    // "Минимальный шаг: 10".
                    TxbxMinStep.Text = "Минимальный шаг: " + minSetp.ToString("F0");
                    TxbxMinStep.ToolTip = TxbxMinStep.Text;
                }
            };

            // The label is built inside an action and handed to RunInUiThread rather than set
            // directly.
            this.RunInUiThread(a);
        }

        /// <summary>
        /// Same label, built from _stopOrderSetting.SlSpecialParams._minStep, so
        /// LoadInitialSettings must have run first. The branch depends on whether the formatted
        /// text splits into exactly two parts on ',', not on the value being below 1, so a step
        /// with a fraction above 1 also takes the zero-counting branch.
        /// </summary>
        public void SetMinStep()
        {
            Action a = () =>
            {
                // Formats and splits _minStep once for this test and again for the text below;
                // both produce the same parts.
                if (_stopOrderSetting.SlSpecialParams._minStep.ToString().Formatter().Split(',').Count() == 2)
                {
                    var s = _stopOrderSetting.SlSpecialParams._minStep.ToString().Formatter();
                    var arr = s.Split(',');

                    TxbxMinStep.Text = "Минимальный шаг: " + arr[0] + "," +
                                       new string('0', arr[1].LastIndexOf('1') - arr[1].IndexOf('1') + 1);
                    TxbxMinStep.ToolTip = TxbxMinStep.Text;
                }
                else
                {
                    // Text with no ',' or with more than one falls through to the whole-number
                    // form with "F0".
                    TxbxMinStep.Text = "Минимальный шаг: " +
                                       _stopOrderSetting.SlSpecialParams._minStep.ToString("F0");
                    TxbxMinStep.ToolTip = TxbxMinStep.Text;
                }
            };

            this.RunInUiThread(a);
        }

        /// <summary>
        /// Recomputes the visibility of the SL, breakeven, trailing, limit and TP rows from the
        /// current combo indexes and item texts, _stopOrderSettingTest, and whether a
        /// deferred-close model is held. Every group is set again on each call, so it can be rerun
        /// after any single change. Some branches call SelectedItem.ToString() on the SL spread and
        /// offset-type combos, so those combos need a selection when those branches run.
        /// </summary>
        public void SetVisibleControlForTest()
        {
            // SL
            // провязка с типом исполнения
            if (CmbxSlTypePrice.SelectedIndex == 0) // Market
            {
                // Market execution: the offset and from-entry-money rows hide, but the offset type
                // combo stays visible.
                TxblSlOtstup.Visibility = Visibility.Hidden;
                TxbxSlOtstup.Visibility = Visibility.Hidden;
                TxblSlOtstupV.Visibility = Visibility.Hidden;
                CmbxSlOtstupType.Visibility = Visibility.Visible;
                TxblSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;
                TxbxSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;

                // провязка с типом выставления Спреда
                if (CmbxSlTypeSpred.SelectedIndex == 0) // Market
                {
                    // The spread rows follow the SL spread index. Index 0 hides all of them, the
                    // "Spred Outstup Limit Price" item shows all of them, and any other item shows
                    // them with the unit label hidden only at index 1.
                    TxblSlSpred.Visibility = Visibility.Hidden;
                    TxbxSlSpred.Visibility = Visibility.Hidden;
                    TxblSlSpredV.Visibility = Visibility.Hidden;
                    TxblSlSpredMarket.Visibility = Visibility.Hidden;
                    ChbxSlSpredMarket.Visibility = Visibility.Hidden;
                }
                else if (CmbxSlTypeSpred.SelectedItem.ToString() != "Spred Outstup Limit Price")
                {
                    TxblSlSpred.Visibility = Visibility.Visible;
                    TxbxSlSpred.Visibility = Visibility.Visible;

                    TxblSlSpredV.Visibility = CmbxSlTypeSpred.SelectedIndex == 1
                                                  ? Visibility.Hidden
                                                  : Visibility.Visible;
                    TxblSlSpredMarket.Visibility = Visibility.Visible;
                    ChbxSlSpredMarket.Visibility = Visibility.Visible;
                }
                else
                {
                    TxblSlSpred.Visibility = Visibility.Visible;
                    TxbxSlSpred.Visibility = Visibility.Visible;
                    TxblSlSpredV.Visibility = Visibility.Visible;
                    TxblSlSpredMarket.Visibility = Visibility.Visible;
                    ChbxSlSpredMarket.Visibility = Visibility.Visible;
                }
            }
            else // 1 + Limit
            {
                // Limit execution starts from the plain offset row. It switches to the
                // from-entry-money row only when the offset type text is "From enter money
                // prosent".
                TxblSlOtstup.Visibility = Visibility.Visible;
                TxbxSlOtstup.Visibility = Visibility.Visible;
                TxblSlOtstupV.Visibility = Visibility.Visible;
                CmbxSlOtstupType.Visibility = Visibility.Visible;
                TxblSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;
                TxbxSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;

                if (CmbxSlOtstupType.SelectedItem.ToString() == "From enter money prosent")
                {
                    TxblSlOtstupFromEnterMoney.Visibility = Visibility.Visible;
                    TxbxSlOtstupFromEnterMoney.Visibility = Visibility.Visible;
                    TxblSlOtstup.Visibility = Visibility.Hidden;
                    TxbxSlOtstup.Visibility = Visibility.Hidden;
                    TxblSlOtstupV.Visibility = Visibility.Hidden;
                }

                // Under limit execution the spread rows hide only for "Spred Outstup Market
                // Price". Otherwise the unit label hides at index 2, not at the index 1 used under
                // market execution.
                if (CmbxSlTypeSpred.SelectedItem.ToString() == "Spred Outstup Market Price")
                {
                    TxblSlSpred.Visibility = Visibility.Hidden;
                    TxbxSlSpred.Visibility = Visibility.Hidden;
                    TxblSlSpredV.Visibility = Visibility.Hidden;
                    TxblSlSpredMarket.Visibility = Visibility.Hidden;
                    ChbxSlSpredMarket.Visibility = Visibility.Hidden;
                }
                else
                {
                    TxblSlSpred.Visibility = Visibility.Visible;
                    TxbxSlSpred.Visibility = Visibility.Visible;
                    TxblSlSpredV.Visibility = CmbxSlTypeSpred.SelectedIndex == 2 ? Visibility.Hidden : Visibility.Visible;
                    TxblSlSpredMarket.Visibility = Visibility.Visible;
                    ChbxSlSpredMarket.Visibility = Visibility.Visible;
                }
            }

            // Breakeven
            TxblSlBreakeven.Visibility = Visibility.Visible;
            // The breakeven value and offset rows are always shown here, and only the unit label
            // depends on the breakeven type (visible at index 0). LoadInitialSettings maps index 0
            // to EntryPoshOtstup, EntryPrice or Profit, index 1 to PriceLastBar, and index 2 to
            // None.
            TxbxSlBreakeven.Visibility = Visibility.Visible;
            TxblSlBreakevenV.Visibility = CmbxSlBreakevenType.SelectedIndex == 0 ? Visibility.Visible : Visibility.Hidden;
            TxblSlBreakevenOtstup.Visibility = Visibility.Visible;
            TxbxSlBreakevenOtstup.Visibility = Visibility.Visible;


            // Trailing
            var isTest = _stopOrderSettingTest.SlIsUseTrallingStop;
            // The trailing parameter rows follow _stopOrderSettingTest.SlIsUseTrallingStop, read
            // into isTest above, not the checkbox's current state. The rows and the checkbox all
            // hide when the breakeven index is 2 (None), when the SL calculation index is 2, or
            // when a deferred-close model was loaded. With the default bx, index 2 of the SL
            // calculation combo is "HighLow", which only SetTypeCalc puts there; the ListCalc
            // lists hold two items.
            TxblSlIsUseTrallingStop.Visibility = Visibility.Visible;
            ChbxSlIsUseTrellingStop.Visibility = Visibility.Visible;

            // Сначала проверяем выбран ли перенос стоп заявки в безубыток или стоп уже авторасчетный,
            // тогда не исользуем трейлинги.
            if (CmbxSlBreakevenType.SelectedIndex == 2 || CmbxSlTypeCalculation.SelectedIndex == 2 || _postonedCloseOrders != null)
            {
                TxblSlIsUseTrallingStop.Visibility = Visibility.Hidden;
                ChbxSlIsUseTrellingStop.Visibility = Visibility.Hidden;
                TxblSlActivation.Visibility = Visibility.Hidden;
                TxbxSlActivation.Visibility = Visibility.Hidden;
                TxblSlActivationV.Visibility = Visibility.Hidden;
                CmbxSlpActivationType.Visibility = Visibility.Hidden;
                TxblSlStep.Visibility = Visibility.Hidden;
                TxbxSlStep.Visibility = Visibility.Hidden;
                TxblSlStepV.Visibility = Visibility.Hidden;
                CmbxSlStepType.Visibility = Visibility.Hidden;
                TxblSlOtstupMinMax.Visibility = Visibility.Hidden;
                TxbxSlOtstupMinMax.Visibility = Visibility.Hidden;
                TxblSlOtstupMinMaxV.Visibility = Visibility.Hidden;
                CmbxSlOtstupMinMaxType.Visibility = Visibility.Hidden;
            }
            else if (isTest)
            {
                // The checkbox stays visible from the lines above; only its parameter rows change.
                TxblSlActivation.Visibility = Visibility.Visible;
                TxbxSlActivation.Visibility = Visibility.Visible;
                TxblSlActivationV.Visibility = Visibility.Visible;
                CmbxSlpActivationType.Visibility = Visibility.Visible;
                TxblSlStep.Visibility = Visibility.Visible;
                TxbxSlStep.Visibility = Visibility.Visible;
                TxblSlStepV.Visibility = Visibility.Visible;
                CmbxSlStepType.Visibility = Visibility.Visible;
                TxblSlOtstupMinMax.Visibility = Visibility.Visible;
                TxbxSlOtstupMinMax.Visibility = Visibility.Visible;
                TxblSlOtstupMinMaxV.Visibility = Visibility.Visible;
                CmbxSlOtstupMinMaxType.Visibility = Visibility.Visible;
            }
            else
            {
                TxblSlActivation.Visibility = Visibility.Hidden;
                TxbxSlActivation.Visibility = Visibility.Hidden;
                TxblSlActivationV.Visibility = Visibility.Hidden;
                CmbxSlpActivationType.Visibility = Visibility.Hidden;
                TxblSlStep.Visibility = Visibility.Hidden;
                TxbxSlStep.Visibility = Visibility.Hidden;
                TxblSlStepV.Visibility = Visibility.Hidden;
                CmbxSlStepType.Visibility = Visibility.Hidden;
                TxblSlOtstupMinMax.Visibility = Visibility.Hidden;
                TxbxSlOtstupMinMax.Visibility = Visibility.Hidden;
                TxblSlOtstupMinMaxV.Visibility = Visibility.Hidden;
                CmbxSlOtstupMinMaxType.Visibility = Visibility.Hidden;
            }

            // Limit
            // провязка с типом исполнения
            if (CmbxLimitTypeCalculation.SelectedIndex == 2 || _postonedCloseOrders != null)
            {
                // The limit rows hide at limit calculation index 2, which with the default bx
                // exists only in the four-item list from SetTypeCalc, or whenever a deferred-close
                // model is held.
                TxblLimitTypePriceStrartCalculation.Visibility = Visibility.Hidden;
                CmbxLimitTypePriceStrartCalculation.Visibility = Visibility.Hidden;
                TxblLimitPriceV.Visibility = Visibility.Hidden;
                CmbxLimitPriceType.Visibility = Visibility.Hidden;
                TxbxLimitPrice.Visibility = Visibility.Hidden;
            }
            else
            {
                // Otherwise price type index 1 shows the unit label and disables TxbxLimitPrice,
                // the same pairing LoadInitialSettings gives SlTypeLimit.Level.
                TxblLimitTypePriceStrartCalculation.Visibility = Visibility.Visible;
                CmbxLimitTypePriceStrartCalculation.Visibility = Visibility.Visible;
                TxblLimitPriceV.Visibility = CmbxLimitPriceType.SelectedIndex == 1
                    ? Visibility.Visible
                    : Visibility.Hidden;
                CmbxLimitPriceType.Visibility = Visibility.Visible;
                TxbxLimitPrice.Visibility = Visibility.Visible;
                TxbxLimitPrice.IsEnabled = CmbxLimitPriceType.SelectedIndex != 1;
            }

            // The from-entry-money row is reset to hidden and shown only for price type 3 with
            // start calculation 0. This step runs after the branch above, so the row can appear
            // even when that branch hid the other limit rows.
            TxblLimitFromEnterMoney.Visibility = Visibility.Hidden;
            TxbxLimitFromEnterMoney.Visibility = Visibility.Hidden;
            if (CmbxLimitPriceType.SelectedIndex == 3 && CmbxLimitTypePriceStrartCalculation.SelectedIndex == 0)
            {
                TxblLimitFromEnterMoney.Visibility = Visibility.Visible;
                TxbxLimitFromEnterMoney.Visibility = Visibility.Visible;
                TxblLimitPrice.Visibility = Visibility.Hidden;
                TxbxLimitPrice.Visibility = Visibility.Hidden;
                TxblLimitPriceV.Visibility = Visibility.Hidden;
            }

            // провязка с типом Лимита
            #region Tp-Testing

            // TrallSpred
            isTest = _stopOrderSettingTest.TpIsUseTrallSpred;

            // TpIsUseTrallSpred decides the TP spread rows here. The branches below set
            // TxblTpSpred, TxbxTpSpred and TxblTpSpredV again in every case, so only the
            // market-order label and checkbox keep this decision.
            if (isTest)
            {
                TxblTpSpred.Visibility = Visibility.Visible;
                TxbxTpSpred.Visibility = Visibility.Visible;
                TxblTpSpredV.Visibility = Visibility.Visible;
                TxblTpSperdIsMarketOrder.Visibility = Visibility.Visible;
                ChbxTpSperdIsMarketOrder.Visibility = Visibility.Visible;
            }
            else
            {
                TxblTpSpred.Visibility = Visibility.Hidden;
                TxbxTpSpred.Visibility = Visibility.Hidden;
                TxblTpSpredV.Visibility = Visibility.Hidden;
                TxblTpSperdIsMarketOrder.Visibility = Visibility.Hidden;
                ChbxTpSperdIsMarketOrder.Visibility = Visibility.Hidden;
            }


            // провязка с началом работы функции Трала
            var isDestroyTpWhenStartPrice =
                _stopOrderSettingTest.TpTypeCalculationTpProfit ==
                TpTypeCalculationTpProfit.DestroyTpWhenStartPriceOhNull;
            // isTest is reused. From here it means the TP calculation is Percent, Min or
            // MyCalculator, and it is reset first so the trailing-spread value does not carry
            // over.
            isTest = false;

            switch (_stopOrderSettingTest.TpTypeCalculationTp)
            {
                case TypeProfitTp.Percent:
                case TypeProfitTp.Min:
                case TypeProfitTp.MyCalculator:
                    isTest = true;
                    break;
            }

            // Test
            if (isDestroyTpWhenStartPrice)
            {
                // Only DestroyTpWhenStartPriceOhNull in the test model shows the activation rows
                // and the at-once checkbox; every other value hides the whole TP block in the else
                // branch. The defaults set here are then refined by the calculation-type branch.
                TxblTpActivationPrice.Visibility = Visibility.Visible;
                CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                TxbxTpActivationPrice.Visibility = Visibility.Visible;
                TxblTpActivationPriceV.Visibility = Visibility.Visible;
                TxblTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                TxbxTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                TxblTpSpred.Visibility = Visibility.Hidden;
                TxbxTpSpred.Visibility = Visibility.Hidden;
                TxblTpSpredV.Visibility = Visibility.Hidden;
                ChbxTpIsActivationTpAtOnce.Visibility = Visibility.Visible;
                TxblIsActivationTpAtOnce.Visibility = Visibility.Visible;
                TxblTpOtstupFromMinMax.Visibility = Visibility.Hidden;
                TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                TxblTpOtstupFromMinMaxV.Visibility = Visibility.Hidden;
                CmbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;

                // провязка с типом скрипта или расчетного мода
                if (isTest)
                {
                    // Calculated TP types: the spread rows appear only at spread type index 2, and
                    // the offset-from-min/max rows are shown.
                    TxblTpActivationPrice.Visibility = Visibility.Visible;
                    CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                    TxbxTpActivationPrice.Visibility = Visibility.Visible;
                    TxblTpActivationPriceV.Visibility = Visibility.Visible;
                    TxblTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                    TxbxTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                    TxblTpSpred.Visibility = CmbxTpSpredType.SelectedIndex == 2
                                                 ? Visibility.Visible
                                                 : Visibility.Hidden;
                    TxbxTpSpred.Visibility = CmbxTpSpredType.SelectedIndex == 2
                                                 ? Visibility.Visible
                                                 : Visibility.Hidden;
                    TxblTpSpredV.Visibility = CmbxTpSpredType.SelectedIndex == 2
                                                  ? Visibility.Visible
                                                  : Visibility.Hidden;
                    TxblTpOtstupFromMinMax.Visibility = Visibility.Visible;
                    TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Visible;
                    TxblTpOtstupFromMinMaxV.Visibility = Visibility.Visible;
                    CmbxTpOtstupFromMinMaxType.Visibility = Visibility.Visible;
                }
                else
                {
                    // Other TP types: the from-entry-money rows appear only at activation type
                    // index 4, the spread rows show, and the min/max rows hide.
                    TxblTpActivationPrice.Visibility = Visibility.Visible;
                    CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                    TxbxTpActivationPrice.Visibility = Visibility.Visible;
                    TxblTpActivationPriceV.Visibility = Visibility.Visible;
                    TxblTpActivationFromEnterMoney.Visibility = CmbxTpActivationPriceType.SelectedIndex == 4 ? Visibility.Visible : Visibility.Hidden;
                    TxbxTpActivationFromEnterMoney.Visibility = CmbxTpActivationPriceType.SelectedIndex == 4 ? Visibility.Visible : Visibility.Hidden;
                    TxblTpSpred.Visibility = Visibility.Visible;
                    TxbxTpSpred.Visibility = Visibility.Visible;
                    TxblTpSpredV.Visibility = Visibility.Visible;
                    TxblTpOtstupFromMinMax.Visibility = Visibility.Hidden;
                    TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                    TxblTpOtstupFromMinMaxV.Visibility = Visibility.Hidden;
                    CmbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                }

                // провязка с мгновенным созданием
                if (_stopOrderSettingTest.TpIsNeedImmediateCreation)
                {
                    // Immediate creation hides the from-entry-money rows and keeps the activation
                    // price rows, overriding the branch above.
                    TxblTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                    TxbxTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                    TxblTpActivationPrice.Visibility = Visibility.Visible;
                    CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                    TxbxTpActivationPrice.Visibility = Visibility.Visible;
                    TxblTpActivationPriceV.Visibility = Visibility.Visible;
                }

                if (_stopOrderSettingTest.TpIsNeedImmediateCreation && isTest)
                {
                    // With immediate creation and a calculated type, the spread rows show whatever
                    // the spread type index is.
                    TxblTpSpred.Visibility = Visibility.Visible;
                    TxbxTpSpred.Visibility = Visibility.Visible;
                    TxblTpSpredV.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Any other TpTypeCalculationTpProfit hides every TP activation, spread, at-once
                // and min/max control.
                TxblTpActivationPrice.Visibility = Visibility.Hidden;
                CmbxTpActivationPriceType.Visibility = Visibility.Hidden;
                TxbxTpActivationPrice.Visibility = Visibility.Hidden;
                TxblTpActivationPriceV.Visibility = Visibility.Hidden;
                TxblTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                TxbxTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                TxblTpSpred.Visibility = Visibility.Hidden;
                TxbxTpSpred.Visibility = Visibility.Hidden;
                TxblTpSpredV.Visibility = Visibility.Hidden;
                ChbxTpIsActivationTpAtOnce.Visibility = Visibility.Hidden;
                TxblIsActivationTpAtOnce.Visibility = Visibility.Hidden;
                TxblTpOtstupFromMinMax.Visibility = Visibility.Hidden;
                TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                TxblTpOtstupFromMinMaxV.Visibility = Visibility.Hidden;
                CmbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
            }
            #endregion
        }

        /// <summary>
        /// Returns a new list on each read: a copy of bx without "HighLow" and "HighLowCandle", so
        /// with the default bx it holds Profit and Close. Remove drops only the first match and
        /// ignores names that are absent. The setter replaces bx itself, which changes both this
        /// getter and SetTypeCalc.
        /// </summary>
        public List<string> ListCalc
        {
            get
            {
                var list = new List<string>(bx);
                list.Remove("HighLow");
                list.Remove("HighLowCandle");

                return list;
            }
            set { bx = value; }
        }
        /// <summary>
        /// Binds all four calculation combos to the same bx list, high/low entries included, and
        /// selects items by enum name from the test model. A selection lands only when the name
        /// equals a list string; for example TypeProfitTp.HighLow matches "HighLow".
        /// </summary>
        public void SetTypeCalc()
        {
            CmbxTpTypePrice.ItemsSource = bx;
            CmbxSlTypeCalculation.ItemsSource = bx;
            CmbxLimitTypeCalculation.ItemsSource = bx;
            CmbxTpTypeCalculation.ItemsSource = bx;


            // The names cross over: the TP price combo takes TpTypeCalculationTp, the limit
            // calculation combo takes SlTypeCalculationTp, and the TP calculation combo takes
            // TpTypeCalculationTpProfit.
            CmbxTpTypePrice.SelectedItem = _stopOrderSettingTest.TpTypeCalculationTp.ToString();
            CmbxSlTypeCalculation.SelectedItem = _stopOrderSettingTest.SlTypeCalculationSl.ToString();
            CmbxLimitTypeCalculation.SelectedItem = _stopOrderSettingTest.SlTypeCalculationTp.ToString();
            CmbxTpTypeCalculation.SelectedItem = _stopOrderSettingTest.TpTypeCalculationTpProfit.ToString();
        }
        /// <summary>
        /// Same as SetTypeCalc but with ListCalc, so each combo gets its own two-item list. A
        /// stored HighLow or HighLowCandle then has no item to select, and the stop-type handler
        /// forces index 0 for those cases.
        /// </summary>
        public void SetTypeCalcModuls()
        {
            CmbxTpTypePrice.ItemsSource = ListCalc;
            CmbxSlTypeCalculation.ItemsSource = ListCalc;
            CmbxLimitTypeCalculation.ItemsSource = ListCalc;
            CmbxTpTypeCalculation.ItemsSource = ListCalc;

            CmbxTpTypePrice.SelectedItem = _stopOrderSettingTest.TpTypeCalculationTp.ToString();
            CmbxSlTypeCalculation.SelectedItem = _stopOrderSettingTest.SlTypeCalculationSl.ToString();
            CmbxLimitTypeCalculation.SelectedItem = _stopOrderSettingTest.SlTypeCalculationTp.ToString();
            CmbxTpTypeCalculation.SelectedItem = _stopOrderSettingTest.TpTypeCalculationTpProfit.ToString();
        }

        /// <summary>
        /// Replaces the model used by SetVisibleControlForTest, both SetTypeCalc methods and
        /// EnableMarketTpIsReal. It reruns none of them, so the panel reflects the new model only
        /// on their next call.
        /// </summary>
        public void SetRefForTest(StopOrdersForRobotModel stopOrderSetting)
        {
            _stopOrderSettingTest = stopOrderSetting;
        }
        /// <summary>
        /// Stores the working and deferred-close models, then sets visibility and selections from
        /// the working model's enums in this order: SL calculation, execution and spread,
        /// virtual-stop lock, breakeven, trailing, limit, TP, close-by-time. Later steps overwrite
        /// earlier ones, so the order matters. IsVirtualStop must be set before the call, because
        /// it is read here and can change the model. The TP section still reads TpIsUseTrallSpred
        /// from _stopOrderSettingTest.
        /// </summary>
        public void LoadInitialSettings(StopOrdersForRobotModel stopOrderSetting, OrderOpenCloseTypeModel postonedCloseOrders)
        {
            // Refills the priority combo from DataGridFactory.GetColumn(30) on every load.
            CmbxPriority.ItemsSource = DataGridFactory.GetColumn(30);

            _stopOrderSetting = stopOrderSetting;
            // SaveInitialSettings reads this field without checking it, so a null value here makes
            // it throw; SetControlCloseTimePozAfterOpen then shows a minimum of 0.
            _postonedCloseOrders = postonedCloseOrders;
            // SL
            // провязка с типом расчета стоп заявки
            CmbxSlTypeCalculation.ItemsSource = ListCalc;
            // Selects by enum name from the two-item ListCalc, so only Profit or Close can appear
            // selected.
            CmbxSlTypeCalculation.SelectedItem = _stopOrderSetting.SlTypeCalculationSl.ToString();
            TxblSlOtstup.Visibility = Visibility.Visible;
            TxbxSlOtstup.Visibility = Visibility.Visible;
            TxblSlOtstupV.Visibility = Visibility.Visible;
            CmbxSlOtstupType.Visibility = Visibility.Visible;
            TxblSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;
            TxbxSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;
            TxblSlSpred.Visibility = Visibility.Visible;
            TxbxSlSpred.Visibility = Visibility.Visible;
            // Starting value for the unit label: hidden for IndentAddSpred. The execution-type
            // switch below may overwrite it.
            TxblSlSpredV.Visibility = _stopOrderSetting.SlTypeSpred == SlTypeSpred.IndentAddSpred ? Visibility.Hidden : Visibility.Visible;
            TxblSlSpredMarket.Visibility = Visibility.Visible;
            ChbxSlSpredMarket.Visibility = Visibility.Visible;

            TxblSlIsUseTrallingStop.Visibility = Visibility.Visible;
            ChbxSlIsUseTrellingStop.Visibility = Visibility.Visible;
            // This switch only sets a starting point. The trailing block further down either shows
            // these rows (trailing on with Profit or Close) or hides them, so they end up visible
            // only when both conditions hold.
            switch (_stopOrderSetting.SlTypeCalculationSl)
            {
                case TypeProfitSl.Profit:
                case TypeProfitSl.Close:
                    TxblSlActivation.Visibility = Visibility.Visible;
                    TxbxSlActivation.Visibility = Visibility.Visible;
                    TxblSlActivationV.Visibility = Visibility.Visible;
                    CmbxSlpActivationType.Visibility = Visibility.Visible;
                    TxblSlStep.Visibility = Visibility.Visible;
                    TxbxSlStep.Visibility = Visibility.Visible;
                    TxblSlStepV.Visibility = Visibility.Visible;
                    CmbxSlStepType.Visibility = Visibility.Visible;
                    TxblSlOtstupMinMax.Visibility = Visibility.Visible;
                    TxbxSlOtstupMinMax.Visibility = Visibility.Visible;
                    TxblSlOtstupMinMaxV.Visibility = Visibility.Visible;
                    CmbxSlOtstupMinMaxType.Visibility = Visibility.Visible;
                    break;
                default:
                    TxblSlActivation.Visibility = Visibility.Hidden;
                    TxbxSlActivation.Visibility = Visibility.Hidden;
                    TxblSlActivationV.Visibility = Visibility.Hidden;
                    CmbxSlpActivationType.Visibility = Visibility.Hidden;
                    TxblSlStep.Visibility = Visibility.Hidden;
                    TxbxSlStep.Visibility = Visibility.Hidden;
                    TxblSlStepV.Visibility = Visibility.Hidden;
                    CmbxSlStepType.Visibility = Visibility.Hidden;
                    TxblSlOtstupMinMax.Visibility = Visibility.Hidden;
                    TxbxSlOtstupMinMax.Visibility = Visibility.Hidden;
                    TxblSlOtstupMinMaxV.Visibility = Visibility.Hidden;
                    CmbxSlOtstupMinMaxType.Visibility = Visibility.Hidden;
                    break;
            }
            // провязка с типом исполнения
            switch (_stopOrderSetting.SlTypePrice)
            {
                // ByMarket hides the offset rows but keeps the offset type combo. The spread rows
                // hide only for SlTypeSpred.Market; otherwise all of them show, including the unit
                // label the starting value above may have hidden.
                case OrderPrice.ByMarket:
                    TxblSlOtstup.Visibility = Visibility.Hidden;
                    TxbxSlOtstup.Visibility = Visibility.Hidden;
                    TxblSlOtstupV.Visibility = Visibility.Hidden;
                    CmbxSlOtstupType.Visibility = Visibility.Visible;
                    TxblSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;
                    TxbxSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;

                    // провязка с типом выставления Спреда
                    switch (_stopOrderSetting.SlTypeSpred)
                    {
                        case SlTypeSpred.Market:
                            TxblSlSpred.Visibility = Visibility.Hidden;
                            TxbxSlSpred.Visibility = Visibility.Hidden;
                            TxblSlSpredV.Visibility = Visibility.Hidden;
                            TxblSlSpredMarket.Visibility = Visibility.Hidden;
                            ChbxSlSpredMarket.Visibility = Visibility.Hidden;
                            break;
                        default:
                            TxblSlSpred.Visibility = Visibility.Visible;
                            TxbxSlSpred.Visibility = Visibility.Visible;
                            TxblSlSpredV.Visibility = Visibility.Visible;
                            TxblSlSpredMarket.Visibility = Visibility.Visible;
                            ChbxSlSpredMarket.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                default:
                    // Any other execution type shows the offset rows and swaps in the
                    // from-entry-money rows for SlTypeOtstup.FromEnterMoney.
                    TxblSlOtstup.Visibility = Visibility.Visible;
                    TxbxSlOtstup.Visibility = Visibility.Visible;
                    TxblSlOtstupV.Visibility = Visibility.Visible;
                    CmbxSlOtstupType.Visibility = Visibility.Visible;
                    TxblSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;
                    TxbxSlOtstupFromEnterMoney.Visibility = Visibility.Hidden;

                    switch (_stopOrderSetting.SlTypeOtstup)
                    {
                        case SlTypeOtstup.FromEnterMoney:
                            TxblSlOtstupFromEnterMoney.Visibility = Visibility.Visible;
                            TxbxSlOtstupFromEnterMoney.Visibility = Visibility.Visible;
                            TxblSlOtstup.Visibility = Visibility.Hidden;
                            TxbxSlOtstup.Visibility = Visibility.Hidden;
                            TxblSlOtstupV.Visibility = Visibility.Hidden;
                            break;
                    }
                    switch (_stopOrderSetting.SlTypeSpred)
                    {
                        // The spread rows hide for SpredOutstupMarketPrice; otherwise the unit
                        // label hides for MinStep only.
                        case SlTypeSpred.SpredOutstupMarketPrice:
                            TxblSlSpred.Visibility = Visibility.Hidden;
                            TxbxSlSpred.Visibility = Visibility.Hidden;
                            TxblSlSpredV.Visibility = Visibility.Hidden;
                            TxblSlSpredMarket.Visibility = Visibility.Hidden;
                            ChbxSlSpredMarket.Visibility = Visibility.Hidden;
                            break;
                        default:
                            TxblSlSpred.Visibility = Visibility.Visible;
                            TxbxSlSpred.Visibility = Visibility.Visible;
                            TxblSlSpredV.Visibility = _stopOrderSetting.SlTypeSpred == SlTypeSpred.MinStep
                                                          ? Visibility.Hidden
                                                          : Visibility.Visible;
                            TxblSlSpredMarket.Visibility = Visibility.Visible;
                            ChbxSlSpredMarket.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
            }

            // слежка за срабатыванем стопа у скрипта
            StopOrderClass.StopIsCreate = IsVirtualStop;

            // A virtual stop locks the SL calculation, breakeven type and trailing checkbox,
            // zeroes the breakeven box, and writes EntryPoshOtstup with a zero offset into the
            // loaded model. The breakeven switch below therefore always takes its first case.
            if (IsVirtualStop)
            {
                TxbxSlBreakevenOtstup.Visibility = Visibility.Hidden;
                TxblSlBreakevenOtstup.Visibility = Visibility.Hidden;
                CmbxSlTypeCalculation.IsEnabled = false;
                CmbxSlBreakevenType.IsEnabled = false;
                ChbxSlIsUseTrellingStop.IsEnabled = false;

                CmbxSlBreakevenType.SelectedIndex = 0;
                TxbxSlBreakeven.Value = 0;
                _stopOrderSetting.SlBreakevenMode = slBreakevenType.EntryPoshOtstup;
                _stopOrderSetting.SlBreakevenOtstup = 0;
            }

            // SL BreakevenModel
            switch (_stopOrderSetting.SlBreakevenMode)
            {
                // Breakeven mode maps to a combo index: EntryPoshOtstup, EntryPrice and Profit
                // share 0, PriceLastBar is 1, None is 2. SetVisibleControlForTest reads index 2 as
                // "hide trailing".
                case slBreakevenType.EntryPoshOtstup:
                case slBreakevenType.EntryPrice:
                case slBreakevenType.Profit:
                    TxblSlBreakevenV.Visibility = Visibility.Visible;
                    CmbxSlBreakevenType.SelectedIndex = 0;

                    // Провязка с Включенным трейлинг начала работы
                    if (_stopOrderSetting.SlSpecialParams._startPriceTflag != null)
                    {
                        // Если провязка включена, то смщение будет не видно (см. ниже по коду TxblSlBreakevenOtstup)
                        TxblSlBreakevenOtstup.Visibility = Visibility.Hidden;
                        TxbxSlBreakevenOtstup.Visibility = Visibility.Hidden;
                        // Чтобы смещение в безубытке PriceLastBar оставался
                        TxblSlBreakeven.Visibility = Visibility.Hidden;
                        TxbxSlBreakeven.Visibility = Visibility.Hidden;
                    }
                    break;
                // PriceLastBar leaves the breakeven rows as they are and hides only the unit
                // label.
                case slBreakevenType.PriceLastBar:
                    TxblSlBreakevenV.Visibility = Visibility.Hidden;
                    CmbxSlBreakevenType.SelectedIndex = 1;
                    break;
                // None hides every breakeven row.
                case slBreakevenType.None:
                    TxblSlBreakeven.Visibility = Visibility.Hidden;
                    TxbxSlBreakeven.Visibility = Visibility.Hidden;
                    TxblSlBreakevenV.Visibility = Visibility.Hidden;
                    TxblSlBreakevenOtstup.Visibility = Visibility.Hidden;
                    TxbxSlBreakevenOtstup.Visibility = Visibility.Hidden;
                    CmbxSlBreakevenType.SelectedIndex = 2;
                    break;
            }

            // SL IsUseTrailingStop
            if (_stopOrderSetting.SlIsUseTrallingStop)
            {
                // The checkbox is set from the model here, so after loading its state matches
                // SlIsUseTrallingStop.
                ChbxSlIsUseTrellingStop.IsChecked = true;
                switch (_stopOrderSetting.SlTypeCalculationSl)
                {
                    case TypeProfitSl.Profit:
                    case TypeProfitSl.Close:
                        TxblSlActivation.Visibility = Visibility.Visible;
                        TxbxSlActivation.Visibility = Visibility.Visible;
                        TxblSlActivationV.Visibility = Visibility.Visible;
                        CmbxSlpActivationType.Visibility = Visibility.Visible;
                        TxblSlStep.Visibility = Visibility.Visible;
                        TxbxSlStep.Visibility = Visibility.Visible;
                        TxblSlStepV.Visibility = Visibility.Visible;
                        CmbxSlStepType.Visibility = Visibility.Visible;
                        TxblSlOtstupMinMax.Visibility = Visibility.Visible;
                        TxbxSlOtstupMinMax.Visibility = Visibility.Visible;
                        TxblSlOtstupMinMaxV.Visibility = Visibility.Visible;
                        CmbxSlOtstupMinMaxType.Visibility = Visibility.Visible;
                        break;
                }
            }
            else
            {
                ChbxSlIsUseTrellingStop.IsChecked = false;
                TxblSlActivation.Visibility = Visibility.Hidden;
                TxbxSlActivation.Visibility = Visibility.Hidden;
                TxblSlActivationV.Visibility = Visibility.Hidden;
                CmbxSlpActivationType.Visibility = Visibility.Hidden;
                TxblSlStep.Visibility = Visibility.Hidden;
                TxbxSlStep.Visibility = Visibility.Hidden;
                TxblSlStepV.Visibility = Visibility.Hidden;
                CmbxSlStepType.Visibility = Visibility.Hidden;
                TxblSlOtstupMinMax.Visibility = Visibility.Hidden;
                TxbxSlOtstupMinMax.Visibility = Visibility.Hidden;
                TxblSlOtstupMinMaxV.Visibility = Visibility.Hidden;
                CmbxSlOtstupMinMaxType.Visibility = Visibility.Hidden;
            }

            // LIMIT
            // провязка с типом расчета лимитка
            // profit
            CmbxLimitTypeCalculation.ItemsSource = ListCalc;
            // The limit calculation combo gets its own ListCalc copy and is selected by the name
            // of SlTypeCalculationTp.
            CmbxLimitTypeCalculation.SelectedItem = _stopOrderSetting.SlTypeCalculationTp.ToString();
            TxblLimitTypePriceStrartCalculation.Visibility = Visibility.Visible;
            CmbxLimitTypePriceStrartCalculation.Visibility = Visibility.Visible;
            //end profit
            switch (CmbxTpTypePrice.SelectedIndex)
            {
                // This switch reads the TP price combo's current index, not a limit control.
                // Indexes 0 to 3 show the limit price rows, and anything else, including -1 when
                // nothing is selected, hides them. Level shows the unit label and disables the
                // price box.
                case 0:
                case 1:
                case 2:
                case 3:
                    TxblLimitPriceV.Visibility = _stopOrderSetting.SlTypeLimit == SlTypeLimit.Level
                                                     ? Visibility.Visible
                                                     : Visibility.Hidden;
                    CmbxLimitPriceType.Visibility = Visibility.Visible;
                    TxbxLimitPrice.Visibility = Visibility.Visible;
                    TxbxLimitPrice.IsEnabled = _stopOrderSetting.SlTypeLimit != SlTypeLimit.Level;
                    break;
                default:
                    TxblLimitPriceV.Visibility = Visibility.Hidden;
                    CmbxLimitPriceType.Visibility = Visibility.Hidden;
                    TxbxLimitPrice.Visibility = Visibility.Hidden;
                    break;
            }

            // провязка с типом выставления лимитки
            switch (_stopOrderSetting.SlTypeLimit)
            {
                // Only SlTypeLimit.Level shows the start-calculation rows; other types also hide
                // the unit label.
                case SlTypeLimit.Level:
                    TxblLimitTypePriceStrartCalculation.Visibility = Visibility.Visible;
                    CmbxLimitTypePriceStrartCalculation.Visibility = Visibility.Visible;
                    break;
                default:
                    TxblLimitPriceV.Visibility = Visibility.Hidden;
                    TxblLimitTypePriceStrartCalculation.Visibility = Visibility.Hidden;
                    CmbxLimitTypePriceStrartCalculation.Visibility = Visibility.Hidden;
                    break;
            }

            // провязка с типом расчета лимитного ордера
            switch (_stopOrderSetting.SlTypeCalculationTp)
            {
                // Market, MyOrder and Profit keep the rows as set above. Any other calculation,
                // Close included, hides the limit price and start-calculation rows.
                case TypeProfitSl.Market:
                case TypeProfitSl.MyOrder:
                case TypeProfitSl.Profit:
                    break;
                default:
                    TxblLimitPriceV.Visibility = Visibility.Hidden;
                    CmbxLimitPriceType.Visibility = Visibility.Hidden;
                    TxbxLimitPrice.Visibility = Visibility.Hidden;
                    TxblLimitTypePriceStrartCalculation.Visibility = Visibility.Hidden;
                    CmbxLimitTypePriceStrartCalculation.Visibility = Visibility.Hidden;
                    break;
            }

            // провязка Включенным трейлинг начала работы и типа выставления лимитки. Если он мгновенно создается, 
            // то выставляем только Market либо согласно с типом расчета стоп заявки
            CmbxLimitPriceType.SelectedIndex = (int)_stopOrderSetting.SlTypeLimitPrice;
            // The SelectedIndex above is the enum's numeric value, so the combo's item order must
            // follow SlTypeLimitPrice. A non-null _startPriceTflag then overrides it with index 3
            // and hides the start-calculation rows.
            if (_stopOrderSetting.SlSpecialParams._startPriceTflag != null)
            {
                CmbxLimitPriceType.SelectedIndex = 3;
                TxblLimitTypePriceStrartCalculation.Visibility = Visibility.Hidden;
                CmbxLimitTypePriceStrartCalculation.Visibility = Visibility.Hidden;
            }

            // The from-entry-money rows reset to hidden, then appear for FromEnterMoneyProsent
            // with Market calculation. The test uses the model's SlTypeLimitPrice, not the index
            // that may have been forced to 3 just above.
            TxblLimitFromEnterMoney.Visibility = Visibility.Hidden;
            TxbxLimitFromEnterMoney.Visibility = Visibility.Hidden;

            if (_stopOrderSetting.SlTypeLimitPrice == SlTypeLimitPrice.FromEnterMoneyProsent && _stopOrderSetting.SlTypeCalculationTp == TypeProfitSl.Market)
            {
                // The start-calculation index also comes from an enum's numeric value,
                // SlTpTypeCalculationIntoMoneyProsent.
                CmbxLimitTypePriceStrartCalculation.SelectedIndex = (int)_stopOrderSetting.SlTpTypeCalculationIntoMoneyProsent;
                TxblLimitFromEnterMoney.Visibility = Visibility.Visible;
                TxbxLimitFromEnterMoney.Visibility = Visibility.Visible;
                TxblLimitPrice.Visibility = Visibility.Hidden;
                TxbxLimitPrice.Visibility = Visibility.Hidden;
                TxblLimitPriceV.Visibility = Visibility.Hidden;
            }

            #region Tp-Testing

            // isTest starts from the test model's TpIsUseTrallSpred, while the rest of this method
            // reads _stopOrderSetting. The spread text rows set here are set again in both cases
            // of the TP-mode switch below.
            var isTest = _stopOrderSettingTest.TpIsUseTrallSpred;

            if (isTest)
            {
                TxblTpSpred.Visibility = Visibility.Visible;
                TxbxTpSpred.Visibility = Visibility.Visible;
                TxblTpSpredV.Visibility = Visibility.Visible;
                TxblTpSperdIsMarketOrder.Visibility = Visibility.Visible;
                ChbxTpSperdIsMarketOrder.Visibility = Visibility.Visible;
            }
            else
            {
                TxblTpSpred.Visibility = Visibility.Hidden;
                TxbxTpSpred.Visibility = Visibility.Hidden;
                TxblTpSpredV.Visibility = Visibility.Hidden;
                TxblTpSperdIsMarketOrder.Visibility = Visibility.Hidden;
                ChbxTpSperdIsMarketOrder.Visibility = Visibility.Hidden;
            }

            // Unlike SetVisibleControlForTest, isTest is not cleared before this switch, so a true
            // TpIsUseTrallSpred keeps it true for any TpTypeCalculationTp.
            switch (_stopOrderSetting.TpTypeCalculationTp)
            {
                case TypeProfitTp.Percent:
                case TypeProfitTp.Min:
                case TypeProfitTp.MyCalculator:
                    isTest = true;
                    break;
            }

            // провязка с началом работы функции Трала
            switch (_stopOrderSetting.TpTypeCalculationTpProfit)
            {
                // Destroy-at-start mode shows the activation price rows and starts with the
                // from-entry-money and min/max rows hidden. The at-once checkbox is not touched in
                // this case.
                case TpTypeCalculationTpProfit.DestroyTpWhenStartPriceOhNull:
                    // Test
                    TxblTpActivationPrice.Visibility = Visibility.Visible;
                    CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                    TxbxTpActivationPrice.Visibility = Visibility.Visible;
                    TxblTpActivationPriceV.Visibility = Visibility.Visible;

                    TxblTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                    TxbxTpActivationFromEnterMoney.Visibility = Visibility.Hidden;

                    TxblTpOtstupFromMinMax.Visibility = Visibility.Hidden;
                    TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                    TxblTpOtstupFromMinMaxV.Visibility = Visibility.Hidden;
                    CmbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;

                    // провязка с типом скрипта или расчетного мода
                    if (isTest)
                    {
                        // Calculated types, or isTest carried over from above: the spread rows
                        // follow TpTypeSpred == IndentAddSpred, and the min/max rows show.
                        TxblTpActivationPrice.Visibility = Visibility.Visible;
                        CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                        TxbxTpActivationPrice.Visibility = Visibility.Visible;
                        TxblTpActivationPriceV.Visibility = Visibility.Visible;
                        TxblTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                        TxbxTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                        TxblTpSpred.Visibility = _stopOrderSetting.TpTypeSpred == TpTypeSpred.IndentAddSpred
                                                     ? Visibility.Visible
                                                     : Visibility.Hidden;
                        TxbxTpSpred.Visibility = _stopOrderSetting.TpTypeSpred == TpTypeSpred.IndentAddSpred
                                                     ? Visibility.Visible
                                                     : Visibility.Hidden;
                        TxblTpSpredV.Visibility = _stopOrderSetting.TpTypeSpred == TpTypeSpred.IndentAddSpred
                                                      ? Visibility.Visible
                                                      : Visibility.Hidden;
                        TxblTpOtstupFromMinMax.Visibility = Visibility.Visible;
                        TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Visible;
                        TxblTpOtstupFromMinMaxV.Visibility = Visibility.Visible;
                        CmbxTpOtstupFromMinMaxType.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Otherwise the from-entry-money rows follow
                        // TpTypeActivationTp.FromEnterMoneyProsent, and the spread rows show.
                        TxblTpActivationPrice.Visibility = Visibility.Visible;
                        CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                        TxbxTpActivationPrice.Visibility = Visibility.Visible;
                        TxblTpActivationPriceV.Visibility = Visibility.Visible;
                        TxblTpActivationFromEnterMoney.Visibility = _stopOrderSetting.TpTypeActivationTp ==
                                                                    TpTypeActivationTp.FromEnterMoneyProsent
                                                                        ? Visibility.Visible
                                                                        : Visibility.Hidden;
                        TxbxTpActivationFromEnterMoney.Visibility = _stopOrderSetting.TpTypeActivationTp ==
                                                                    TpTypeActivationTp.FromEnterMoneyProsent
                                                                        ? Visibility.Visible
                                                                        : Visibility.Hidden;
                        TxblTpSpred.Visibility = Visibility.Visible;
                        TxbxTpSpred.Visibility = Visibility.Visible;
                        TxblTpSpredV.Visibility = Visibility.Visible;
                        TxblTpOtstupFromMinMax.Visibility = Visibility.Hidden;
                        TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                        TxblTpOtstupFromMinMaxV.Visibility = Visibility.Hidden;
                        CmbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                    }

                    // провязка с мгновенным созданием
                    if (_stopOrderSetting.TpIsNeedImmediateCreation)
                    {
                        // Immediate creation hides the from-entry-money rows and keeps the
                        // activation price shown.
                        TxblTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                        TxbxTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                        TxblTpActivationPrice.Visibility = Visibility.Visible;
                        CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                        TxbxTpActivationPrice.Visibility = Visibility.Visible;
                        TxblTpActivationPriceV.Visibility = Visibility.Visible;
                    }

                    if (_stopOrderSetting.TpIsNeedImmediateCreation && isTest)
                    {
                        TxblTpSpred.Visibility = Visibility.Visible;
                        TxbxTpSpred.Visibility = Visibility.Visible;
                        TxblTpSpredV.Visibility = Visibility.Visible;
                    }
                    // провязка с включенной трейлингом
                    if (_stopOrderSetting.SlSpecialParams._startPriceTflag != null)
                    {
                        // A non-null _startPriceTflag is applied last and wins: activation price
                        // and spread rows show, and from-entry-money hides.
                        TxblTpActivationPrice.Visibility = Visibility.Visible;
                        CmbxTpActivationPriceType.Visibility = Visibility.Visible;
                        TxbxTpActivationPrice.Visibility = Visibility.Visible;
                        TxblTpActivationPriceV.Visibility = Visibility.Visible;
                        TxblTpSpred.Visibility = Visibility.Visible;
                        TxbxTpSpred.Visibility = Visibility.Visible;
                        TxblTpSpredV.Visibility = Visibility.Visible;

                        TxblTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                        TxbxTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                    }

                    break;
                default:
                    // Any other TP mode hides all TP activation, spread, at-once and min/max
                    // controls.
                    TxblTpActivationPrice.Visibility = Visibility.Hidden;
                    CmbxTpActivationPriceType.Visibility = Visibility.Hidden;
                    TxbxTpActivationPrice.Visibility = Visibility.Hidden;
                    TxblTpActivationPriceV.Visibility = Visibility.Hidden;
                    TxblTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                    TxbxTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                    TxblTpSpred.Visibility = Visibility.Hidden;
                    TxbxTpSpred.Visibility = Visibility.Hidden;
                    TxblTpSpredV.Visibility = Visibility.Hidden;
                    ChbxTpIsActivationTpAtOnce.Visibility = Visibility.Hidden;
                    TxblIsActivationTpAtOnce.Visibility = Visibility.Hidden;
                    TxblTpOtstupFromMinMax.Visibility = Visibility.Hidden;
                    TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                    TxblTpOtstupFromMinMaxV.Visibility = Visibility.Hidden;
                    CmbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                    break;
            }
            #endregion

            // The checkbox is set from the model, then the helper is called with the same value.
            // IsChecked does not change there, so no extra Checked or Unchecked round starts, and
            // the helper enables the textbox and sets the tooltip.
            ChbxCloseTimePozAfterOpen.IsChecked = _stopOrderSetting.IsCloseTimePozAfterOpen;
            SetControlCloseTimePozAfterOpen(ChbxCloseTimePozAfterOpen.IsChecked == true);

            TxbxCloseTimePozAfterOpen.Text = _stopOrderSetting.CloseTimePozAfterOpen.ToString();
        }
        /// <summary>
        /// Writes the close-after-open flag and value into the deferred-close model stored at load,
        /// then copies both into the stopOrderSetting argument, which need not be the model stored
        /// by LoadInitialSettings. An unchecked box stores 0 as the value, whatever the textbox
        /// holds.
        /// </summary>
        public void SaveInitialSettings(StopOrdersForRobotModel stopOrderSetting)
        {
            _postonedCloseOrders.CloseTimePozAfterOpen = ChbxCloseTimePozAfterOpen.IsChecked == true;
            if (ChbxCloseTimePozAfterOpen.IsChecked == true)
                _postonedCloseOrders.CloseTimePozAfterOpenValue = TxbxCloseTimePozAfterOpen.Value;
            else
                _postonedCloseOrders.CloseTimePozAfterOpenValue = 0;

            stopOrderSetting.IsCloseTimePozAfterOpen = _postonedCloseOrders.CloseTimePozAfterOpen;
            // If the stored value has a fraction, the (int) cast drops it toward zero: 12.9 gives
            // 12.
            stopOrderSetting.CloseTimePozAfterOpen = (int)_postonedCloseOrders.CloseTimePozAfterOpenValue;
        }

        /// <summary>
        /// Rebuilds the TP price, TP calculation and limit calculation lists for the chosen stop
        /// type, unless the working model is a script and the stop is virtual. In every case it
        /// then reruns SetVisibleControlForTest and raises OnChangeParamStop. It reads
        /// _stopOrderSetting, so LoadInitialSettings must come first.
        /// </summary>
        private void CmbxTypeStop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(_stopOrderSetting.IsScript && IsVirtualStop))
            {
                #region Tp-Testing

                if (CmbxTypeStop.SelectedIndex == 1) // IsReal == false
                {
                    // Stop type 1: only the TP calculation combo gets the full bx with its
                    // high/low entries, selected from the test model. The TP price and limit
                    // calculation combos get ListCalc and are selected from the working model.
                    CmbxTpTypeCalculation.ItemsSource = bx;
                    CmbxTpTypeCalculation.SelectedItem = _stopOrderSettingTest.TpTypeCalculationTpProfit.ToString();

                    CmbxTpTypePrice.ItemsSource = ListCalc;
                    CmbxTpTypePrice.SelectedItem = _stopOrderSetting.TpTypeCalculationTp.ToString();

                    CmbxLimitTypeCalculation.ItemsSource = ListCalc;
                    CmbxLimitTypeCalculation.SelectedItem = _stopOrderSetting.SlTypeCalculationTp.ToString();
                }
                else
                {
                    // Other stop types get ListCalc everywhere. A stored HighLow or HighLowCandle
                    // has no item there, so each affected combo moves to index 0 ("Profit" with
                    // the default bx).
                    SetTypeCalcModuls();
                    if (_stopOrderSettingTest.TpTypeCalculationTpProfit == TpTypeCalculationTpProfit.HighLow || _stopOrderSettingTest.TpTypeCalculationTpProfit == TpTypeCalculationTpProfit.HighLowCandle)
                        CmbxTpTypeCalculation.SelectedIndex = 0;
                    switch (_stopOrderSettingTest.TpTypeCalculationTp)
                    {
                        case TypeProfitTp.HighLow:
                        case TypeProfitTp.HighLowCandle:
                            CmbxTpTypePrice.SelectedIndex = 0;
                            break;
                    }
                    switch (_stopOrderSettingTest.SlTypeCalculationTp)
                    {
                        case TypeProfitSl.HighLow:
                        case TypeProfitSl.HighLowCandle:
                            CmbxLimitTypeCalculation.SelectedIndex = 0;
                            break;
                    }
                }
                #endregion
            }

            // Runs after the lists change so visibility reflects the new selections; the event is
            // raised last.
            SetVisibleControlForTest();
            Raise_ChangeParamStop();
        }
        /// <summary>
        /// This and the other one-line selection handlers rerun all of SetVisibleControlForTest,
        /// not just the group they belong to.
        /// </summary>
        private void CmbxSlOtstupType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        private void CmbxSlTypeSpred_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        private void CmbxSlBreakevenType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        private void CmbxSlTypeCalculation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        /// <summary>
        /// The trailing click also raises OnChangeParamStop. SetVisibleControlForTest takes the
        /// trailing rows from the test model, not from this checkbox.
        /// </summary>
        private void ChbxSlIsUseTrellingStop_Click(object sender, RoutedEventArgs e)
        {
            SetVisibleControlForTest();
            Raise_ChangeParamStop();
        }
        private void CmbxTpActivationPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        private void CmbxTpOtstupFromMinMaxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        private void CmbxTpSpredType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        private void CmbxTpTypeCalculation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        /// <summary>
        /// Sets the TP activation rows from the activation type's item text. Each of the four
        /// listed texts shows both the activation price and from-entry-money rows and hides
        /// min/max. "Activation outstup prosent" then shows the min/max rows, and "From enter money
        /// prosent" hides the price rows instead. Any other text hides the from-entry-money and
        /// min/max rows and leaves the activation price rows as they were.
        /// </summary>
        private void SetControlTpActivationChangetype(string item)
        {
            switch (item)
            {
                case "Activation outstup tick":
                case "Activation outstup prosent":
                case "Outstup prosent from middle channel value":
                case "From enter money prosent":
                    TxblTpActivationPrice.Visibility = Visibility.Visible;
                    TxbxTpActivationPrice.Visibility = Visibility.Visible;
                    TxblTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                    TxbxTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                    TxblTpOtstupFromMinMax.Visibility = Visibility.Hidden;
                    TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;

                    if (item == "Activation outstup prosent")
                    {
                        TxblTpOtstupFromMinMax.Visibility = Visibility.Visible;
                        TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Visible;
                    }
                    if (item == "From enter money prosent")
                    {
                        TxblTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                        TxbxTpActivationFromEnterMoney.Visibility = Visibility.Visible;
                        TxblTpActivationPrice.Visibility = Visibility.Hidden;
                        TxbxTpActivationPrice.Visibility = Visibility.Hidden;
                    }
                    break;
                default:
                    TxbxTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                    TxblTpActivationFromEnterMoney.Visibility = Visibility.Hidden;
                    TxbxTpOtstupFromMinMaxType.Visibility = Visibility.Hidden;
                    TxblTpOtstupFromMinMax.Visibility = Visibility.Hidden;
                    break;
            }
        }
        /// <summary>
        /// Stop type index 0 enables the market-order checkbox and sets TpIsUseTrallMarketSpred in
        /// the test model. Other stop types enable the checkbox only when the stop is not real; a
        /// real stop clears the flag, and a non-real one leaves the flag as it was.
        /// </summary>
        private void EnableMarketTpIsReal(bool isReal)
        {
            if (CmbxTypeStop.SelectedIndex == 0)
            {
                ChbxTpSperdIsMarketOrder.IsEnabled = true;
                _stopOrderSettingTest.TpIsUseTrallMarketSpred = true;
            }
            else
            {
                ChbxTpSperdIsMarketOrder.IsEnabled = !isReal;
                if (isReal)
                    _stopOrderSettingTest.TpIsUseTrallMarketSpred = false;
            }
        }
        /// <summary>
        /// Price type index 1 and 3 change the limit rows in SetVisibleControlForTest, so the whole
        /// layout is recomputed here.
        /// </summary>
        private void CmbxLimitPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }
        private void CmbxLimitTypeCalculation_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetVisibleControlForTest();
        }

        /// <summary>
        /// Locks the SL controls that a script-driven stop must not change and hides the breakeven
        /// offset. When IsVirtualStop is false, the stop-type combo is refilled with the single
        /// "Virtual-Stop" item; when it is true, the existing first item is selected. In both cases
        /// the combo is then disabled.
        /// </summary>
        public void VisibilityFalseStopsFromScript()
        {
            CmbxSlTypeCalculation.IsEnabled = false;
            CmbxSlBreakevenType.IsEnabled = false;
            ChbxSlIsUseTrellingStop.IsEnabled = false;
            TxblSlBreakevenOtstup.Visibility = Visibility.Hidden;
            TxbxSlBreakevenOtstup.Visibility = Visibility.Hidden;
            if (!IsVirtualStop)
            {
                // ItemsSource is cleared first because WPF does not allow adding to Items while an
                // ItemsSource is in use.
                CmbxTypeStop.ItemsSource = null;
                CmbxTypeStop.Items.Add("Virtual-Stop");
                CmbxTypeStop.SelectedIndex = 0;
            }
            else
                CmbxTypeStop.SelectedIndex = 0;

            CmbxTypeStop.IsEnabled = false;
        }

        #region SL_Tests

        /// <summary>
        /// Checking the virtual-stop box applies the same lock as VisibilityFalseStopsFromScript,
        /// the stop-type combo included.
        /// </summary>
        private void ChbxIsVirtualStop_OnChecked(object sender, RoutedEventArgs e)
        {
            VisibilityFalseStopsFromScript();
        }
        /// <summary>
        /// Unchecking re-enables the three SL controls and shows the breakeven offset. CmbxTypeStop
        /// is not touched.
        /// </summary>
        private void ChbxIsVirtualStop_OnUnchecked(object sender, RoutedEventArgs e)
        {
            CmbxSlTypeCalculation.IsEnabled = true;
            CmbxSlBreakevenType.IsEnabled = true;
            ChbxSlIsUseTrellingStop.IsEnabled = true;
            TxblSlBreakevenOtstup.Visibility = Visibility.Visible;
            TxbxSlBreakevenOtstup.Visibility = Visibility.Visible;
        }
        #endregion

        #region TP_Tests

        /// <summary>
        /// The argument is inverted: checking at-once calls SetTpActivetionControl(false), and
        /// unchecking calls it with true.
        /// </summary>
        private void ChbxTpIsActivationTpAtOnce_OnChecked(object sender, RoutedEventArgs e)
        {
            SetTpActivetionControl(false);
        }
        private void ChbxTpIsActivationTpAtOnce_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetTpActivetionControl(true);
        }
        /// <summary>
        /// false locks the TP activation: activation type set to index 0, its combo and price box
        /// disabled, and spread type reset to 0 unless it is 1; under stop type 1 the TP price
        /// combo is also fixed at index 1. true re-enables the activation combo and box, and under
        /// stop type 1 selects TP price index 3 and enables that combo; spread type is left alone.
        /// </summary>
        private void SetTpActivetionControl(bool tmp)
        {
            if (!tmp)
            {
                #region Выключили создание сразу

                if (CmbxTypeStop.SelectedIndex == 1)
                {
                    // 01 is the integer literal 1.
                    CmbxTpTypePrice.SelectedIndex = 01;
                    CmbxTpTypePrice.IsEnabled = false;
                }

                CmbxTpActivationPriceType.SelectedIndex = 0;
                CmbxTpActivationPriceType.IsEnabled = false;
                TxbxTpActivationPrice.IsEnabled = false;

                if (CmbxTpSpredType.SelectedIndex != 1)
                    CmbxTpSpredType.SelectedIndex = 0;

                #endregion
            }
            else
            {
                #region Включаем мгновенное создание

                if (CmbxTypeStop.SelectedIndex == 1)
                {
                    CmbxTpTypePrice.SelectedIndex = 3;
                    CmbxTpTypePrice.IsEnabled = true;
                }

                CmbxTpActivationPriceType.IsEnabled = true;
                TxbxTpActivationPrice.IsEnabled = true;

                #endregion
            }
        }

        /// <summary>
        /// The SL market-spread checkbox drives the TP spread controls through SetTlSpredControl:
        /// checked passes true, unchecked passes false.
        /// </summary>
        private void ChbxSlSpredMarket_OnChecked(object sender, RoutedEventArgs e)
        {
            SetTlSpredControl(true);
        }
        private void ChbxSlSpredMarket_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetTlSpredControl(false);
        }
        /// <summary>
        /// true forces TP spread type 0, locks it and the spread box, and under stop type 1 checks
        /// and locks the market-order checkbox. false also sets spread type 0 but unlocks both.
        /// Under stop type 1 it then re-enables the market-order checkbox for a real stop, or
        /// unchecks it otherwise, leaving its enabled state as it was.
        /// </summary>
        private void SetTlSpredControl(bool tmp)
        {
            if (tmp)
            {
                #region Вкл. Market спред

                CmbxTpSpredType.SelectedIndex = 0;
                CmbxTpSpredType.IsEnabled = false;
                TxbxTpSpred.IsEnabled = false;

                if (CmbxTypeStop.SelectedIndex == 1)
                {
                    ChbxTpSperdIsMarketOrder.IsChecked = true;
                    ChbxTpSperdIsMarketOrder.IsEnabled = false;
                }
                #endregion
            }
            else
            {
                #region Выкл. Market спред / Включаем отступ

                CmbxTpSpredType.SelectedIndex = 0;
                CmbxTpSpredType.IsEnabled = true;
                TxbxTpSpred.IsEnabled = true;

                if (CmbxTypeStop.SelectedIndex == 1)
                {
                    // IsRealStop comes from the working model, so LoadInitialSettings must have
                    // run first.
                    if (_stopOrderSetting.IsRealStop)
                        ChbxTpSperdIsMarketOrder.IsEnabled = true;
                    else
                        ChbxTpSperdIsMarketOrder.IsChecked = false;
                }

                #endregion
            }
        }

        #endregion
        #region ADD_Tests
        /// <summary>
        /// Checked and Unchecked both go through SetControlCloseTimePozAfterOpen, which sets
        /// IsChecked to the value it already has.
        /// </summary>
        private void ChbxCloseTimePozAfterOpen_OnChecked(object sender, RoutedEventArgs e)
        {
            SetControlCloseTimePozAfterOpen(true);
        }
        private void ChbxCloseTimePozAfterOpen_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetControlCloseTimePozAfterOpen(false);
        }
        /// <summary>
        /// Also sets IsChecked, which raises Checked or Unchecked only on a change. The handler
        /// calls back here with the same value, so the calls stop after one round. The tooltip
        /// shows CloseTimePozAfterOpenValueMin from the deferred-close model, or 0 with no model.
        /// </summary>
        public void SetControlCloseTimePozAfterOpen(bool isEnabled)
        {
            ChbxCloseTimePozAfterOpen.IsChecked = isEnabled;
            TxbxCloseTimePozAfterOpen.IsEnabled = isEnabled;

            var n = (_postonedCloseOrders?.CloseTimePozAfterOpenValueMin ?? 0).ToString();
            // Example: with CloseTimePozAfterOpenValueMin 5, the tooltip reads "Минимальное
            // значение = 5" when enabled and "целое число > 5" when disabled.
            TxblCloseTimePozAfterOpen1.ToolTip = isEnabled
                                                     ? "Минимальное значение = " + n
                                                     : "целое число > " + n;

        }

        /// <summary>
        /// Проверяем, есть ли у скрипта тип стопа
        /// </summary>
        public bool CheckParamStop(string classCode)
        {
            // Splits the script text on '\n' and returns at the first line containing
            // "k.SetTypeOfStopOrder", an ordinal, case-sensitive match. The result is then whether
            // the text has more than one line, so "x\nk.SetTypeOfStopOrder(a)" gives true, while
            // that call alone on one line gives false. No match, including for an empty string,
            // gives false.
            var array = classCode.Split('\n');

            foreach (var s in array)
            {
                if (s.Contains("k.SetTypeOfStopOrder"))
                {
                    return (array.Length > 1);
                }
            }

            return false;
        }
        private void ChbxCloseTimePozAfterOpen_Click(object sender, RoutedEventArgs e)
        {
            // A null (indeterminate) IsChecked disables the box, the same as false; the click then
            // raises OnChangeParamStop.
            TxbxCloseTimePozAfterOpen.IsEnabled = ChbxCloseTimePozAfterOpen.IsChecked != null &&
                                                  (bool)ChbxCloseTimePozAfterOpen.IsChecked;
            Raise_ChangeParamStop();
        }

        /// <summary>
        /// Sets only the real-stop checkbox. The working model's IsRealStop, which
        /// SetTlSpredControl reads, is not changed here.
        /// </summary>
        public void SetRealStop(bool isRealStop)
        {
            ChbxIsRealStop.IsChecked = isRealStop;
        }

        #endregion
    }
}
