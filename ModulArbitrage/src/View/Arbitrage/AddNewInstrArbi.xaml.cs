/*
 * Shows a dialog that edits one arbitrage instrument entry in place. The constructor fills the
 * group, class-code, symbol and direction lists and copies the model's saved values into the
 * controls, preferring them where the lists contain them. Picking another class code reloads the
 * symbol list for that code. Save writes every control value back into the passed model and closes
 * with DialogResult true, but only if a symbol is chosen and all numeric fields parse; Cancel
 * closes without touching the model.
 */
namespace ModulArbitrage.View.Arbitrage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using ModulArbitrage.Config;
    using ModulArbitrage.Models;

    using BelbeNor.Config;

    using NewArbiInstrModel = ModulArbitrage.Models.NewArbiInstrModel;

    /// <summary>
    /// Логика взаимодействия для AddNewInstrArbi.xaml
    /// </summary>
    public partial class AddNewInstrArbi : Window
    {
        /// <summary>
        /// Source of the class-code and symbol lists; supplied by the caller and only read here.
        /// </summary>
        private Adapter.AllTerminals absolutyTerminals;

        /// <summary>
        /// Caller-owned model that supplies the initial values and receives Save's output, so the
        /// caller sees the edits through the same instance.
        /// </summary>
        private NewArbiInstrModel instrArbeModel;

        public AddNewInstrArbi(Adapter.AllTerminals absTerm, NewArbiInstrModel model)
        {
            this.InitializeComponent();
            this.absolutyTerminals = absTerm;
            this.instrArbeModel = model;
            this.CmbxGroup.ItemsSource = CfgModulArbitrage.GroupArbiList;
            this.CmbxGroup.SelectedIndex = 0;

            // инициалиизация формы
            this.CmbxClassCode.ItemsSource = this.absolutyTerminals.GetClasscodeList();
            this.CmbxClassCode.SelectedIndex = 0;

            if (this.instrArbeModel.ClassCode != null && this.CmbxClassCode.Items.Contains(this.instrArbeModel.Market))
            {
                this.CmbxClassCode.SelectedValue = this.instrArbeModel.Market;
            }

            // A model without a market takes the first class code, so the symbol list below is
            // filtered to that code rather than left unfiltered.
            if (this.CmbxClassCode.SelectedItem != null && string.IsNullOrEmpty(this.instrArbeModel.Market))
            {
                this.instrArbeModel.Market = this.CmbxClassCode.SelectedItem.ToString();
            }

            // Symbols are limited to the saved market only when that market is one of the listed
            // class codes; otherwise every symbol is offered.
            var lst = (!string.IsNullOrEmpty(this.instrArbeModel.Market) && this.CmbxClassCode.Items.Contains(this.instrArbeModel.Market)) ? this.absolutyTerminals.GetSeccodeList(this.instrArbeModel.Market) : this.absolutyTerminals.GetSeccodeList();
            if (lst != null)
            {
                // The list is sorted alphabetically and defaults to its first entry; the saved
                // symbol replaces it only if it is present in the list.
                this.CmbxSymbol.ItemsSource = lst.OrderBy(a => a);
                this.CmbxSymbol.SelectedIndex = 0;

                if (this.instrArbeModel.Symbol != null && this.CmbxSymbol.Items.Contains(this.instrArbeModel.Symbol))
                {
                    this.CmbxSymbol.SelectedValue = this.instrArbeModel.Symbol;
                }
            }

            this.CmbxDirection.ItemsSource = new List<string>()
                                                 {
                                                     CfgBelbeNor.DirectionLong, CfgBelbeNor.DirectionShort, CfgBelbeNor.DirectionOnlyCalc
                                                 };
            this.CmbxDirection.SelectedIndex = 0;
            // An empty saved direction keeps the first entry, CfgBelbeNor.DirectionLong.
            if (!string.IsNullOrEmpty(this.instrArbeModel.Dir))
            {
                this.CmbxDirection.SelectedItem = this.instrArbeModel.Dir;
            }

            // Numbers are shown with ToString and read back with TryParse in Save, both using the
            // current culture, so a value such as 1.5 round-trips on the same machine.
            this.TxbxCheckPrice.Text = this.instrArbeModel.TimeCheckPrice.ToString();
            this.TxbxLimitDevation.Text = this.instrArbeModel.Slippage.ToString();
            this.TxbxQty.Text = this.instrArbeModel.Qty.ToString();
            this.TxbxTagForFormul.Text = this.instrArbeModel.Tag;
        }

        private void CmbxClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;

            if (cmb != null)
            {
                // The symbol choice resets to the first sorted symbol of the newly picked class
                // code, discarding any earlier pick.
                IList<string> lst = absolutyTerminals.GetSeccodeList(cmb.SelectedItem.ToString());
                this.CmbxSymbol.ItemsSource = lst.OrderBy(ia => ia);
                this.CmbxSymbol.SelectedIndex = 0;
            }
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if ((this.CmbxSymbol.SelectedItem != null) && (!string.IsNullOrEmpty(this.CmbxSymbol.SelectedItem.ToString())))
            {
                int qty;
                double timeCheckPrice;
                int slippage;
                // If any field fails to parse, Save does nothing: the dialog stays open and the
                // model keeps all its old values, because assignment starts only after all three
                // fields parse.
                if (!int.TryParse(this.TxbxQty.Text, out qty)
                    || !double.TryParse(this.TxbxCheckPrice.Text, out timeCheckPrice)
                    || !int.TryParse(this.TxbxLimitDevation.Text, out slippage))
                {
                    return;
                }

                this.instrArbeModel.Group = this.CmbxGroup.SelectedItem.ToString();
                this.instrArbeModel.Market = this.CmbxClassCode.SelectedItem.ToString();
                // Market and ClassCode both receive the selected class code.
                this.instrArbeModel.ClassCode = this.CmbxClassCode.SelectedItem.ToString();
                this.instrArbeModel.Symbol = this.CmbxSymbol.SelectedItem.ToString();
                this.instrArbeModel.Dir = this.CmbxDirection.SelectedItem.ToString();
                this.instrArbeModel.Qty = qty;
                this.instrArbeModel.TimeCheckPrice = timeCheckPrice;
                this.instrArbeModel.Slippage = slippage;
                this.instrArbeModel.Tag = this.TxbxTagForFormul.Text;

                this.DialogResult = true;
                this.Close();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult stays unset here, so ShowDialog returns false and the caller can tell
            // the edit was abandoned.
            this.Close();
        }
    }
}
