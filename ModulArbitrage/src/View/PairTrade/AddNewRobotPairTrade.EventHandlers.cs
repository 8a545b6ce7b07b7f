/*
 * Event handlers and helpers for a WPF window that sets up a pair-trade robot. The combo boxes
 * cascade: a class code fills the instrument list, an instrument sets the minimum step on
 * StopsView, and a timeframe type fills the compress types, whose choice then fills the compress
 * values. An account choice stores clientCode and pendingText, which the position size dialog
 * receives later. That dialog edits the shared PositionSize model, and RefreshPositionSizeText
 * then writes its summary. On OK or closing, the template handlers are detached, while
 * BuildRobotFromTemplate builds a robot by reflecting over the fields of LogicPairTrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using BelbeNor.Config;
using BelbeNor.Table;
using Adapter;
using DralaTec.Indicators;
using DralaTec.Model;
using static DralaTec.Model.ModelsForRobots.TemplateModel;
using DralaTec.Model.Portfels;
using ModulArbitrage.Logic;
using ModulSolution.Model;
using ModulSolution.View;
using BelbeNor;

namespace ModulArbitrage.View.PairTrade
{
    /// <summary>
    /// Логика взаимодействия для AddNewRobotPairTrade.xaml
    /// </summary>
    public partial class AddNewRobotPairTrade : Window
    {
        #region Method

        /// <summary>
        /// Equal strings, including two nulls, give false. Otherwise the window's Tag is set to
        /// true and the result is true.
        /// </summary>
        private bool IsMatch(string client, string instrument)
        {
            if (client == instrument) return false;

            Tag = true;
            return true;
        }

        /// <summary>
        /// Each entry is compared with the GetHashCode of the two labels, and a match turns that
        /// label OrangeRed and shows its error text. Entries that match neither label are ignored,
        /// and earlier highlights are not reset here.
        /// </summary>
        private void ShowErrorFields(List<int> wrongFields)
        {
            foreach (var hash in wrongFields)
            {
                if (TxblTypeClientCode.GetHashCode() == hash)
                {
                    TxblTypeClientCode.Foreground = Brushes.OrangeRed;
                    TxblTypeClientCodeError.Visibility = Visibility.Visible;
                }

                if (TxblTypeInstrument.GetHashCode() == hash)
                {
                    TxblTypeInstrument.Foreground = Brushes.OrangeRed;
                    TxblTypeInstrumentError.Visibility = Visibility.Visible;
                }
            }
        }

        private void OnClassCodeChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null) return;
            if (comboBox.SelectedItem == null) return;

            // The instrument codes for the chosen class code are sorted ascending before binding,
            // and the first code becomes the selection.
            var list = terminals.GetSeccodeList(comboBox.SelectedItem.ToString());
            CmbxTypeInstrument.ItemsSource = list.OrderBy(x => x);
            CmbxTypeInstrument.SelectedIndex = 0;
        }

        private void OnAccountSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var poolComboBox = sender as ComboBox;
            if (poolComboBox == null) return;
            if (poolComboBox.SelectedItem == null) return;

            // Only AccountsPair items are forwarded, and any other item type is ignored without
            // notice.
            if (poolComboBox.SelectedItem is AccountsPair)
            {
                var client = poolComboBox.SelectedItem as AccountsPair;
                LoadAccountCodes(client);
            }
        }

        private void LoadAccountCodes(AccountsPair client)
        {
            // Both fields are read later by OnPositionSizeClick, where a non-null pendingText
            // decides whether the account codes go to the dialog.
            clientCode = (string)GetPairAccount(client);
            pendingText = (string)GetPairClientCode(client);
        }

        /// <summary>
        /// Null means not yet loaded. Both OnPositionSizeClick and RefreshPositionSizeText fill it
        /// on first use from robotModel through CloneConfigValue.
        /// </summary>
        private PositionSizeModel PositionSize
        {
            get
            {
                return positionSize;
            }
            set
            {
                positionSize = value;
            }
        }

        private void OnPositionSizeClick(object sender, RoutedEventArgs e)
        {
            if (PositionSize == null)
            {
                PositionSize = (PositionSizeModel)CloneConfigValue(GetPosSize(robotModel));
            }

            ModulSolution.View.PositionSize positionSizeWindow;

            // Only pendingText is checked. Without an account choice, empty strings replace both
            // codes.
            if (pendingText != null)
            {
                positionSizeWindow = new ModulSolution.View.PositionSize(
                    PositionSize,
                    terminals,
                    (PortfelMoneyModel)GetPortfolioMoney(robotModel),
                    pendingText,
                    clientCode,
                    true);
            }
            else
            {
                positionSizeWindow = new ModulSolution.View.PositionSize(
                    PositionSize,
                    terminals,
                    (PortfelMoneyModel)GetPortfolioMoney(robotModel),
                    "",
                    "",
                    true);
            }

            // ShowDialog blocks until the dialog closes, so the refresh reads whatever the dialog
            // left in the PositionSize object it was given.
            positionSizeWindow.ShowDialog();
            RefreshPositionSizeText();
        }

        private void RefreshPositionSizeText()
        {
            if (PositionSize == null)
            {
                PositionSize = (PositionSizeModel)CloneConfigValue(GetPosSize(robotModel));
            }

            // The four checks run in order and each one overwrites the text. If several flags are
            // set, the percent-of-deposit text wins, and if none is set, the text stays unchanged.
            if (ReadIsFixContract(PositionSize))
            {
                TxbxPosSize.Text = StringLookup.ResourceStrings.pZ0Ujplrmx(5352) + ReadFixContract(PositionSize);
            }

            if (ReadIsFixSumm(PositionSize))
            {
                TxbxPosSize.Text = StringLookup.ResourceStrings.pZ0Ujplrmx(5384) + ReadFixSumm(PositionSize);
            }

            if (ReadIsFromScript(PositionSize))
            {
                TxbxPosSize.Text = StringLookup.ResourceStrings.pZ0Ujplrmx(5414);
            }

            if (ReadIsPercentsOfDeposit(PositionSize))
            {
                TxbxPosSize.Text = StringLookup.ResourceStrings.pZ0Ujplrmx(5482) + ReadPercentsOfDeposit(PositionSize)
                    + StringLookup.ResourceStrings.pZ0Ujplrmx(5528);
            }
        }

        private void OnInstrumentChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem == null) return;
            if (string.IsNullOrEmpty(((ComboBox)sender).SelectedItem.ToString())) return;

            ISecurity security = null;

            // The lookup pairs the chosen instrument with the current class code, so a class code
            // must already be selected here.
            security = (ISecurity)LookupSecurity(terminals, ((ComboBox)sender).SelectedItem.ToString(), 
                CmbxTypeClassCode.SelectedItem.ToString());

            // If no security is found, StopsView keeps its previous minimum step.
            if (security == null) return;
            ApplyMinStep(StopsView, GetMinStep(security));
        }

        private void OnTimeframeTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = (ComboBox)sender;

            // A null selection or the not-used type disables the compress group and the timeframe
            // input, then returns.
            if (comboBox.SelectedItem == null ||
                comboBox.SelectedItem.ToString().Equals(CfgBelbeNor.TypeTimeFrameNotUse))
            {
                GpbxCompress.IsEnabled = false;
                TxblTimeframe.IsEnabled = false;
                TxbxTimeframe.IsEnabled = false;
                return;
            }

            GpbxCompress.IsEnabled = true;
            FillCompressTimeframes(comboBox.SelectedItem.ToString(), null);
            TxblTimeframe.IsEnabled = true;
            TxbxTimeframe.IsEnabled = true;
        }

        /// <summary>
        /// Builds the compress types from Ticks up to and including the input unit. Ticks or
        /// Seconds give only Ticks, Minutes gives Ticks and Minutes, Week gives four entries, and
        /// any other value gives all five.
        /// </summary>
        private void FillCompressTimeframes(string input, string value)
        {
            var comboboxValue = new List<string>
            {
                CfgBelbeNor.TypeTimeFrameTicks
            };

            if (input != CfgBelbeNor.TypeTimeFrameTicks && input != CfgBelbeNor.TypeTimeFrameSeconds)
            {
                comboboxValue.Add(CfgBelbeNor.TypeTimeFrameMinutes);

                if (input != CfgBelbeNor.TypeTimeFrameMinutes)
                {
                    comboboxValue.Add(CfgBelbeNor.TypeTimeFrameDays);

                    if (input != CfgBelbeNor.TypeTimeFrameDays)
                    {
                        comboboxValue.Add(CfgBelbeNor.TypeTimeFrameWeek);

                        if (input != CfgBelbeNor.TypeTimeFrameWeek)
                        {
                            comboboxValue.Add(CfgBelbeNor.TypeTimeFrameMonth);
                        }
                    }
                }
            }

            // The old index is kept only if the new list still holds it. For example, index 3
            // (Week) followed by a switch to Minutes, a two-item list, resets to 0, and index 0 or
            // -1 also selects 0.
            var index = CmbxTypeTimeframeCompress.SelectedIndex;
            CmbxTypeTimeframeCompress.ItemsSource = comboboxValue;

            if (CmbxTypeTimeframeCompress.Items.Count - 1 < index || index <= 0)
            {
                CmbxTypeTimeframeCompress.SelectedIndex = 0;
                return;
            }

            CmbxTypeTimeframeCompress.SelectedIndex = index;
        }

        private void OnCompressChecked(object sender, RoutedEventArgs e)
        {
            GridCompress.IsEnabled = true;
        }

        private void OnCompressUnchecked(object sender, RoutedEventArgs e)
        {
            GridCompress.IsEnabled = false;
        }

        private void OnCompressTimeframeTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            List<int> enterValue;

            // This is set before the null check, so a null selection leaves the value box
            // read-only.
            CmbxTimeframeCompress.IsReadOnly = true;

            var select = (ComboBox)sender;
            if (select.SelectedItem == null) return;

            // Any type other than Minutes allows only the value 1 and stays read-only.
            if (!select.SelectedItem.ToString().Equals(CfgBelbeNor.TypeTimeFrameMinutes))
            {
                enterValue = new List<int> { 1 };
                CmbxTimeframeCompress.ItemsSource = enterValue;
                CmbxTimeframeCompress.SelectedIndex = 0;
                
                return;
            }

            enterValue = new List<int>
            {
                1,
                5,
                10,
                15,
                30,
                60,
                120,
                240
            };

            // For Minutes, the presets can be picked or overridden by typing, since the box is
            // editable.
            CmbxTimeframeCompress.IsReadOnly = false;

            CmbxTimeframeCompress.ItemsSource = enterValue;
            CmbxTimeframeCompress.SelectedIndex = 0;
        }

        private void OnTimeframeTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void ExchangeTemplates()
        {
            // Both handlers are detached from the templates for the robot's order open/close type,
            // wrapped in new delegates over this window's methods.
            UnsubscribeExportTemplate(GetTemplates(GetOrderOpenCloseType(robotModel)),
                new ExportTemplate(BuildRobotFromTemplate));
            UnsubscribeImportTemplate(GetTemplates(GetOrderOpenCloseType(robotModel)),
                new ImportTemplate(OnTemplateImported));
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            ExchangeTemplates();
            // Close raises Closing, so OnWindowClosing runs ExchangeTemplates on this path as
            // well.
            Close();
        }

        // Событие при закрытии формы.
        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExchangeTemplates();
        }

        private void OnTemplateImported(string textBody)
        {

        }

        //Создание объекта типа 'BaseRobotModel'
        private void BuildRobotFromTemplate(string templateText)
        {
            //Создания объекта робота
            var robot = new BaseRobotModel();
            // Creates a robot with a LogicPairTrade script and scans the script's public fields by
            // reflection to collect indicators and optimization parameters.
            SetScriptRobot(robot, new LogicPairTrade());

            foreach (var item in GetScriptRobot(robot).GetType().GetFields())
            {
                var value = ReadFieldValue(item, GetScriptRobot(robot));

                // Each indicator parameter gets the robot's instrument, its interval only when the
                // timeframe is above zero, the timeframe type, and the field name as its control
                // name. It is then added to IndicatorsRobot as AbstractIndicators.
                if (value is CreateInidicator)
                {
                    var indicator = value as CreateInidicator;

                    SetIndicatorSymbol(GetIndicatorParam(indicator), GetInstrument(robot));

                    if (GetTimeframe(robot) > 0)
                    {
                        SetIndicatorInterval(GetIndicatorParam(indicator), GetTimeframe(robot));
                    }

                    SetIndicatorTypeInterval(GetIndicatorParam(indicator), GetTypeTimeframe(robot));
                    SetIndicatorControlName(GetIndicatorParam(indicator), GetMemberName(item));
                    robot.IndicatorsRobot.Add((AbstractIndicators)GetIndicatorParam(indicator));
                }

                // ParamOptimization values are added as they are, and other field values are
                // skipped.
                if (!(value is ParamOptimization)) continue;

                var paramOptimization = value as ParamOptimization;
                robot.ParamOptimizationsRobot.Add(paramOptimization);
            }

            // Settings are applied only after all fields are collected, and then the robot is
            // saved with the template text under the strategy's directory.
            ApplyRobotSettings(robot);
            SaveTemplateData(robot, GetStrategyPathDir(strategyItem), templateText);
        }

        #endregion Method
    }
}
