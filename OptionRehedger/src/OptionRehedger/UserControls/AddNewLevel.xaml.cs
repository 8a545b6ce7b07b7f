using System;
using System.Collections.Generic;
using System.Windows;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;

namespace OptionRehedger.UserControls
{
    public partial class AddNewLevel
    {
        private LevelHedg _level;

        public AddNewLevel(LevelHedg level)
        {
            InitializeComponent();
            _level = level;

            // The stored operation must match one of these strings exactly to be selected on
            // reopen, and Save compares against the same literals: the values the level panel
            // writes and the robot's logic reads (BUY/SELL).
            CmbxOperation.ItemsSource = new List<string> { "BUY", "SELL" };
            // Buy is the default when the level has no saved operation; a non-empty saved value
            // overrides it.
            CmbxOperation.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(level.Operation))
                CmbxOperation.SelectedItem = level.Operation;

            TxbxLevel.Text = level.Level.ToString();
            TxbxLevelProfit.Text = level.LevelProfit.ToString();
            TxbxLevelStop.Text = level.LevelStop.ToString();
            TxbxQty.Text = level.Quantity.ToString();

            CmbxTypeOrder.ItemsSource = new List<string> { "Лимитная", "Стоп" };
            // A limit order is the default when no order type is stored.
            CmbxTypeOrder.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(level.TypeOrder))
                CmbxTypeOrder.SelectedItem = level.TypeOrder;

            TxbxLevelAction.Text = level.LevelAction.ToString();
            TxbxLevelCurAction.Text = level.LevelCurAction.ToString();
            ChbxCreateLevel.IsChecked = level.LevelCreate;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var levelSteep = ConfigTermins.ConvertToDoubleMy(TxbxLevelProfit.Text);
                var level = ConfigTermins.ConvertToDoubleMy(TxbxLevel.Text);

                // The estimated price, quantity and order price must all be above zero; the stop
                // price is not checked here.
                if (level <= 0 || Convert.ToDouble(TxbxQty.Text) <= 0 || levelSteep <= 0)
                {
                    new DialogMessage("Задайте цену!", "Внимание");
                    return;
                }

                // For a buy level, the take-profit must be strictly above the level. For
                // example, with a level of 100, 105 is accepted and 100 is rejected.
                if (CmbxOperation.SelectedItem.ToString() == "BUY")
                {
                    if (levelSteep <= level)
                    {
                        new DialogMessage("Для реализации цена должна быть больше расчетной", "Внимание");
                        return;
                    }
                }
                else if (CmbxOperation.SelectedItem.ToString() == "SELL")
                {
                    // For a sell level, the take-profit must be strictly below the level.
                    // For example, with a level of 100, 95 is accepted.
                    if (levelSteep >= level)
                    {
                        new DialogMessage("Для выкупа цена должна быть меньше расчетной", "Внимание");
                        return;
                    }
                }

                var levelStop = ConfigTermins.ConvertToDoubleMy(TxbxLevelStop.Text);
                var quantity = Convert.ToDouble(TxbxQty.Text);
                var levelAction = Convert.ToInt32(TxbxLevelAction.Text);
                var levelCurAction = Convert.ToInt32(TxbxLevelCurAction.Text);

                // The passed level object is written only after all price checks pass.
                _level.Level = level;
                _level.LevelProfit = levelSteep;
                _level.LevelStop = levelStop;
                _level.Quantity = quantity;
                _level.LevelAction = levelAction;
                _level.LevelCurAction = levelCurAction;
                _level.TypeOrder = CmbxTypeOrder.SelectedItem.ToString();
                _level.Operation = CmbxOperation.SelectedItem.ToString();
                // An unset (null) check state is stored as false.
                _level.LevelCreate = Convert.ToBoolean(ChbxCreateLevel.IsChecked);

                // The true result tells the caller the level was edited.
                DialogResult = true;
                Close();

            }
            catch (Exception)
            {
                new DialogMessage("Проверьте введенные значения!", "Внимание");
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
