/*
 * Builds a sorted list of distinct, uppercased symbols from the terminal's share positions and
 * lets the user pick one. If a currency is passed in, it is preselected. Accept writes the choice
 * to Tag for the caller, and Cancel closes without setting it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Adapter;

namespace ModulRebalance.View.StatisticMoney
{
    /// <summary>
    /// Логика взаимодействия для AddCurrencyStatistic.xaml
    /// </summary>
    public partial class AddCurrencyStatistic
    {
        public AddCurrencyStatistic(string currency, AllTerminals term)
        {
            InitializeComponent();

            // Removes duplicates while ignoring case, for example "sber", "SBER", "gazp" become
            // "SBER", "GAZP", which sort to "GAZP", "SBER".
            var temp = new List<string>();
            foreach (var item in term.PositionSharesList)
            {
                if (temp.Count == 0)
                {
                    temp.Add(item.Symbol.ToUpper());
                    continue;
                }
                var flagAdded = true;
                foreach (string shares in temp)
                    if (shares.ToUpper() == item.Symbol.ToUpper())
                    { flagAdded = false; break; }

                if (flagAdded)
                    temp.Add(item.Symbol.ToUpper());
            }
            temp.Sort();

            CmbxCurrency.ItemsSource = temp;
            CmbxCurrency.SelectedIndex = 0;

            // Проверка наличия тега
            if (string.IsNullOrEmpty(currency))
                return;

            // Selection matches by string equality, and every entry is uppercase, so a lowercase
            // currency will not be found here.
            CmbxCurrency.SelectedItem = currency;
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, Accept leaves the dialog open, and only a real choice sets
            // Tag and closes.
            if (CmbxCurrency.SelectedItem != null)
            {
                Tag = CmbxCurrency.SelectedItem.ToString();
                Close();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
