/*
 * Modal dialog that edits one commission model: board class, seccode, rate, minimum, maximum with
 * its type, repo and accuracy. The constructor fills the combo boxes from enums and the terminals'
 * seccode list, then shows either defaults for a new model or the given model's values. Numbers
 * are shown and read in invariant culture, so values round-trip with a dot as the decimal
 * separator. Confirming writes the boxes into the model and calls the model's own Save.
 */
using System;

using System.Windows;

using System.Windows.Controls;
using Adapter;

using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Trading;

namespace TerminalZenravo.View.MainSettingWizard.UcTradingSetting
{
    public partial class AddNewComission : Window
    {
        /// <summary>
        /// The model being edited. BtnSave writes into this same object, so the caller's instance
        /// changes in place. It is set only by the two-argument constructor.
        /// </summary>
        private ComissionSettingModel _comisModel;


        /// <summary>
        /// Builds the controls only. No model is set and no lists are filled.
        /// </summary>
        public AddNewComission()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null model gets a new one with a default rate of "0.045"; a given model's values are shown.
        /// </summary>
        public AddNewComission(AllTerminals allTerminals, ComissionSettingModel comisModel)
        {
            _comisModel = comisModel;

            InitializeComponent();
            CmbxSymbol.ItemsSource = allTerminals.GetSeccodeList();

            if (_comisModel == null)
            {
                _comisModel = new ComissionSettingModel();

                TxbxComission.Text = "0.045";
                

            }
            else
            {
                // If the saved symbol is not in the seccode list, the combo box shows no
                // selection.
                CmbxSymbol.SelectedItem = _comisModel.Symbol;
                TxbxComission.Text = _comisModel.Comission.ToString(System.Globalization.CultureInfo.InvariantCulture);
                TxbxMinComis.Text = _comisModel.MinComis.ToString(System.Globalization.CultureInfo.InvariantCulture);
                TxbxMaxComis.Text = _comisModel.MaxComis.ToString(System.Globalization.CultureInfo.InvariantCulture);
                TxbxRepo.Text = _comisModel.Repo.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            // Shown for both paths, so a new model shows its default accuracy.
            TxbxAccuracy.Text = _comisModel.Accuracy.ToString();

            CmbxClassCode.ItemsSource = Enum.GetValues(typeof(TypeCommission));;

            // A null class code falls back to "TQBR". A stored name that is not a TypeCommission
            // member makes Enum.Parse throw here.
            CmbxClassCode.SelectedValue = (TypeCommission)Enum.Parse(typeof(TypeCommission), _comisModel.ClassCode ?? "TQBR");

            CmbxMaxComisType.ItemsSource = Enum.GetValues(typeof(TypeForMaxCommission));
            CmbxMaxComisType.SelectedItem = (TypeForMaxCommission)Enum.Parse(typeof(TypeForMaxCommission), _comisModel.MaxTypeComis ?? "Rub");
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The text is read with invariant culture after commas are swapped for dots, so "0,045"
        /// reads as 0.045. Empty or bad text throws, and nothing is saved.
        /// </summary>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            // Stored as the enum name, which is the same form the constructor's Enum.Parse reads
            // back.
            _comisModel.ClassCode = Convert.ToString(CmbxClassCode.SelectedItem);
            // Null when no symbol is selected.
            _comisModel.Symbol = (string)CmbxSymbol.SelectedItem;
            // A decimal point in the accuracy box makes Convert.ToInt32 throw.
            _comisModel.Accuracy = Convert.ToInt32(TxbxAccuracy.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            _comisModel.Comission = Convert.ToDouble(TxbxComission.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            _comisModel.MinComis = Convert.ToDouble(TxbxMinComis.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            _comisModel.MaxTypeComis = Convert.ToString(CmbxMaxComisType.SelectedItem);
            _comisModel.MaxComis = Convert.ToDouble(TxbxMaxComis.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            _comisModel.Repo = Convert.ToDouble(TxbxRepo.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);

            // If any parse above throws, this call is skipped, but the fields assigned before the
            // failing one are already changed on the model.
            this._comisModel.Save();

            this.Close();
        }

        private void CmbxClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
