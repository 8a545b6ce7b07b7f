/*
 * Dialog for choosing instruments to remove from a storage. The combo box lists distinct security
 * classes, and picking one fills the left list with that class's security codes. Buttons or
 * double-clicks move codes into the deletion list or take them back out. Accept removes the queued
 * codes from StorageInstruments, rebuilds Instruments from what remains and closes with
 * DialogResult true. Cancel only closes with false. Both lists hold Item objects whose Content is
 * the security code string, and removal matches on that string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BelbeNor.Models.View
{
    /// <summary>
    /// Логика взаимодействия для DelInstrumentsView.xaml
    /// </summary>
    public partial class DelInstrumentsView
    {
        /// <summary>
        /// Storage passed in by the caller; Accept changes its StorageInstruments and Instruments,
        /// while the dialog itself only reads StorageTransaqInstruments.
        /// </summary>
        private Storages _storages;

        public DelInstrumentsView(Storages storage)
        {
            InitializeComponent();
            _storages = storage;
            // Классы инструментов хранилища: выбор класса показывает его инструменты
            foreach (var classCode in _storages.StorageTransaqInstruments.Select(i => i.SecClass).Distinct())
                CmbxClassCode.Items.Add(new Item { Content = classCode });
        }

        #region Обработчики событий

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            WinDelInstrument.DialogResult = false;
            Close();
        }

        /// <summary>
        /// DelInstruments must run before AddInstruments, because the rebuild of Instruments reads
        /// the already filtered StorageInstruments.
        /// </summary>
        private void BtnAccept_Click(object sender, RoutedEventArgs e)
        {
            DelInstruments();
            AddInstruments();
            WinDelInstrument.DialogResult = true;
            Close();

        }

        public void AddInstruments()
        {
            foreach (Item item in LbxInsntrumentDel.Items)
            {
                if (_storages.StorageInstruments.Contains(item.Content.ToString()))
                    _storages.StorageInstruments.Remove(item.Content.ToString());
            };

            // Instruments is emptied and then refilled from StorageInstruments rather than edited
            // item by item.
            _storages.Instruments.Clear();

            foreach (var storageInstrument in _storages.StorageInstruments)
            {
                // Each add is queued on the current thread's dispatcher instead of running now, so
                // Instruments fills only after this handler returns; each lambda captures its own
                // loop variable.
                System.Windows.Threading.Dispatcher.CurrentDispatcher
                    .BeginInvoke(() => _storages.Instruments.Add(storageInstrument));

            };
        }
        #endregion

        #region Кнопки управления выбором

        /// <summary>
        /// Copies every code currently shown for the chosen class into the deletion list.
        /// </summary>
        private void BtnAddAllInstrument_Click(object sender, RoutedEventArgs e)
        {
            foreach (Item t in LbxInitialInstrumtns.Items.Cast<Item>().ToList())
                LbxInsntrumentDel.Items.Add(t);
        }

        private void LbxInitialInstrumtns_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (LbxInitialInstrumtns.SelectedItem != null)
                LbxInsntrumentDel.Items.Add(LbxInitialInstrumtns.SelectedItem);

        }

        private void BtnAddInstrument_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = LbxInitialInstrumtns.SelectedItem;

            if (selectedItem == null) return;

            LbxInsntrumentDel.Items.Add(LbxInitialInstrumtns.SelectedItem);

        }

        private void DelInstruments()
        {
            // Deferred query: it is not run here but evaluated again inside the filter below,
            // comparing each stored string with the Item content strings.
            var del = _storages.StorageInstruments.Where(cb => LbxInsntrumentDel.Items.Cast<Item>().Any(item => item.Content.ToString() == cb));

            // ToList builds a new list before the assignment. Example: storage SBER and GAZP with
            // GAZP queued for deletion leaves only SBER.
            _storages.StorageInstruments = _storages.StorageInstruments.Where(cd => (del.Contains(cd) == false)).ToList();

        }

        private void BtnDelInstrument_Click(object sender, RoutedEventArgs e)
        {
            if (LbxInsntrumentDel.SelectedItem != null)
                LbxInsntrumentDel.Items.Remove(LbxInsntrumentDel.SelectedItem);
        }

        private void LbxInsntrumentAdd_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            if (LbxInsntrumentDel.SelectedItem != null)
                LbxInsntrumentDel.Items.Remove(LbxInsntrumentDel.SelectedItem);
        }

        /// <summary>
        /// Only empties the pending deletion list; the storage is untouched until Accept.
        /// </summary>
        private void BtnDelAllInstrument_Click(object sender, RoutedEventArgs e)
        {
            LbxInsntrumentDel.Items.Clear();

        }

        /// <summary>
        /// Appends rather than replaces, so callers must clear the list first, as the selection
        /// handler does.
        /// </summary>
        private void AddToLbxInititalInstruments(string classCode)
        {

            var listInstrumentProvider = _storages.StorageTransaqInstruments;


            IEnumerable<Transaq.Instrument> classCodeInstruments = listInstrumentProvider.Where(cd => cd.SecClass == classCode);

            foreach (Transaq.Instrument instrument in classCodeInstruments)
            {


                Item item = new Item();
                item.Content = instrument.SecCode;
                LbxInitialInstrumtns.Items.Add(item);
            }

        }

        private void CmbxClassCode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;
            if (comboBox == null || comboBox.SelectedItem == null) return;
            var item = comboBox.SelectedItem as Item;
            var classCode = item.Content.ToString();

            // Without clearing, codes from the previously chosen class would stay alongside the
            // new ones.
            LbxInitialInstrumtns.Items.Clear();

            AddToLbxInititalInstruments(classCode);
        }
        #endregion

    }
}
