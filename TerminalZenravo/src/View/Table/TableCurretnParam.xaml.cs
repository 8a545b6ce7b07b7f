/*
 * Securities table whose context menu and double click both open one shared SendOrder window for
 * the selected security. The window is built on first use and later reused, refreshed through
 * UpdateSecInfo rather than recreated.
 */
using System.Windows;
using System.Windows.Input;
using BelbeNor.Table;

namespace TerminalZenravo.View.Table
{
    /// <summary>
    /// Логика взаимодействия для TableCurretnParam.xaml
    /// </summary>
    public partial class TableCurretnParam
    {
        #region fields

        private MainWindow _main;
        /// <summary>
        /// Built lazily and then reused, so at most one SendOrder window exists per table.
        /// </summary>
        private SendOrder _sendOrder { get; set; }

        #endregion

        public TableCurretnParam(MainWindow main)
        {
            InitializeComponent();

            _main = main;
        }

        /// <summary>
        /// Открывает новое окошко Send Order
        /// </summary>
        private void MnitNewOrder_OnClick(object sender, RoutedEventArgs e)
        {
            // The as cast gives null when nothing is selected or the row is not an ISecurity, and
            // that null is passed on to SendOrder.
            SendOrder(dtgdSecurities.SelectedItem as ISecurity);
        }

        /// <summary>
        /// Открывает окошко нового ордера по дабл клику
        /// </summary>
        /// <param name="sec"></param>
        private void OpenOrderForm(ISecurity sec)
        {
            bool isNewForm;
            if (_sendOrder == null)
            {
                _sendOrder = new SendOrder(sec);
                _sendOrder.Show();
                isNewForm = true;
            }
            else
            {
                // A reused window gets its localized title set again, is refreshed with the new
                // security and is brought to the front.
                _sendOrder.Title = _main.Localization["ETS_NewOrder"];
                _sendOrder.UpdateSecInfo(sec);
                _sendOrder.Activate();
                isNewForm = false;
            }

            // ManualSecChange is set only on a window that has just been created; a reused one
            // keeps its current value.
            if (isNewForm)
            {
                _sendOrder.ManualSecChange = true;
            }

            // The price is filled in on both paths, after the security has been set.
            _sendOrder.SetPrice();
        }

        /// <summary>
        /// Открывает окошко нового ордера по кнопке
        /// </summary>
        /// <param name="sec"></param>
        private void SendOrder(ISecurity sec)
        {
            // The menu path reuses the window the same way, but sets neither the title nor
            // ManualSecChange, and does not call SetPrice.
            if (_sendOrder == null)
                _sendOrder = new SendOrder(sec);
            else
            {
                _sendOrder.UpdateSecInfo(sec);
            }

            // Show followed by Activate makes a reused window visible again and brings it to the
            // front.
            _sendOrder.Show();
            _sendOrder.Activate();
        }

        /// <summary>
        /// Открывает окошко нового ордера по дабл клику
        /// </summary>
        private void DtgdSecurities_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A sum of zero means neither rows nor cells are selected. With cell selection only,
            // the row item of the first selected cell is used.
            if (dtgdSecurities.SelectedItems.Count + dtgdSecurities.SelectedCells.Count == 0)
                return;
            OpenOrderForm((dtgdSecurities.SelectedItems.Count > 0)
                ? dtgdSecurities.SelectedItem as ISecurity
                : (dtgdSecurities.SelectedCells[0].Item as ISecurity));
        }
    }
}
