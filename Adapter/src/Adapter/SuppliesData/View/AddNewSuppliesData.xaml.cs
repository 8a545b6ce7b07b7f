/*
 * Window for creating a connection: a combo box offers three provider types, and the settings
 * control for the selected type goes into a grid, sharing the SuppliesModel passed in. Changing
 * the selection swaps the grid's single control. Saving copies the typed name into the model and
 * removes the control. Both buttons then raise OnCloseForm so the owner can close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Adapter.Supplies.ViewModel;
using Adapter.SuppliesData.TinkoffData;
using Adapter.SuppliesData.TransaqData;
using BelbeNor.Terminals;

namespace Adapter.SuppliesData.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewSuppliesData.xaml
    /// </summary>
    public partial class AddNewSuppliesData : Window
    {
        private SuppliesModel _model;
        
        public AddNewSuppliesData(SuppliesModel model)
        {
            InitializeComponent();

            _model = model;            
            CmbxSuppliesData.Items.Add("TINKOFF");
            CmbxSuppliesData.Items.Add("ARQA");
            CmbxSuppliesData.Items.Add("TRANSAQ");

            CmbxSuppliesData.SelectedIndex = 0;
            // The default name is a fixed prefix plus a random number; Next(100, 999) gives 100 to
            // 998.
            TxbxName.Text = "Поставщик №" + new Random().Next(100, 999);
            // Setting SelectedIndex above may fire the selection handler, but the grid is still
            // empty then, so this call places the first control.
            ChangeUcConnection(CmbxSuppliesData.SelectedItem.ToString());
        }

        private void ChangeUcConnection(string type)
        {
            if (type == "TINKOFF")
            {
                var uc = new UcConnectionSettingTinkoff(_model);
                uc.ModelSupplies = _model;
                GridUcSupplies.Children.Add(uc);   
            }

            else if (type == "TRANSAQ")
            {
                var uc = new UcConnectionSettingTransaq(_model);
                uc.Model = _model;
                GridUcSupplies.Children.Add(uc);
            }

            else if (type == "ARQA")
            {
                // ARQA uses the Transaq settings control.
                var uc = new UcConnectionSettingTransaq(_model);
                uc.Model = _model;
                GridUcSupplies.Children.Add(uc);
            }
        }

        private void CmbxSuppliesData_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The count check skips the event raised during construction, before any control
            // exists; the grid holds at most one control, at index 0.
            if (GridUcSupplies.Children.Count > 0)
            {
                GridUcSupplies.Children.RemoveAt(0);
                ChangeUcConnection(CmbxSuppliesData.SelectedItem.ToString());
            }
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (GridUcSupplies.Children.Count > 0)
            {
                // The name is copied only while a settings control is present; removing it empties
                // the grid, so a later selection change adds nothing.
                _model.Name = TxbxName.Text;
                GridUcSupplies.Children.RemoveAt(0);
            }
            Raise_CloseForm();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Raise_CloseForm();
        }

        #region Событие: "Желаю закрыть себя"

        /// <summary>
        /// Subscribers receive the window itself; with no subscriber the null-conditional call does
        /// nothing and the window stays open.
        /// </summary>
        public event CloseForm OnCloseForm; // событие: "Желаю закрыть себя"
        public void Raise_CloseForm()
        {
            OnCloseForm?.Invoke(this);
        }

        #endregion
    }
}
