/*
 * Edits an account group in a dialog. The window works on a deep copy of the given
 * AccountGroupModel and writes back into the original only when Accept is clicked, so Cancel
 * leaves the original unchanged. Two bound string lists split the terminal's client codes into
 * available codes and chosen sub-accounts. Every move between the lists is mirrored in the copy's
 * SubAccounts, so both stay in the same order. For the copy-deals product type, a master combo box
 * picks one code: that code is removed from both lists and from the copy's sub-accounts, and the
 * previous master goes back to the available list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using ModulEldaTro.Config;
using ModulEldaTro.DataProviderPivodDu;
using ModulEldaTro.Models;

namespace ModulEldaTro.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewAccountGroup.xaml
    /// </summary>
    public partial class AddNewAccountGroup : System.Windows.Window
    {
        //провайдер данных
        private DataEldaTro _data;

        //терминал для запроса счетов
        AllTerminals _terminal;

        /// <summary>
        /// Модель группы счетов которую редактируем
        /// </summary>
        private AccountGroupModel _acc;
        /// <summary>
        /// Deep copy of the edited group. All changes in the window go here, and ButtonAccept_Click
        /// copies the result into _acc. Its SubAccounts must stay index-aligned with _subAccounts,
        /// because the up/down handlers move the same index in both.
        /// </summary>
        private AccountGroupModel _tmpAccModel;

        /// <summary>
        /// Client codes that are neither chosen sub-accounts nor the current master. It starts as
        /// the full terminal list.
        /// </summary>
        private ObservableCollection<string> _allAccounts;
        /// <summary>
        /// Display list of chosen sub-account codes, kept in the same order as
        /// _tmpAccModel.SubAccounts.
        /// </summary>
        private ObservableCollection<string> _subAccounts;

        /// <summary>
        /// Конструктор окна
        /// </summary>
        /// <param name="terminal"></param>
        /// <param name="data"></param>
        /// <param name="acc"></param>
        public AddNewAccountGroup(AllTerminals terminal, DataEldaTro data, AccountGroupModel acc)
        {
            InitializeComponent();

            _data = data;
            _terminal = terminal;

            _acc = acc;

            _tmpAccModel = (AccountGroupModel) ConfigTermins.DeepClone(acc);

            _allAccounts = new ObservableCollection<string>();

            // Each code is copied into the observable list so the ListBox sees later adds and
            // removes; tmp itself is only read.
            IList<string> tmp = _terminal.GetClienCodes();
            for (int i = 0; i < tmp.Count; i++)
            {
                _allAccounts.Add(tmp[i]);
            }

            _subAccounts = new ObservableCollection<string>();

            LbxAllAccounts.ItemsSource = _allAccounts;
            LbxSubAccounts.ItemsSource = _subAccounts;

            CmbxTypeProduct.ItemsSource = CfgModulEldaTro.TypeProductDuList;

            // This selection is what first reaches CmbxTypeProduct_OnSelectionChanged while
            // _firstLoad is still true, so the saved master and sub-accounts are restored. A group
            // with no type falls back to the first entry.
            if (!string.IsNullOrEmpty(_tmpAccModel.TypeProduct))
            {
                CmbxTypeProduct.SelectedItem = _tmpAccModel.TypeProduct;
            }
            else
            {
                CmbxTypeProduct.SelectedIndex = 0;
            }  
            
            TxbxName.Text = _tmpAccModel.Name;

            // InstrView gets the copy's SubAccounts list, not the original's.
            InstrView.LoadParam(_terminal, _tmpAccModel.SubAccounts);
        }

        /// <summary>
        /// True until the first type-product selection has been handled. It makes SetAccounts
        /// restore the saved state once, instead of resetting the master.
        /// </summary>
        private bool _firstLoad = true;
        /// <summary>
        /// Master code chosen before the current one, returned to _allAccounts when the master
        /// changes. Empty means there is nothing to return.
        /// </summary>
        private string _prevAccount = "";

        private void CmbxTypeProduct_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx != null && cmbx.SelectedItem != null)
            {
                SetAccounts(cmbx.SelectedItem.ToString());
            }

            // Cleared even when the combo has no selection, so every later selection takes the
            // reset path.
            _firstLoad = false;
        }

        private void SetAccounts(string typProduct)
        {
            // Runs once. Unlike the later path, it keeps the saved master and moves the saved
            // sub-accounts across.
            if (_firstLoad)
            {
                if (typProduct == CfgModulEldaTro.NameSumMenuCopyDeals)
                {
                    CmbxMasterAccount.IsEnabled = true;

                    CmbxMasterAccount.ItemsSource = _terminal.GetClienCodes();
                    // Selecting a code raises CmbxMasterAccount_SelectionChanged at once, which
                    // takes that code out of both lists and the model's sub-accounts. The saved
                    // master is selected directly; index 0 is used only when there is none.
                    if (_tmpAccModel.MasterClientCode != null &&
                        CmbxMasterAccount.Items.Contains(_tmpAccModel.MasterClientCode))
                    {
                        CmbxMasterAccount.SelectedValue = _tmpAccModel.MasterClientCode;
                    }
                    else
                    {
                        CmbxMasterAccount.SelectedIndex = 0;
                    }
                }
                else
                {
                    // For other types the current master code goes back to the available list and
                    // the combo is emptied. _prevAccount is cleared because the master handler
                    // returns early on a null selection. Otherwise a later master change would add
                    // this code to _allAccounts a second time.
                    CmbxMasterAccount.IsEnabled = false;

                    if (CmbxMasterAccount.SelectedItem != null)
                    {
                        _allAccounts.Add(CmbxMasterAccount.SelectedItem.ToString());
                    }

                    _prevAccount = "";
                    CmbxMasterAccount.ItemsSource = null;
                }

                //при первой загрузке переносим субсчета модели в список выбранных
                if (_tmpAccModel.SubAccounts.Count > 0)
                {
                    foreach (var item in _tmpAccModel.SubAccounts)
                    {
                        _allAccounts.Remove(item.SubClientCode);
                        _subAccounts.Add(item.SubClientCode);
                    }
                }
                return;
            }

            // Later type changes always restart at the first client code. Its selection handler
            // removes that code from the lists and returns the previous master.
            if (typProduct == CfgModulEldaTro.NameSumMenuCopyDeals)
            {
                CmbxMasterAccount.IsEnabled = true;

                CmbxMasterAccount.ItemsSource = _terminal.GetClienCodes();
                CmbxMasterAccount.SelectedIndex = 0;
            }
            else
            {
                CmbxMasterAccount.IsEnabled = false;

                if (CmbxMasterAccount.SelectedItem != null)
                {
                    _allAccounts.Add(CmbxMasterAccount.SelectedItem.ToString());
                }

                _prevAccount = "";
                CmbxMasterAccount.ItemsSource = null;
            }
        }

        /// <summary>
        /// Добавление субсчета в модель счетов
        /// </summary>
        /// <param name="clienCode"></param>
        private void AddSubAccount(string clienCode)
        {
            // Builds the model entry from the code and the terminal's account for it, then appends
            // it. This matches the append to _subAccounts that both callers, Add and
            // Button_AddAll, make just before.
            var subAccountModel = new SubAccountModel();
            subAccountModel.SubClientCode = clienCode;
            subAccountModel.SubAccount = _terminal.GetAccount(subAccountModel.SubClientCode);
            _tmpAccModel.SubAccounts.Add(subAccountModel);

            bool isAdd = true;
            for (int i = 0; i < _tmpAccModel.SubAccounts.Count; i++)
            {
                if (_tmpAccModel.SubAccounts[i].SubClientCode == clienCode)
                {
                    isAdd = false;
                }
            }
            if (isAdd)
            {
                _tmpAccModel.CountSubAccount = _tmpAccModel.SubAccounts.Count;
            }
        }

        /// <summary>
        /// Удаление субсчета из модели счетов
        /// </summary>
        /// <param name="clienCode"></param>
        private void DelSubAccount(string clienCode)
        {
            // Walks from the end so RemoveAt does not shift entries not yet checked. Every entry
            // with the code is removed, not just the first.
            int i = _tmpAccModel.SubAccounts.Count - 1;
            while(i >= 0)
            {
                if(_tmpAccModel.SubAccounts[i].SubClientCode == clienCode)
                {
                    _tmpAccModel.SubAccounts.RemoveAt(i);
                }
                
                i--;
            }
        }

        #region Добавление одного счета

        /// <summary>
        /// Добавление одного счета 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddOne_Click(object sender, RoutedEventArgs e)
        {
            Add();
        }

        /// <summary>
        /// обрабатывает двойной клик по колекции ListBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LbxPatterns_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Add();
        }

        /// <summary>
        /// метод Добавления одного счета
        /// </summary>
        private void Add()
        {
            // Only a single selection is moved. The item at j is read before RemoveAt and is
            // appended to _subAccounts and to the model together, so both stay aligned.
            var j = LbxAllAccounts.SelectedIndex;
            if (!LbxAllAccounts.SelectedItems.Count.Equals(1))
                return;

            _subAccounts.Add(_allAccounts[j]);
            AddSubAccount(_allAccounts[j]);

            _allAccounts.RemoveAt(j);
        }

        #endregion

        #region Удаление одного счета

        /// <summary>
        /// Обработчик двойного клика по ListBox "выбранные счета"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LbxTorgPatterns_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Dell();
        }

        /// <summary>
        /// Обработчик кнопки удаления одного счета
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_DellOne_Click(object sender, RoutedEventArgs e)
        {
            Dell();
        }

        /// <summary>
        /// Метод удаления счета
        /// </summary>
        private void Dell()
        {
            // Mirror of Add: the code goes to the end of the available list, is removed from the
            // model by value and is removed from _subAccounts by index.
            var j = LbxSubAccounts.SelectedIndex;
            if (!LbxSubAccounts.SelectedItems.Count.Equals(1))
                return;

            _allAccounts.Add(_subAccounts[j]);
            DelSubAccount(_subAccounts[j]);

            _subAccounts.RemoveAt(j);
        }

        #endregion

        #region Добавление всех счетов

        /// <summary>
        /// Обработчик кнопки добавления всех счетов
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddAll_Click(object sender, RoutedEventArgs e)
        {
            // Enumerating _allAccounts while adding only to other lists is allowed. The list is
            // cleared once after the loop, because removing items inside the foreach would throw.
            foreach (var value in _allAccounts)
            {
                _subAccounts.Add(value);
                AddSubAccount(value);
            }
            _allAccounts.Clear();
        }
        #endregion

        #region Удаление всех счетов

        /// <summary>
        /// Обработчик кнопки удаления всех счетов
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_DellAll_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern in reverse. Each code is removed from the model by value, so the copy's
            // SubAccounts ends up empty when the two lists were aligned.
            foreach (var value in _subAccounts)
            {
                _allAccounts.Add(value);
                DelSubAccount(value);
            }
            _subAccounts.Clear();

        }
        #endregion

        #region Подтвердить добавление

        /// <summary>
        /// Обработчик кнопки подтвердить
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // The original's list is refilled with the same SubAccountModel objects the copy
            // holds, in the copy's order. The count is then recomputed from that list.
            _acc.SubAccounts.Clear();

            foreach(SubAccountModel item in _tmpAccModel.SubAccounts)
            {
                _acc.SubAccounts.Add(item);
            }

            _acc.CountSubAccount = _acc.SubAccounts.Count;

            // When no master is selected, as with non-copy-deals types where the combo is emptied,
            // empty strings are stored instead of keeping the earlier master.
            if (CmbxMasterAccount.SelectedItem != null)
            {
                _acc.MasterClientCode = CmbxMasterAccount.SelectedItem.ToString();
                _acc.MasterAccount = _terminal.GetAccount(_acc.MasterClientCode); 
            }
            else
            {
                _acc.MasterClientCode = "";
                _acc.MasterAccount = "";
            }

            _acc.Name = TxbxName.Text;
            _acc.TypeProduct = CmbxTypeProduct.SelectedItem.ToString();

            DialogResult = true;

            Close();
        }

        /// <summary>
        /// Обработчик кнопки отмена
        /// закрывает окно
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written back. Only the clone was edited, so _acc stays as it was.
            Close();
        }
        #endregion
        
        /// <summary>
        /// Example: previous master A, then B is selected. B gets its account from the terminal and
        /// is dropped from the copy's SubAccounts, _allAccounts and _subAccounts. A is added back
        /// to _allAccounts, and _prevAccount becomes B.
        /// </summary>
        private void CmbxMasterAccount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx == null)
                return;            

            // A null selection, as when ItemsSource is set to null, leaves everything untouched,
            // including _prevAccount.
            if (cmbx.SelectedItem == null)
            {
                return;
            }

            string tmp = cmbx.SelectedItem.ToString();

            _tmpAccModel.MasterClientCode = cmbx.SelectedItem.ToString();
            _tmpAccModel.MasterAccount = _terminal.GetAccount(_tmpAccModel.MasterClientCode);

            DelSubAccount(_tmpAccModel.MasterClientCode);

            //убираем мастер-счет из списка всех счетов
            if(_allAccounts.Contains(tmp))
            {
                // Only the last matching entry is removed from each display list, while
                // DelSubAccount removes every match from the model.
                int i = _allAccounts.Count - 1;
                while(i >= 0)
                {
                    if(_allAccounts[i] == tmp)
                    {
                        _allAccounts.RemoveAt(i);
                        break;
                    }
                    i--;
                }
            }

            //убираем мастер-счет из списка субсчетов
            if(_subAccounts.Contains(tmp))
            {
                int j = _subAccounts.Count - 1;
                while(j >= 0)
                {
                    if(_subAccounts[j] == tmp)
                    {
                        _subAccounts.RemoveAt(j);
                        break;
                    }
                    j--;
                }
            }

            //возвращаем предыдущий мастер-счет в список всех счетов
            if(!string.IsNullOrEmpty(_prevAccount))
            {
                _allAccounts.Add(_prevAccount);
            }

            _prevAccount = cmbx.SelectedItem.ToString();            
        }

        #region Вверх/вниз

        /// <summary>
        /// Обработчик кнопки перемещения субсчета вверх
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUpAccount_OnClick(object sender, RoutedEventArgs e)
        {
            if (LbxSubAccounts.SelectedItems.Count.Equals(1))
            {
                var j = 0;
                var tmp = LbxSubAccounts.SelectedItem.ToString();
                SubAccountModel tmpSubAccModel;

                for (int i = 0; i < _subAccounts.Count; i++)
                {
                    if (tmp == _subAccounts[i])
                    {
                        j = i;
                    }
                }

                // Example: [X, Y, Z] with Z selected gives j = 2, so both lists become [X, Z, Y]
                // and the selection follows to index 1. At j = 0 nothing moves.
                if (j > 0)
                {
                    _subAccounts.RemoveAt(j);
                    _subAccounts.Insert(j - 1, tmp);

                    tmpSubAccModel = _tmpAccModel.SubAccounts[j];
                    _tmpAccModel.SubAccounts.RemoveAt(j);
                    _tmpAccModel.SubAccounts.Insert(j - 1, tmpSubAccModel);

                    LbxSubAccounts.SelectedIndex = j - 1;
                }
            }
            else
            {
                // Reached when zero or several items are selected, not when the item is already at
                // the top.
                new DialogMessage("Кнопка вверх", "Нельзя переместить элемент выше");
            }
        }

        /// <summary>
        /// Обработчик кнопки перемещения субсчета вниз
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDownAccount_OnClick(object sender, RoutedEventArgs e)
        {            
            if (LbxSubAccounts.SelectedItems.Count.Equals(1))
            {
                var j = 0;
                var tmp = LbxSubAccounts.SelectedItem.ToString();

                SubAccountModel tmpSubAccModel;

                for (int i = 0; i < _subAccounts.Count; i++)
                {
                    if (tmp == _subAccounts[i])
                    {
                        j = i;
                    }
                }

                // Moves only when the item is not last. For example, [X, Y, Z] with X selected
                // becomes [Y, X, Z] and index 1 is selected.
                if (j < _subAccounts.Count - 1)
                {
                    _subAccounts.RemoveAt(j);
                    _subAccounts.Insert(j + 1, tmp);

                    tmpSubAccModel = _tmpAccModel.SubAccounts[j];
                    _tmpAccModel.SubAccounts.RemoveAt(j);
                    _tmpAccModel.SubAccounts.Insert(j + 1, tmpSubAccModel);

                    LbxSubAccounts.SelectedIndex = j + 1;
                }
            }
            else
            {
                // Reached when zero or several items are selected. An item already at the bottom
                // just stays in place, with no message.
                new DialogMessage("Кнопка вверх", "Нельзя переместить элемент выше");
            }
        }

        #endregion
    }
}
