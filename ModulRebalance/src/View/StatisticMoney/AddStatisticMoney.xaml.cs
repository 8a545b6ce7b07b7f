/*
 * Edits one money-statistics record in a WPF dialog: its name, its currency list and its account
 * list. The constructor copies the record's lists into local collections, so changes made in the
 * list boxes reach the record only on Accept. Add and edit actions open a child dialog and read
 * the chosen value from that dialog's Tag. After each change, the list box is rebound to a freshly
 * sorted view. IsEdit stays true while the dialog is open and is cleared on accept or on any
 * close.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Adapter;

namespace ModulRebalance.View.StatisticMoney
{
  /// <summary>
  ///   Логика взаимодействия для AddStatisticMoney.xaml
  /// </summary>
  public partial class AddStatisticMoney : Window
  {
    /// <summary>
    /// The record being edited; its name and lists are written back only in ButtonAccept_Click.
    /// </summary>
    private ModulRebalance.Models.StatisticMoney.StatMoneyAccountModel _stat;
    private AllTerminals _term;
    /// <summary>
    /// Working copies of the record's lists. The list boxes are bound to OrderBy queries over them,
    /// and those queries raise no change notifications, so every handler reassigns ItemsSource
    /// after changing a collection.
    /// </summary>
    private ObservableCollection<string> _currency = new ObservableCollection<string>();
    private ObservableCollection<string> _account = new ObservableCollection<string>();

    public AddStatisticMoney()
    {
      InitializeComponent();
    }

    public AddStatisticMoney(ModulRebalance.Models.StatisticMoney.StatMoneyAccountModel stat, AllTerminals all)
    {
      InitializeComponent();
      this._stat = stat;
      this._term = all;
      // Marks the record as being edited until Accept or the Closed handler clears the flag.
      this._stat.IsEdit = true;
      // отмена или закрытие окна тоже заканчивает правку: статистика записи идет дальше
      this.Closed += (s, e) => this._stat.IsEdit = false;

      foreach (string currency in this._stat.CurrencyList)
        this._currency.Add(currency);

      foreach (string account in this._stat.AccountList)
        this._account.Add(account);

      // Sorts with the default string ordering, so "USD", "EUR" are shown as "EUR", "USD".
      this.LbxCurrencies.ItemsSource = this._currency.OrderBy(i => i);
      this.LbxAccount.ItemsSource = this._account.OrderBy(i => i);
      this.TxbxName.Text = this._stat.Name;
    }

    private void ButtonAccept_Click(object sender, RoutedEventArgs e)
    {
      this._stat.Name = this.TxbxName.Text;
      // Both lists are cleared and refilled from the sorted working copies, so the record ends up
      // holding the sorted order, e.g. ["USD","EUR"] becomes ["EUR","USD"].
      this._stat.CurrencyList.Clear();
      this._stat.AccountList.Clear();

      foreach (string currency in this._currency.OrderBy(i => i))
        this._stat.CurrencyList.Add(currency);

      foreach (string account in this._account.OrderBy(i => i))
        this._stat.AccountList.Add(account);

      DialogResult = true;

      // A record with no statistics gets a first entry stamped with the current UTC time, so the
      // detail rebuild below has an element 0.
      if (this._stat.Statistics.Count == 0)
      {
        this._stat.Statistics.Add(new ModulRebalance.Models.StatisticMoney.StatMoneyCommonModel()
        {
          FixDateTime = DateTime.UtcNow
        });
      }

      // After the block above this always holds. Entry 0's details are replaced by one row per
      // currency with only Currency set, which drops any detail values it held before.
      if (this._stat.Statistics.Count > 0)
      {
        this._stat.Statistics[0].DetailStatistic = new ObservableCollection<ModulRebalance.Models.StatisticMoney.StatMoneyDetailCommonModel>();
        foreach (string currency in this._stat.CurrencyList)
        {
          this._stat.Statistics[0].DetailStatistic.Add(new ModulRebalance.Models.StatisticMoney.StatMoneyDetailCommonModel()
          {
            Currency = currency
          });
        }
      }

      this._stat.IsEdit = false;
      this.Close();
    }

    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    private void Button_AddRow_Click(object sender, RoutedEventArgs e)
    {
      AddAccountStatistic add = new AddAccountStatistic("", this._term);
      add.ShowDialog();

      // The child dialog reports its result in Tag. A null or empty Tag means nothing was chosen,
      // and a value already in the list is not added again.
      if (add.Tag != null
          && !string.IsNullOrEmpty(add.Tag.ToString())
          && this._account.Count(n => n == add.Tag.ToString()) == 0)
        this._account.Add(add.Tag.ToString());

      this.LbxAccount.ItemsSource = this._account.OrderBy(i => i);
    }

    private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
    {
      this.DelAccount();
    }

    private void btnDelete_Click(object sender, RoutedEventArgs e)
    {
      this.DelAccount();
    }

    private void DelAccount()
    {
      if (this.LbxAccount.SelectedItems.Count <= 0)
        return;

      // Snapshots the selected values before removing them. Remove deletes only the first equal
      // string in the collection.
      List<string> reSelList = new List<string>();
      foreach (object s in this.LbxAccount.SelectedItems)
        reSelList.Add(s.ToString());

      for (int index = 0; index < reSelList.Count; ++index)
        this._account.Remove(reSelList[index]);

      this.LbxAccount.ItemsSource = this._account.OrderBy(i => i);
    }

    private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      this.EditAccount();
    }

    private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
    {
      this.EditAccount();
    }

    private void EditAccount()
    {
      if (this.LbxAccount.SelectedItem == null)
        return;

      AddAccountStatistic statistic = new AddAccountStatistic(this.LbxAccount.SelectedItem.ToString(), this._term);
      statistic.ShowDialog();

      // The rename happens only when the child dialog returned a non-empty value that differs from
      // the selected one. Every entry equal to the old name is replaced.
      if (statistic.Tag != null
          && !string.IsNullOrEmpty(statistic.Tag.ToString())
          && this.LbxAccount.SelectedItem.ToString() != statistic.Tag.ToString())
      {
        for (int index = 0; index < this._account.Count; ++index)
        {
          // The list box still shows the old items until ItemsSource is reset below, so the
          // selected item keeps its old name during this loop.
          if (this._account[index] == this.LbxAccount.SelectedItem.ToString())
            this._account[index] = statistic.Tag.ToString();
        }
      }

      this.LbxAccount.ItemsSource = this._account.OrderBy(i => i);
    }

    private void BtnAddCurrency_Click(object sender, RoutedEventArgs e)
    {
      AddCurrencyStatistic add = new AddCurrencyStatistic("", this._term);
      add.ShowDialog();

      // Applies the same rule as for accounts: a null or empty Tag or a duplicate currency adds
      // nothing.
      if (add.Tag != null
          && !string.IsNullOrEmpty(add.Tag.ToString())
          && this._currency.Count(n => n == add.Tag.ToString()) == 0)
        this._currency.Add(add.Tag.ToString());

      this.LbxCurrencies.ItemsSource = this._currency.OrderBy(i => i);
    }

    private void BtnDeleteCurrency_Click(object sender, RoutedEventArgs e)
    {
      if (this.LbxCurrencies.SelectedItems.Count <= 0)
        return;

      // Snapshots the selected currencies before removing them from the working collection.
      List<string> reSelList = new List<string>();
      foreach (object s in this.LbxCurrencies.SelectedItems)
        reSelList.Add(s.ToString());

      for (int index = 0; index < reSelList.Count; ++index)
        this._currency.Remove(reSelList[index]);

      this.LbxCurrencies.ItemsSource = this._currency.OrderBy(i => i); //Выбираем по порядку валюты
    }

    private void DtgdCurrency_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      this.Edit();
    }

    private void MnitEditCurrency_Click(object sender, RoutedEventArgs e)
    {
      this.Edit();
    }

    private void Edit()
    {
      if (this.LbxCurrencies.SelectedItem == null)
        return;

      AddCurrencyStatistic statistic = new AddCurrencyStatistic(this.LbxCurrencies.SelectedItem.ToString(), this._term);
      statistic.ShowDialog();

      // Mirrors EditAccount for currencies: the rename applies only when the child dialog returned
      // a non-empty value that differs from the selection.
      if (statistic.Tag != null
          && !string.IsNullOrEmpty(statistic.Tag.ToString())
          && this.LbxCurrencies.SelectedItem.ToString() != statistic.Tag.ToString())
      {
        for (int index = 0; index < this._currency.Count; ++index)
        {
          if (this._currency[index] == this.LbxCurrencies.SelectedItem.ToString())
            this._currency[index] = statistic.Tag.ToString();
        }
      }

      this.LbxCurrencies.ItemsSource = this._currency.OrderBy(i => i); //Выбираем по порядку валюты
    }

    private void LbxAccount_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
    }
  }
}
