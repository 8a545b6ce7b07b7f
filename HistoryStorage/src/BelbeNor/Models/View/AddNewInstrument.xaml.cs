/*
 * Window that edits the portfolio's instrument list through two list boxes: instruments available
 * from the terminal and instruments added. The constructor fills both lists and records, in
 * _classCodes, the class code of each displayed string. Every later ClassCodeOf call depends on
 * that record. Buttons and double-clicks move strings between the lists and keep the class-code
 * combo box in step. Removal takes entries out of the portfolio at once, while additions reach it
 * in AddInstruments, which Accept calls. Choosing a class in the combo box rotates the available
 * list so that instruments of that class come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using InfoStructure.Service;
using BelbeNor.Models.Structure;
using BelbeNor.ViewModel;
using BelbeNor.ViewModel.Service;
using BelbeNor.ViewModel.ViewModel;

namespace BelbeNor.Models.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewInstrument.xaml
    /// </summary>
    public partial class AddNewInstrument
    {

        #region Fields
        /// <summary>
        /// Database structure passed to the constructor; its Portfolio.SecureInstruments is read at
        /// start and changed on accept and on removal. It stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private Storages _storages;

        /// <summary>
        /// Class code of each shown instrument string, recorded where the string is joined.
        /// </summary>
        private readonly Dictionary<string, string> _classCodes = new Dictionary<string, string>();
        #endregion

        #region Constructors
        /// <summary>
        /// Конструктор окна
        /// </summary>
        /// <param name="storage">Структура базы данных</param>
        /// <param name="terminal">Ссылка на ТКС Quik</param>
        public AddNewInstrument(Storages storage, global::Adapter.AllTerminals terminal)
        {
            // InitializeComponent creates the named controls, so it must run before the list boxes
            // below are used.
            InitializeComponent();
            _storages = storage;
            foreach (IDSCommon instrmntAdd in _storages.Portfolio.SecureInstruments)
            {
                // Class and security codes are joined with no separator, e.g. TQBR and ABC give
                // TQBRABC. Splitting the string back relies on _classCodes, not on a delimiter.
                LbxInsntrumentAdd.Items.Add(instrmntAdd.ClassCode + "" + instrmntAdd.SecCode);
                // Stored under the same joined key so that ClassCodeOf can later find where to
                // split the string; a repeated key overwrites the earlier entry.
                _classCodes[instrmntAdd.ClassCode + instrmntAdd.SecCode] = instrmntAdd.ClassCode;
            }


            // Takes each terminal code string, skipping null and the literal "nothing". Each
            // security whose class code occurs in that string but whose share code does not gets
            // its share code reset to class code plus security code. Matching is by substring
            // containment, so one string can match several securities.
            foreach (
                Adapter.Security security in from string stringTmp in terminal.ArrayCodeInstruments.ToArray()
                                             where stringTmp != null && !stringTmp.Equals("nothing")
                                             from security in terminal.AllSecurities
                                             where stringTmp.Contains(security.ClassCode)
                                             where !stringTmp.Contains(security.ShareCode)
                                             select security)
            {
                security.ShareCode = string.Copy(security.ClassCode + security.SecureCode);
            }

            // If the terminal's collections are null, the NullReferenceException is caught and the
            // available list keeps whatever was added before it was thrown.
            try
            {
                // Every terminal security is recorded too, so ClassCodeOf works for rows of the
                // available list as well as for portfolio strings.
                foreach (var security in terminal.AllSecurities)
                    _classCodes[security.ClassCode + security.SecureCode] = security.ClassCode;
                // Only codes not already shown in the added list go to the available list; the
                // comparison is by string value.
                foreach (var elemindex in terminal.ArrayCodeInstruments.Where(elemindex => !LbxInsntrumentAdd.Items.Contains(elemindex)).ToList())
                {
                    LbxInitialInstrumtns.Items.Add(elemindex);
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Конструктор окна
        /// </summary>
        public AddNewInstrument()
        {
            // With this constructor _storages stays null and _classCodes stays empty, so portfolio
            // methods and ClassCodeOf need the other constructor.
            InitializeComponent();
        }
        #endregion
        #region MethodsEvents
        /// <summary>
        /// Метод нажатия кнопки отмена
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The caller of ShowDialog receives false.
            DialogResult = false;
            Close();
        }
        /// <summary>
        /// Метод нажатия кнопки добавить
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAccept_Click(object sender, RoutedEventArgs e)
        {
            // The non-short-circuit & evaluates both counts. With no added instruments and no
            // combo entries there is nothing to accept, so the window stays open.
            if (LbxInsntrumentAdd.Items.Count == 0 & CmbxClassCode.Items.Count == 0)
            {
                MessageBox.Show(StrResources.SelectSecurity, StrResources.Note, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // This test is the complement of the one above, so it holds whenever execution reaches
            // it.
            if (LbxInsntrumentAdd.Items.Count > 0 | CmbxClassCode.Items.Count > 0)
            {
                // The portfolio is updated before DialogResult is set, so the caller already sees
                // the new instruments when ShowDialog returns true.
                AddInstruments();
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Splits each added string after its class code: "SPBFUTRIZ5" gives ClassCode "SPBFUT" and
        /// SecCode "RIZ5". Entries already in the portfolio, by IDSCommon equality, are not added twice.
        /// </summary>
        public void AddInstruments()
        {
            // ClassCodeOf throws KeyNotFoundException for a string with no recorded class code;
            // that ends the loop with the earlier items already added.
            foreach (var elemindex in LbxInsntrumentAdd.Items)
            {
                IDSCommon instrmnt = new IDSCommon
                {
                    SecCode = elemindex.ToString().Substring(ClassCodeOf(elemindex).Length),
                    ClassCode = ClassCodeOf(elemindex)
                };
                if (!_storages.Portfolio.SecureInstruments.Contains(instrmnt))
                    _storages.Portfolio.SecureInstruments.Add(instrmnt);
            }
        }

        /// <summary>
        /// Метод нажатия кнопки добавить все инструменты
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddAllInstrument_Click(object sender, RoutedEventArgs e)
        {
            // Always taking index 0 keeps the moved instruments in their order.
            while (LbxInitialInstrumtns.Items.Count > 0)
            {
                LbxInsntrumentAdd.Items.Add(LbxInitialInstrumtns.Items[0]);
                LbxInitialInstrumtns.Items.RemoveAt(0);
            }
            // With every instrument moved there is nothing left to filter by class, so the combo
            // box is emptied.
            CmbxClassCode.Items.Clear();
        }

        /// <summary>
        /// Метод двойного нажимания на инструмент
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LbxInitialInstrumtns_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Acts only when a row is selected. After the move the first remaining row is
            // selected, so repeated double-clicks keep moving instruments.
            if (LbxInitialInstrumtns.SelectedItem != null && LbxInitialInstrumtns.Items.Count > 0)
            {
                LbxInsntrumentAdd.Items.Add(LbxInitialInstrumtns.SelectedItem);
                LbxInitialInstrumtns.Items.Remove(LbxInitialInstrumtns.SelectedItem);
                if (!LbxInitialInstrumtns.Items.IsEmpty)
                    LbxInitialInstrumtns.SelectedIndex = 0;
            }
            // Drops the class code of the first added instrument from the class filter.
            if (LbxInsntrumentAdd.Items.Count > 0)
                CmbxClassCode.Items.Remove(ClassCodeOf(LbxInsntrumentAdd.Items[0]));
        }


        /// <summary>
        /// Метод нажатия кнопки добавить инструмент
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddInstrument_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as the double-click handler on the available list.
            if (LbxInitialInstrumtns.SelectedItem != null && LbxInitialInstrumtns.Items.Count > 0)
            {
                LbxInsntrumentAdd.Items.Add(LbxInitialInstrumtns.SelectedItem);
                LbxInitialInstrumtns.Items.Remove(LbxInitialInstrumtns.SelectedItem);
                if (!LbxInitialInstrumtns.Items.IsEmpty)
                    LbxInitialInstrumtns.SelectedIndex = 0;
            }
            // As in the double-click handler, the removed class code is that of the first added
            // instrument, whichever instrument was just moved.
            if (LbxInsntrumentAdd.Items.Count > 0)
                CmbxClassCode.Items.Remove(ClassCodeOf(LbxInsntrumentAdd.Items[0]));
        }

        /// <summary>
        /// Removes the selected added instruments from the portfolio at once, rebuilding each
        /// IDSCommon from the displayed string with the same split used when adding.
        /// </summary>
        private void DelInstruments()
        {
            // Works on all selected rows, while the handlers that call it move only the first
            // selected row back. Info is also set from the displayed string.
            foreach (IDSCommon instrmnt in LbxInsntrumentAdd.SelectedItems.Cast<object>().Select(elemindex => new IDSCommon
            {
                Info = elemindex.ToString(),
                SecCode = elemindex.ToString().Substring(ClassCodeOf(elemindex).Length),
                ClassCode = ClassCodeOf(elemindex)
            }))
            {
                // Contains and Remove rely on IDSCommon equality, so an instrument not found in
                // the portfolio is skipped.
                if (_storages.Portfolio.SecureInstruments.Contains(instrmnt))
                    _storages.Portfolio.SecureInstruments.Remove(instrmnt);
            }
        }

        /// <summary>
        /// Метод нажатия кнопки удалить инструмент
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelInstrument_Click(object sender, RoutedEventArgs e)
        {
            // Portfolio removal runs before the selection check; with nothing selected it removes
            // nothing and the method returns.
            DelInstruments();
            if (LbxInsntrumentAdd.SelectedItem == null)
                return;

            // When the row's class matches the class chosen in the combo box, that code is already
            // listed there. Otherwise it is registered through AddToLbxInititalInstruments before
            // the row goes back to the available list.
            if (CmbxClassCode.SelectedItem != null && ClassCodeOf(LbxInsntrumentAdd.Items[LbxInsntrumentAdd.SelectedIndex]) == CmbxClassCode.SelectedItem.ToString())
                LbxInitialInstrumtns.Items.Add(LbxInsntrumentAdd.SelectedItem);
            else
            {
                AddToLbxInititalInstruments(ClassCodeOf(LbxInsntrumentAdd.SelectedItem));
                LbxInitialInstrumtns.Items.Add(LbxInsntrumentAdd.SelectedItem);
            }
            // Moves the selection one row down; from -1 (nothing selected) this selects the first
            // row.
            LbxInitialInstrumtns.SelectedIndex = LbxInitialInstrumtns.SelectedIndex + 1;
            // Removal comes last because SelectedItem and SelectedIndex are read above and change
            // once the row is gone.
            LbxInsntrumentAdd.Items.RemoveAt(LbxInsntrumentAdd.SelectedIndex);

        }

        /// <summary>
        /// Метод двойного нажимания на добавленный инструмент
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LbxInsntrumentAdd_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (LbxInsntrumentAdd.SelectedItem == null)
                return;

            // The class code is registered unless that bare code string is itself an item of the
            // available list.
            if (!LbxInitialInstrumtns.Items.Contains(ClassCodeOf(LbxInsntrumentAdd.SelectedItem)))
                AddToLbxInititalInstruments(ClassCodeOf(LbxInsntrumentAdd.SelectedItem));
            
            LbxInitialInstrumtns.Items.Add(LbxInsntrumentAdd.SelectedItem);
            // Selects the returned row; IndexOf finds the first equal string.
            if (LbxInitialInstrumtns.Items.Contains(LbxInsntrumentAdd.SelectedItem))
                LbxInitialInstrumtns.SelectedIndex = LbxInitialInstrumtns.Items.IndexOf(LbxInsntrumentAdd.SelectedItem);
            // DelInstruments reads SelectedItems, so it must run before the row is removed below.
            DelInstruments();
            LbxInsntrumentAdd.Items.RemoveAt(LbxInsntrumentAdd.SelectedIndex);
        }

        /// <summary>
        /// Метод нажатия кнопки удалить все инструменты
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelAllInstrument_Click(object sender, RoutedEventArgs e)
        {
            // Takes index 0 on each pass, like the move-all button. Unlike the single-row
            // handlers, this leaves portfolio entries in place.
            while (LbxInsntrumentAdd.Items.Count > 0)
            {
                // Same class check as the single-row delete: only codes other than the one chosen
                // in the combo box are passed to AddToLbxInititalInstruments.
                if (CmbxClassCode.SelectedItem != null && ClassCodeOf(LbxInsntrumentAdd.Items[0]) == CmbxClassCode.SelectedItem.ToString())
                    LbxInitialInstrumtns.Items.Add(LbxInsntrumentAdd.Items[0]);
                else
                {
                    AddToLbxInititalInstruments(ClassCodeOf(LbxInsntrumentAdd.Items[0]));
                    LbxInitialInstrumtns.Items.Add(LbxInsntrumentAdd.Items[0]);
                }
                LbxInsntrumentAdd.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Only the listed class codes are registered; any other code is ignored. Each call adds
        /// the code once to the shared CollectionsForChoose.ClassCodeForCombox and rebuilds the
        /// combo box from it, so the box always mirrors that collection.
        /// </summary>
        private void AddToLbxInititalInstruments(string classCode)
        {
            // The nine cases differ only in the literal they add. A class code needs a case here
            // to appear in the combo box.
            switch (classCode)
            {
                case "SPBFUT":
                    CollectionsForChoose.ClassCodeForCombox.Add("SPBFUT");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                case "TQBR":
                    CollectionsForChoose.ClassCodeForCombox.Add("TQBR");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                case "CETS":
                    CollectionsForChoose.ClassCodeForCombox.Add("CETS");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                case "EQBR":
                    CollectionsForChoose.ClassCodeForCombox.Add("EQBR");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                case "QJSIM":
                    CollectionsForChoose.ClassCodeForCombox.Add("QJSIM");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                case "SPBOPT":
                    CollectionsForChoose.ClassCodeForCombox.Add("SPBOPT");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                case "TQBS":
                    CollectionsForChoose.ClassCodeForCombox.Add("TQBS");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                case "TQIF":
                    CollectionsForChoose.ClassCodeForCombox.Add("TQIF");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                case "MICEX":
                    CollectionsForChoose.ClassCodeForCombox.Add("MICEX");
                    CmbxClassCode.Items.Clear();
                    foreach (var variant in CollectionsForChoose.ClassCodeForCombox)
                        CmbxClassCode.Items.Add(variant);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Class code with which the shown instrument string was joined.
        /// </summary>
        private string ClassCodeOf(object code)
        {
            // The key is the item's ToString, i.e. the joined string; a string the constructor
            // never recorded throws KeyNotFoundException.
            return _classCodes[code.ToString()];
        }

        /// <summary>
        /// Rotates the available list so its first row belongs to the class chosen in the combo
        /// box, e.g. rows TQBRABC, SPBFUTXYZ with SPBFUT chosen become SPBFUTXYZ, TQBRABC.
        /// </summary>
        private void CmbxClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // There is nothing to rotate with an empty list or no chosen class.
            if (LbxInitialInstrumtns.Items.Count < 1)
                return;
            if (CmbxClassCode.SelectedItem == null)
                return;
            // Substring(0) yields the same text, so this compares the chosen class with the first
            // row's class; if they already match, no rotation is needed.
            if (CmbxClassCode.SelectedItem.ToString().Substring(0) == ClassCodeOf(LbxInitialInstrumtns.Items[0]))
                return;
            // Each pass moves the front row to the end, so the rows keep their cyclic order. The
            // loop stops as soon as the front row has the chosen class.
            while (ClassCodeOf(LbxInitialInstrumtns.Items[0]) != CmbxClassCode.SelectedItem.ToString().Substring(0))
            {
                LbxInitialInstrumtns.Items.Add(LbxInitialInstrumtns.Items[0]);
                LbxInitialInstrumtns.Items.RemoveAt(0);
            }
        }
        #endregion
    }
}
