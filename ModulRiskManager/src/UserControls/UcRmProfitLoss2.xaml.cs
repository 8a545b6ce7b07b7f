/*
 * Shows a robot's risk conditions on a form and writes the edited values back into them. The five
 * handled conditions are drawdown, profit, minimum money on account, profit defense and trailing
 * profit. LoadParam copies each RiskModel in robot.RiskRobotModel.Conditions, matched by Name,
 * into text boxes, check boxes and combo boxes. SaveParam first adds five default conditions when
 * that list is empty, then overwrites every matching condition from the form. All numeric text
 * goes through ParseDouble, which accepts a comma or a dot as decimal separator and keeps the
 * previous value when the text does not parse. The two combo-box handlers only relabel captions
 * with a rubles or points suffix.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.Config;
using ModulRiskManager.Config;

namespace ModulRiskManager.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcRmProfitLoss2.xaml
    /// </summary>
    public partial class UcRmProfitLoss2 : UserControl
    {
        /// <summary>
        /// The combo boxes exist only after InitializeComponent, so they are filled afterwards.
        /// Each gets a single item and index 0, which makes SelectedItem non-null for the ToString
        /// calls in SaveParam.
        /// </summary>
        public UcRmProfitLoss2()
        {
            InitializeComponent();
            CmbxTypeCalcProfit.ItemsSource = new[] { CfgBelbeNor.RiskTypePointChangeRubles };
            CmbxTypeCalcProfit.SelectedIndex = 0;
            CmbxTypeCalcDd.ItemsSource = new[] { CfgBelbeNor.RiskTypePointChangeRubles };
            CmbxTypeCalcDd.SelectedIndex = 0;
        }

        //  Метод служит для   меняет    представление  на    форме    в  зависимости   от   робота передоваемог
        public void LoadParam(BaseRobotModel robot)
        {
            // Conditions are matched by Name only, and names outside the five constants are
            // skipped. If two conditions share a name, the later one in the list is what the form
            // ends up showing.
            foreach (RiskModel condition in robot.RiskRobotModel.Conditions)
            {
                switch (condition.Name)
                {
                    case string name when name == CfgModulRm.MainRiskTrelling:
                        {
                            // ToString uses the current culture, so a value such as 1.5 may appear
                            // as "1,5"; ParseDouble reads either form back.
                            TxbxTrallingProfitTypeCalcOtstup.Text = condition.Change.ToString();
                            TxbxTrallingProfitTypeCalcActivation.Text = condition.ConditionActivation.ToString();
                            ChbxActiveTrallingProfit.IsChecked = condition.IsUse;
                            break;
                        }
                    case string name when name == CfgModulRm.MainRiskProfit:
                        {
                            CmbxTypeCalcProfit.SelectedItem = condition.TypePointChange;
                            TxbxProfit.Text = condition.Change.ToString();
                            break;
                        }
                    case string name when name == CfgModulRm.MainRiskDefenseProfit:
                        {

                            TxbxDefendProfitOtstup.Text = condition.Change.ToString();
                            TxbxDefendProfitActivation.Text = condition.ConditionActivation.ToString();
                            ChbxActiveDefenseProfit.IsChecked = condition.IsUse;
                            break;
                        }
                    case string name when name == CfgModulRm.MainRiskDd:
                        {

                            CmbxTypeCalcDd.SelectedItem = condition.TypePointChange;
                            TxbxDdBlock.Text = condition.Change.ToString();
                            break;
                        }
                    // The money-on-account block shows only the value, with no check box or type
                    // selector on the form.
                    case string name when name == CfgModulRm.MainRiskMoneyOnAccount:
                        {
                            TxbxMinLevelMoneyOnAccount.Text = condition.Change.ToString();
                            break;
                        }
                }
            }
        }

        //  Метод сохраняет    настройки    робота    из    формы    по    тому   какие   блоки     на   форме   включены

        public void SaveParam(BaseRobotModel robot)
        {
            // Defaults are seeded only for a completely empty list; a list that already holds some
            // conditions gets no missing entries added.
            if (robot.RiskRobotModel.Conditions.Count == 0)
            {
                // A text that does not parse gives 0 here, since the fallback is default(double).
                // IsUse set to true on this and the next two conditions is recomputed from the
                // value by the loop below.
                robot.RiskRobotModel.Conditions.Add(new RiskModel
                {
                    IsUse = true,
                    Name = CfgModulRm.MainRiskDd,
                    Change = ParseDouble(TxbxDdBlock.Text, default(double)),
                    TypePointChange = CmbxTypeCalcDd.SelectedItem.ToString(),
                    Action = CfgBelbeNor.RiskTypeActionStopEndDay,
                    TimeEdnRisk = new DateTime(2017, 1, 1, 23, 59, 59),
                    TypeRisk = CfgBelbeNor.RiskTypeDrowDawnFact,
                    ClosePosAndKillOrders = true,
                    ActionString = CfgBelbeNor.RiskTypeDrowDawnFact
                });
                robot.RiskRobotModel.Conditions.Add(new RiskModel
                {
                    IsUse = true,
                    Name = CfgModulRm.MainRiskProfit,
                    Change = ParseDouble(TxbxProfit.Text, default(double)),
                    TypePointChange = CmbxTypeCalcProfit.SelectedItem.ToString(),
                    Action = CfgBelbeNor.RiskTypeActionStopEndDay,
                    TimeEdnRisk = new DateTime(2017, 1, 1, 23, 59, 59),
                    TypeRisk = CfgBelbeNor.RiskTypeProfitFact,
                    ClosePosAndKillOrders = true,
                    ActionString = CfgBelbeNor.RiskTypeProfitFact
                });
                // Money on account has no type selector of its own, so it takes the profit combo
                // box's type.
                robot.RiskRobotModel.Conditions.Add(new RiskModel
                {
                    IsUse = true,
                    Name = CfgModulRm.MainRiskMoneyOnAccount,
                    Change = ParseDouble(TxbxMinLevelMoneyOnAccount.Text, default(double)),
                    TypePointChange = CmbxTypeCalcProfit.SelectedItem.ToString(),
                    Action = CfgBelbeNor.RiskTypeActionStopEndDay,
                    TimeEdnRisk = new DateTime(2017, 1, 1, 23, 59, 59),
                    TypeRisk = CfgBelbeNor.RiskTypeDdByAccount,
                    ClosePosAndKillOrders = true,
                    ActionString = CfgBelbeNor.RiskTypeDdByAccount
                });
                // Convert.ToBoolean turns a null IsChecked (an indeterminate check box) into
                // false, so the condition starts disabled.
                robot.RiskRobotModel.Conditions.Add(new RiskModel
                {
                    IsUse = Convert.ToBoolean(ChbxActiveDefenseProfit.IsChecked),
                    Name = CfgModulRm.MainRiskDefenseProfit,
                    Change = ParseDouble(TxbxDefendProfitOtstup.Text, default(double)),
                    ConditionActivation = ParseDouble(TxbxDefendProfitActivation.Text, default(double)),
                    TypePointChange = CmbxTypeCalcProfit.SelectedItem.ToString(),
                    Action = CfgBelbeNor.RiskTypeActionStopEndDay,
                    TimeEdnRisk = new DateTime(2017, 1, 1, 23, 59, 59),
                    TypeRisk = CfgBelbeNor.RiskTypeDefenseProfitFact,
                    ClosePosAndKillOrders = true,
                    ActionString = CfgBelbeNor.RiskTypeDefenseProfitFact
                });
                robot.RiskRobotModel.Conditions.Add(new RiskModel
                {
                    IsUse = Convert.ToBoolean(ChbxActiveTrallingProfit.IsChecked),
                    Name = CfgModulRm.MainRiskTrelling,
                    Change = ParseDouble(TxbxTrallingProfitTypeCalcOtstup.Text, default(double)),
                    ConditionActivation = ParseDouble(TxbxTrallingProfitTypeCalcActivation.Text, default(double)),
                    TypePointChange = CmbxTypeCalcProfit.SelectedItem.ToString(),
                    Action = CfgBelbeNor.RiskTypeActionStopEndDay,
                    TimeEdnRisk = new DateTime(2017, 1, 1, 23, 59, 59),
                    TypeRisk = CfgBelbeNor.RiskTypeTrallingProfitFact,
                    ClosePosAndKillOrders = true,
                    ActionString = CfgBelbeNor.RiskTypeTrallingProfitFact
                });
            }


            // This pass also runs right after seeding; the text is then parsed again with the
            // value just stored as fallback, so the result is the same. For an existing condition,
            // unparsable text such as "abc" leaves the stored Change untouched.
            foreach (RiskModel condition in robot.RiskRobotModel.Conditions)
                switch (condition.Name)
                {
                    case string name when name == CfgModulRm.MainRiskTrelling:
                        {
                            condition.Change = ParseDouble(TxbxTrallingProfitTypeCalcOtstup.Text, condition.Change);
                            condition.TypePointChange = CmbxTypeCalcProfit.SelectedItem.ToString();
                            condition.ConditionActivation = ParseDouble(TxbxTrallingProfitTypeCalcActivation.Text, condition.ConditionActivation);
                            condition.IsUse = Convert.ToBoolean(ChbxActiveTrallingProfit.IsChecked);
                            break;
                        }
                    case string name when name == CfgModulRm.MainRiskDd:
                        {
                            // The drawdown block reads its own combo box, unlike the trailing and
                            // defense blocks, which reuse the profit type.
                            condition.TypePointChange = CmbxTypeCalcDd.SelectedItem.ToString();
                            condition.Change = ParseDouble(TxbxDdBlock.Text, condition.Change);
                            // The drawdown check uses Math.Abs, so it counts as active for a
                            // negative limit as well: -5000 gives 5000 > MyEpsilon, giving true,
                            // while 0 gives false.
                            condition.IsUse = Math.Abs(condition.Change) > CfgBelbeNor.MyEpsilon;
                            break;
                        }
                    case string name when name == CfgModulRm.MainRiskDefenseProfit:
                        {
                            condition.ConditionActivation = ParseDouble(TxbxDefendProfitActivation.Text, condition.ConditionActivation);
                            condition.Change = ParseDouble(TxbxDefendProfitOtstup.Text, condition.Change);
                            condition.TypePointChange = CmbxTypeCalcProfit.SelectedItem.ToString();
                            condition.IsUse = Convert.ToBoolean(ChbxActiveDefenseProfit.IsChecked);
                            break;
                        }
                    case string name when name == CfgModulRm.MainRiskMoneyOnAccount:
                        {
                            condition.Change = ParseDouble(TxbxMinLevelMoneyOnAccount.Text, condition.Change);
                            // Unlike drawdown, this needs a strictly positive value: -100 or 0
                            // leaves the condition disabled.
                            condition.IsUse = condition.Change > CfgBelbeNor.MyEpsilon;
                            break;
                        }
                    case string name when name == CfgModulRm.MainRiskProfit:
                        {
                            // An empty profit box keeps the old Change, so clearing the text does
                            // not switch the condition off; entering 0 does.
                            condition.Change = ParseDouble(TxbxProfit.Text, condition.Change);
                            condition.TypePointChange = CmbxTypeCalcProfit.SelectedItem.ToString();
                            condition.IsUse = condition.Change > CfgBelbeNor.MyEpsilon;
                            break;
                        }
                }
        }

        #region Utils

        /// <summary>
        /// The text is trimmed and commas become dots before parsing with the invariant culture and
        /// NumberStyles.Float. Float allows a sign, a decimal point and an exponent but no group
        /// separators. So "1,5" gives 1.5, while "1 000" and "1,000.5" (turned into "1.000.5") both
        /// fail and return the fallback, as does null.
        /// </summary>
        private static double ParseDouble(string text, double fallback)
        {
            double value;
            if (text != null && double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float,
                    CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return fallback;
        }

        #region Метод устанавливает тип в блоках

        /// <summary>
        /// Events from a sender that is not a ComboBox, or with no selected item (for example when
        /// the selection is cleared), change no captions.
        /// </summary>
        private void CmbxTypeCalcProfit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (comboBox.SelectedItem != null)
                {
                    SetTypeToControl(comboBox.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Добавляет к необходимым полям типы
        /// </summary>
        /// <param name="type"></param>
        private void SetTypeToControl(string type)
        {
            // Any type other than the rubles constant is labelled as points, including an unknown
            // string.
            type = type == CfgBelbeNor.RiskTypePointChangeRubles ? "(Руб.)" : "(Пункт.)";
            // "\n\r" splits this caption over two lines.
            TxblDefenseProfitOtstup.Text = "Отступ от \n\rлучшего" + type;
            TxblProfit.Text = "Профит" + type;
            TxblTrallingProfitOtstup.Text = "Трейлинг" + type;
            TxblDefenseProfitActivation.Text = "Защита" + type;
            TxblPriceActivationTrallingProfit.Text = "Защита" + type;
        }

        /// <summary>
        /// Works the same way as the profit handler, but relabels only the drawdown caption.
        /// </summary>
        private void CmbxTypeCalcDd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (comboBox.SelectedItem != null)
                {
                    SetTypeToControlDd(comboBox.SelectedItem.ToString());
                }
            }
        }
        #endregion


        /// <summary>
        /// Добавляет к необходимым полям типы
        /// </summary>
        /// <param name="type"></param>

        private void SetTypeToControlDd(string type)
        {
            // Only the drawdown caption follows this combo box; the other captions follow the
            // profit combo box.
            type = type == CfgBelbeNor.RiskTypePointChangeRubles ? "(Руб.)" : "(Пункт.)";
            TxblDd.Text = "Просадка" + type;
        }



        #endregion
    }
}
