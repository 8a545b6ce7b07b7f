/*
 * Shows one instrument's trading parameters in a dialog and writes the edits back into the same
 * ISymbolDetailModel and into its data-table row. The constructor fills the controls from the
 * model and copies the model's numbers into its SymbolDetailRow if one is attached. On save, the
 * instrument type is checked and each box is parsed into the model. If the model has no row yet,
 * one is created and registered in the history storage's symbol table. The model is then copied
 * into that row and the dialog closes with DialogResult true; cancel closes it with false.
 */
using ModulSolution.storage;
using BelbeNor.EsDataTable;
using BelbeNor.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ModulSolution.View.HistoryTest
{
    /// <summary>
    /// Interaction logic for EditSymbolDetail.xaml
    /// </summary>
    public partial class EditSymbolDetail : Window
    {
        /// <summary>
        /// This is the object the caller passed in, so edits written to it are visible through the
        /// caller's own reference. It stays null when the constructor receives null.
        /// </summary>
        ISymbolDetailModel _symbolsDetail;

        public EditSymbolDetail(ISymbolDetailModel symbol)
        {
            InitializeComponent();

            // With a null model the window opens with empty controls and no row is touched.
            if (symbol == null) return;
            _symbolsDetail = symbol;

            //Panel
            TxbxInstrument.Text = symbol.Symbol;
            TxbxNameStorages.Text = symbol.NameStorage;
            CmbxTypeInstrument.Text = symbol.TypeInstrument.ToString();
            // Values are shown with two decimals, e.g. a step of 0.5 appears as "0.50"; accuracy,
            // quotation, commission and slippage use three.
            TxbxMinStep.Text = symbol.MinStep.ToString("F2");
            TxbxCostPoint.Text = symbol.CostStep.ToString("F2");
            TxbxLotnonst.Text = symbol.LotNonstSound.ToString("F2");
            TxbxGoSell.Text = symbol.GoSell.ToString("F2");
            TxbxGoBuy.Text = symbol.GoBuy.ToString("F2");
            TxbxAccuracy.Text = symbol.AccuracyValue.ToString("F3");
            CmbxQoutation.Text = symbol.Qoutation.ToString("F3");
            TxbxComis.Text = symbol.Commission.ToString("F3");
            CmbxTypeComis.Text = symbol.TypeCommission.ToString();
            TxbxSlippage.Text = symbol.Slippage.ToString("F3");

            //outDataRow
            if (symbol.SymbolDetailRow == null) return;
            symbol.SymbolDetailRow.CostStep = symbol.CostStep;
            symbol.SymbolDetailRow.MinStep = symbol.MinLots;
            symbol.SymbolDetailRow.LotNonstSound = symbol.LotNonstSound;
            symbol.SymbolDetailRow.GoSell = symbol.GoSell;
            symbol.SymbolDetailRow.GoBuy = symbol.GoBuy;
            symbol.SymbolDetailRow.MinStep = symbol.MinStep;
            symbol.SymbolDetailRow.AccuracyValue = symbol.AccuracyValue;
            symbol.SymbolDetailRow.Comission = symbol.Commission;
            symbol.SymbolDetailRow.TypeInstrument = symbol.TypeInstrument.ToString();
            symbol.SymbolDetailRow.TypeComission = symbol.TypeCommission;
            symbol.SymbolDetailRow.Slippage = symbol.Slippage;
            symbol.SymbolDetailRow.Qoutation = symbol.Qoutation;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Without an instrument type the dialog stays open and nothing is written, because the
            // cast below needs a selected item.
            if (CmbxTypeInstrument.SelectedItem == null)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("TypeInstrument is empty", "System");
                return;
            }

            double dTemp;
            int iTemp;

            //Panel
            _symbolsDetail.Symbol = TxbxInstrument.Text;
            _symbolsDetail.NameStorage = TxbxNameStorages.Text;
            _symbolsDetail.TypeInstrument = (TypeInstrument)CmbxTypeInstrument.SelectedItem;
            // Unparseable fields never block saving. They fall back to defaults: 0 for steps,
            // margins and accuracy, 1 for cost, slippage and commission. Integer fields accept
            // decimals and keep the whole part, e.g. a cost of "12.00" is stored as 12.
            _symbolsDetail.MinStep = double.TryParse(TxbxMinStep.Text, out dTemp) ? dTemp : 0;
            _symbolsDetail.Qoutation = double.TryParse(CmbxQoutation.Text, out dTemp) ? dTemp : 0;
            _symbolsDetail.AccuracyValue = double.TryParse(TxbxAccuracy.Text, out dTemp) ? (int)dTemp : 0;
            _symbolsDetail.CostStep = double.TryParse(TxbxCostPoint.Text, out dTemp) ? (int)dTemp : 1;
            _symbolsDetail.Slippage = double.TryParse(TxbxSlippage.Text, out dTemp) ? (int)dTemp : 1;
            _symbolsDetail.Commission = double.TryParse(TxbxComis.Text, out dTemp) ? (int)dTemp : 1;
            _symbolsDetail.GoSell = double.TryParse(TxbxGoSell.Text, out dTemp) ? dTemp : 0;
            _symbolsDetail.GoBuy = double.TryParse(TxbxGoBuy.Text, out dTemp) ? dTemp : 0;
            _symbolsDetail.MinLots = double.TryParse(TxbxLotnonst.Text, out dTemp) ? dTemp : 0;
            _symbolsDetail.LotNonstSound = double.TryParse(TxbxLotnonst.Text, out dTemp) ? (int)dTemp : 0;

            // With nothing selected, the model keeps its earlier commission type. The item text
            // must match a TypeComission name exactly, because Enum.Parse throws otherwise.
            if (CmbxTypeComis.SelectedIndex >= 0)
                _symbolsDetail.TypeCommission =
                    (TypeComission)Enum.Parse(typeof(TypeComission), CmbxTypeComis.SelectedItem.ToString());

            //outDataRow
            if (_symbolsDetail.SymbolDetailRow == null)
            {
                // On the first save for this instrument, a new row gets its identifying fields, is
                // added to the shared table and is attached to the model. Later saves then update
                // that row instead of adding another.
                EsDataSet.SymbolDetailDataTable table = GlobalStorage.GetHistoryStorage().GetSymbolDetailTable();
                SymbolDetailDataRow r = table.NewSymbolDetailDataRow();
                r.Symbol = _symbolsDetail.Symbol;
                r.NameStorages = _symbolsDetail.NameStorage;
                r.TypeComission = _symbolsDetail.TypeCommission;
                r.TypeInstrument = _symbolsDetail.TypeInstrument.ToString();

                table.AddSymbolDetailDataRow(r);
                this._symbolsDetail.SymbolDetailRow = r;
            }

            // The row stores the cost step as an integer, so the cast drops any fraction left in
            // the model.
            _symbolsDetail.SymbolDetailRow.CostStep = (int)_symbolsDetail.CostStep;
            _symbolsDetail.SymbolDetailRow.MinStep = _symbolsDetail.MinLots;
            _symbolsDetail.SymbolDetailRow.LotNonstSound = _symbolsDetail.LotNonstSound;
            _symbolsDetail.SymbolDetailRow.GoSell = _symbolsDetail.GoSell;
            _symbolsDetail.SymbolDetailRow.GoBuy = _symbolsDetail.GoBuy;
            _symbolsDetail.SymbolDetailRow.MinStep = _symbolsDetail.MinStep;
            _symbolsDetail.SymbolDetailRow.AccuracyValue = _symbolsDetail.AccuracyValue;
            _symbolsDetail.SymbolDetailRow.Comission = _symbolsDetail.Commission;
            _symbolsDetail.SymbolDetailRow.TypeInstrument = _symbolsDetail.TypeInstrument.ToString();
            _symbolsDetail.SymbolDetailRow.TypeComission = _symbolsDetail.TypeCommission;
            _symbolsDetail.SymbolDetailRow.Slippage = _symbolsDetail.Slippage;
            _symbolsDetail.SymbolDetailRow.Qoutation = _symbolsDetail.Qoutation;

            // Setting DialogResult closes the window and makes ShowDialog return true to the
            // caller.
            this.DialogResult = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The text boxes are not read, so the model keeps the values it had when the dialog
            // opened.
            DialogResult = false;
        }

        private void CmbxTypeInstrument_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing the third entry of the instrument list disables the commission type box.
            // Its selection is kept, so a later save still applies it.
            if (CmbxTypeInstrument.SelectedIndex == 2)
            {
                CmbxTypeComis.IsEnabled = false;
            }
            else
            {
                CmbxTypeComis.IsEnabled = true;
            }
        }
    }
}
