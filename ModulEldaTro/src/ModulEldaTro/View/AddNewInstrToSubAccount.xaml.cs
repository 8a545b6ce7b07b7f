/*
 * Edits an existing sub-account instrument rule in a modal window. The constructor fills each
 * combo box from configuration lists or the terminal's security table and preselects the values
 * already stored in the model. Saving writes every field back into the same model object and sets
 * DialogResult to true. Cancel closes without touching it. Instruments are stored as "Seccode
 * ClassCode" text and are looked up again through the terminal when the dialog opens.
 */
using System;
using BelbeNor.Table;
using System.Windows;
using Adapter;
using System.Windows.Controls;
using ModulEldaTro.Config;
using ModulEldaTro.Models;

namespace ModulEldaTro.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewInstrToSubAccount.xaml
    /// </summary>
    public partial class AddNewInstrToSubAccount : Window
    {

        /// <summary>
        /// Supplies the security list and the lookup that turns stored instrument text back into a
        /// security.
        /// </summary>
        private AllTerminals _terminal;
        /// <summary>
        /// Edited in place: the caller sees the changes through its own reference only after a
        /// successful save.
        /// </summary>
        private InstrumentSubAccountModel _instrumentSubAccount;

        public AddNewInstrToSubAccount(AllTerminals terminal, InstrumentSubAccountModel instr)
        {
            InitializeComponent();
            Title = "Инструмент в суб. аккаунте";

            _terminal = terminal;
            _instrumentSubAccount = instr;

            CmbxDirection.ItemsSource = CfgModulEldaTro.TypeCodirectionalList;
            // Index 0 is the default when the model holds no direction yet; a stored value below
            // replaces it.
            CmbxDirection.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(instr.Codirectional))
            {
                CmbxDirection.SelectedItem = instr.Codirectional;
            }

            CmbxTypeTorg.ItemsSource = Adapter.Config.ConfigTermins.TypeTorg;
            // With no stored trade type, the third entry of the list is preselected.
            CmbxTypeTorg.SelectedIndex = 2;
            if (!string.IsNullOrEmpty(instr.TypeTorg))
            {
                CmbxTypeTorg.SelectedItem = instr.TypeTorg;
            }

            CmbxMasterInstr.ItemsSource = _terminal.GetTableCurrentParam();
            CmbxMasterInstr.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(instr.MasterInstrument))
                if (instr.MasterInstrument.Split(' ').Length > 1)
                {
                    // The stored text is split on the space into code and class. The class has
                    // "_T" and then "_" removed before lookup, so "ABC XY_T" looks up ("ABC",
                    // "XY").
                    var a = instr.MasterInstrument.Split(' ');
                    var t = a[1];
                    t = t.Replace("_T", "");
                    t = t.Replace("_", "");
                    CmbxMasterInstr.SelectedItem = _terminal.GetSecurity(a[0], t);
                }

            CmbxTorgInstr.ItemsSource = _terminal.GetTableCurrentParam();
            // Same parsing as the master instrument. With no stored value, this box gets no
            // explicit index here.
            if (!string.IsNullOrEmpty(instr.SubInstrument))
                if (instr.SubInstrument.Split(' ').Length > 1)
                {
                    var a = instr.SubInstrument.Split(' ');
                    var t = a[1];
                    t = t.Replace("_T", "");
                    t = t.Replace("_", "");
                    CmbxTorgInstr.SelectedItem = _terminal.GetSecurity(a[0], t);
                }

            CmbxTypeVolume.ItemsSource = CfgModulEldaTro.TypeVolumeList;
            CmbxTypeVolume.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(instr.TypeVolume))
                CmbxTypeVolume.SelectedItem = instr.TypeVolume;

            // Assigned after the volume type is chosen, so the stored volume replaces any default
            // that the volume-type handler wrote into the box.
            TxbxSlippage.Text = instr.Slippage.ToString();
            TxbxVolume.Text = instr.Volume.ToString();
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            // Numbers are checked before the rule is touched, so bad text leaves it unchanged.
            int slippage;
            double volume;
            if (!int.TryParse(TxbxSlippage.Text, out slippage) || !double.TryParse(TxbxVolume.Text, out volume))
            {
                new ClassControlsAndStyle.Dialogs.DialogMessage("Проскальзывание и объем должны быть числами", "Предупреждение");
                return;
            }

            ISecurity s;
            s = CmbxMasterInstr.SelectedItem as ISecurity;
            // Written as "Seccode ClassCode" with a single space, which is the format the
            // constructor splits when the dialog is reopened.
            _instrumentSubAccount.MasterInstrument =
                s.Seccode + " " + s.ClassCode;
            s = CmbxTorgInstr.SelectedItem as ISecurity;
            _instrumentSubAccount.SubInstrument =
                s.Seccode + " " + s.ClassCode;
            _instrumentSubAccount.TypeTorg = CmbxTypeTorg.SelectedItem.ToString();
            _instrumentSubAccount.TypeVolume = CmbxTypeVolume.SelectedItem.ToString();
            _instrumentSubAccount.Codirectional = CmbxDirection.SelectedItem.ToString();
            _instrumentSubAccount.Slippage = slippage;
            _instrumentSubAccount.Volume = volume;
            // Setting DialogResult to true makes ShowDialog return true, which tells the caller to
            // keep the edited model.
            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // DialogResult stays unset, so ShowDialog returns false and the model keeps its old
            // values.
            Close();
        }

        private void CmbxTypeVolume_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx?.SelectedItem == null)
                return;

            // Deposit and reference-contract volumes are percentages, with a default of 100. Money
            // volume keeps whatever number is already typed. Contract volume defaults to 1.
            if (cmbx.SelectedItem.ToString() == CfgModulEldaTro.TypeVolumeDeposit
                || cmbx.SelectedItem.ToString() == CfgModulEldaTro.TypeVolumeRefContracts)
            {
                TxblVolume.Text = "Объем в %";
                TxbxVolume.Text = "100";
            }
            if (cmbx.SelectedItem.ToString() == CfgModulEldaTro.TypeVolumeMoney)
            {
                TxblVolume.Text = "Объем в руб.";
            }
            if (cmbx.SelectedItem.ToString() == CfgModulEldaTro.TypeVolumeContract)
            {
                TxblVolume.Text = "Объем в конт.";
                TxbxVolume.Text = "1";
            }
        }

        private void CmbxMasterInstr_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx?.SelectedItem != null)
            {
                // The trading instrument follows the master by default, and the user can still
                // change it afterwards.
                CmbxTorgInstr.SelectedItem = cmbx.SelectedItem;
            }
        }
    }
}
