/*
 * Runs a WPF dialog that edits a working copy of a filter. The user types a formula into a rich
 * text box or picks operators and series fields from menus, and the text becomes the filter's
 * NameCode. The constructor clones the incoming FiltrModel into _filtrTmp, builds the table of
 * word-to-code replacements and adds the main instrument's menu. Window_Loaded then fills the
 * condition, logic and series menus and shows the saved name, code and description. Menu clicks
 * insert codes at the caret, and the text handlers rebuild NameCode from the document and apply
 * the replacements. Save copies the edited fields back into the caller's filter, while Cancel
 * closes without copying.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;
using DralaTec.Data;
using DralaTec.Model;

namespace ModulSolution.View.Charts
{
    /// <summary>
    /// Логика взаимодействия для ChartFiltr.xaml
    /// </summary>
    public partial class ChartFiltr : Window
    {

        /// <summary>
        /// The codes for conditions and logic words are each used twice: as a replacement in
        /// _translateCode, and as the text that a menu item inserts into the formula.
        /// </summary>
        private string _condEqual;
        private string _condNotEqual;
        private string _condBig;
        private string _condBigEqual;
        private string _condLess;
        private string _condLessEqual;
        private string _addAnd;
        private string _addOr;
        private string _addDouble;
        private string _addBool;
        /// <summary>
        /// These are word-to-code replacement pairs, applied in sorted order to the formula text
        /// every time NameCode is rebuilt.
        /// </summary>
        private List<TranslaterCode> _translateCode;
        /// <summary>
        /// This is the caller's filter. It is written only in BtnSave_Click, from the fields of
        /// _filtrTmp.
        /// </summary>
        private FiltrModel _filtr;
        private StratetgyItem _stratetgyItem;
        /// <summary>
        /// This flag is shared by the menu click handlers and both formula text handlers, which
        /// clear it.
        /// </summary>
        private bool _change;
        private string _error;
        /// <summary>
        /// This is the working clone that the dialog edits and that the colour popup binds to, so
        /// edits reach _filtr only through Save.
        /// </summary>
        private FiltrModel _filtrTmp;


        public ChartFiltr(BaseRobotModel brm, StratetgyItem stratetgyItem, FiltrModel filtr)
        {
            // The culture language is set before InitializeComponent, so the elements built from
            // XAML pick it up.
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);
            InitializeComponent();

            _stratetgyItem = stratetgyItem;
            _filtr = filtr;
            _condEqual = "0032#0061#0062";
            _condNotEqual = "2717";
            _condBig = "0062";
            _condBigEqual = "2265#0062";
            _condLess = "0060";
            _condLessEqual = "2264";
            _addAnd = "0061#0064#0064";
            _addOr = "0072#0072#0061";
            _addDouble = "0062#0062#0062";
            _addBool = "0062#0062#0061#0074";

            _translateCode = new List<TranslaterCode>();
            var translaterCode = new TranslaterCode();
            translaterCode.Name = "Equal";
            translaterCode.NameCode = _condEqual;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "NotEqual";
            translaterCode.NameCode = _condNotEqual;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "Big";
            translaterCode.NameCode = _condBig;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "BigEqual";
            translaterCode.NameCode = _condBigEqual;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "Less";
            translaterCode.NameCode = _condLess;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "LessEqual";
            translaterCode.NameCode = _condLessEqual;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "And";
            translaterCode.NameCode = _addAnd;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "Or";
            translaterCode.NameCode = _addOr;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "Double";
            translaterCode.NameCode = _addDouble;
            _translateCode.Add(translaterCode);

            translaterCode = new TranslaterCode();
            translaterCode.Name = "Bool";
            translaterCode.NameCode = _addBool;
            _translateCode.Add(translaterCode);

            // Order matters because TxbxFormula_TextChanged applies the Name-to-NameCode
            // replacements in list order. Entries with a longer Name come first, and ties go
            // to the longer NameCode.
            _translateCode.Sort((a, b) =>
            {
                // The comparer returns -1 when a should come first. For example, LessEqual (9
                // letters) sorts before NotEqual (8). BigEqual also has 8 letters, but it sorts
                // before NotEqual because its NameCode is longer.
                if (a.Name.Length > b.Name.Length ||
                    (a.Name.Length == b.Name.Length && a.NameCode.Length > b.NameCode.Length))
                    return -1;
                if (a.Name.Length < b.Name.Length ||
                    (a.Name.Length == b.Name.Length && a.NameCode.Length < b.NameCode.Length))
                    return 1;
                if (a.NameCode == b.NameCode && a.Name == b.Name)
                    return 0;
                return 1;
            });

            // The dialog edits a clone, so that Cancel can close without any change reaching the
            // caller's filter.
            _filtrTmp = ModelSerializer.Clone(filtr);

            //Основной кандлес
            var instrumentRaw = brm.GetFinInfoInstrument();
            // The main instrument is added in the constructor, before Loaded fires. This places
            // its menu under MnitSeries ahead of the "-" item and the other series that CreateMenu
            // adds later.
            CreateMenuCandle(instrumentRaw, true, 0);

            // The menus and the text box are filled on Loaded rather than here, once the XAML
            // elements have been laid out.
            Loaded += Window_Loaded;
        }

        /// <summary>
        /// This handler fills the condition, logic and series menus, then shows the filter's saved
        /// name, formula code and description.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CreateMenu();
            TxbxName.Text = _filtrTmp.Name;
            // The name box is sized from the length of the code, at 27 units per character. For
            // example, a NameCode of 4 characters gives a width of 108. An empty code gives NaN,
            // which lets WPF size the box automatically.
            TxbxName.Width = _filtrTmp.NameCode.Length > 0 ? _filtrTmp.NameCode.Length * 27 : double.NaN;
            // The formula document is replaced by a single run holding the stored code.
            // TxbxFormula_TextChanged then rebuilds NameCode from this run.
            parag.Inlines.Clear();
            parag.Inlines.Add(new Run(_filtrTmp.NameCode));
            TxbxDescription.Text = _filtrTmp.Description;
        }

        /// <summary>
        /// This method builds the menus. Each condition and logic item shows its symbol and code in
        /// the header, and keeps the code in DataContext for the click handler to insert.
        /// </summary>
        private void CreateMenu()
        {
            //Condition
            MenuItem mnitMenu = MnitCondition;
            MenuItem mnitSubMenu = new MenuItem();
            string header;

            header = string.Format("= ({0})", _condEqual);
            mnitSubMenu.Header = header;
            mnitSubMenu.Click += MnitCondition_Click;
            mnitSubMenu.DataContext = _condEqual;
            mnitMenu.Items.Add(mnitSubMenu);

            mnitSubMenu = new MenuItem();
            header = string.Format("≠ ({0}) ", _condNotEqual);
            mnitSubMenu.Header = header;
            mnitSubMenu.Click += MnitCondition_Click;
            mnitSubMenu.DataContext = _condNotEqual;

            mnitMenu.Items.Add(mnitSubMenu);

            mnitSubMenu = new MenuItem();
            header = string.Format("> ({0})", _condBig);
            mnitSubMenu.Header = header;
            mnitSubMenu.Click += MnitCondition_Click;
            mnitSubMenu.DataContext = _condBig;

            mnitMenu.Items.Add(mnitSubMenu);

            mnitSubMenu = new MenuItem();
            header = string.Format("≥ ({0})", _condBigEqual);
            mnitSubMenu.Header = header;
            mnitSubMenu.Click += MnitCondition_Click;
            mnitSubMenu.DataContext = _condBigEqual;
            mnitMenu.Items.Add(mnitSubMenu);

            mnitSubMenu = new MenuItem();
            header = string.Format("< ({0}) ", _condLess);
            mnitSubMenu.Header = header;
            mnitSubMenu.Click += MnitCondition_Click;
            mnitSubMenu.DataContext = _condLess;

            mnitMenu.Items.Add(mnitSubMenu);

            mnitSubMenu = new MenuItem();
            header = string.Format("≤ ({0}) ", _condLessEqual);
            mnitSubMenu.Header = header;
            mnitSubMenu.Click += MnitCondition_Click;
            mnitSubMenu.DataContext = _condLessEqual;
            mnitMenu.Items.Add(mnitSubMenu);

            //Add
            mnitMenu = MnitAdd;
            mnitSubMenu = new MenuItem();
            header = string.Format("and ({0})", _addAnd);
            mnitSubMenu.Header = header;
            mnitSubMenu.Click += MnitAdd_Click;
            mnitSubMenu.DataContext = _addAnd;
            mnitMenu.Items.Add(mnitSubMenu);

            mnitSubMenu = new MenuItem();
            header = string.Format("or ({0})", _addOr);
            mnitSubMenu.Header = header;
            mnitSubMenu.Click += MnitAdd_Click;
            mnitSubMenu.DataContext = _addOr;
            mnitMenu.Items.Add(mnitSubMenu);

            //Main
            mnitMenu = MnitSeries;

            // The "-" item separates the Main entry, added in the constructor, from the series
            // entries added below.
            mnitMenu.Items.Add("-");

            // Only Line, Area and Candle series get menus. Index grows only for those, so the
            // SeriesN numbers have no gaps even when other series types are skipped.
            var instruments = ChartsModel.GetInstrumentsForSeries(_stratetgyItem);
            int index = 0;
            foreach (var instrument in instruments)
            {
                switch (instrument.TypeSeries.TypeName)
                {
                    case "Line":
                    {
                        // DataArr is cloned, so zeroing entries for the menu leaves the
                        // instrument's own array unchanged.
                        var data = ModelSerializer.Clone(instrument.DataArr);
                        // For a Line series, only element 0 is zeroed before the menu is built.
                        data[0] = 0;
                        var tmpInstrument = new FinInfoInstrument
                        {
                            Name = instrument.Name,
                            Data = data,
                            DateTime = instrument.DateTime
                        };
                        CreateMenuCandle(tmpInstrument, false, index);
                        index++;
                        break;
                    }
                    case "Area":
                    {
                        var data = ModelSerializer.Clone(instrument.DataArr);
                        // For an Area series, elements 0, 2 and 3 are zeroed.
                        data[0] = 0;
                        data[2] = 0;
                        data[3] = 0;
                        var tmpInstrument = new FinInfoInstrument
                        {
                            Name = instrument.Name,
                            Data = data,
                            DateTime = instrument.DateTime
                        };
                        CreateMenuCandle(tmpInstrument, false, index);
                        index++;
                        break;
                    }
                    case "Candle":
                    {
                        // A Candle series is passed as is, with no copy.
                        CreateMenuCandle(instrument, false, index);
                        index++;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This method builds one series submenu with a debug item and four field menus: Open,
        /// Close, Min and Max. Each field menu holds a Value item, a debug item and one "Pos" item
        /// for each element of item.Data. The code that a click inserts comes from DataContext.
        /// </summary>
        private void CreateMenuCandle(FinInfoInstrument item, bool isMain, int index)
        {
            // The main instrument is always named "Main", whatever the index. The others are named
            // "Series" followed by the index, for example "Series0".
            string seriesCode = isMain ? "Main" : "Series" + index;
            var codeNumber = new[]
            {
                seriesCode,
                seriesCode + ".Open",
                seriesCode + ".Close",
                seriesCode + ".Min",
                seriesCode + ".Max"
            };

            //name
            string header = string.Format("{0} ({1})", item.Name, codeNumber[0]);
            var mnitSubMenu = new MenuItem();
            mnitSubMenu.Header = header;
            // Debug items show their own code in a message box instead of inserting it.
            var mnitDebug = new MenuItem();
            mnitDebug.DataContext = codeNumber[0];
            mnitDebug.Header = codeNumber[0] + "Deb";
            mnitDebug.Click += MnitDebug_Click;
            mnitSubMenu.Items.Add(mnitDebug);
            
            //open
            header = string.Format("Open ({0})", codeNumber[1]);

            var mnitMenu = new MenuItem();
            mnitMenu.DataContext = seriesCode;
            mnitMenu.Header = header;

            var mnitSubSubMenu = new MenuItem();
            mnitSubSubMenu.Click += MnitCandle_Click;
            mnitSubSubMenu.DataContext = codeNumber[1];
            mnitSubSubMenu.Header = "Value";
            mnitMenu.Items.Add(mnitSubSubMenu);

            var mnitSubSubSubMenu = new MenuItem();
            mnitSubSubSubMenu.Click += MnitDebug_Click;
            mnitSubSubSubMenu.DataContext = codeNumber[1];
            mnitSubSubSubMenu.Header = codeNumber[1] + "Deb";
            mnitMenu.Items.Add(mnitSubSubSubMenu);

            // Positions are numbered from 1. For example, Data with 3 elements gives the codes
            // Series0.Open#1, Series0.Open#2 and Series0.Open#3. The values of the elements are
            // not read, only how many there are.
            double dataIndex = 0;
            foreach (var data in item.Data)
            {
                mnitSubSubSubMenu = new MenuItem();
                dataIndex++;
                mnitSubSubSubMenu.Click += MnitCandle_Click;
                mnitSubSubSubMenu.DataContext = codeNumber[1] + "#" + dataIndex;
				mnitSubSubSubMenu.Header = "Pos " + dataIndex;
                mnitMenu.Items.Add(mnitSubSubSubMenu);
            }

            mnitSubMenu.Items.Add(mnitMenu);

            //close
            header = string.Format("Close ({0})", codeNumber[2]);

            mnitMenu = new MenuItem();
            mnitMenu.DataContext = seriesCode;
            mnitMenu.Header = header;

            mnitSubSubMenu = new MenuItem();
            mnitSubSubMenu.Click += MnitCandle_Click;
            mnitSubSubMenu.DataContext = codeNumber[2];
            mnitSubSubMenu.Header = "Value";
            mnitMenu.Items.Add(mnitSubSubMenu);

            mnitSubSubSubMenu = new MenuItem();
            mnitSubSubSubMenu.Click += MnitDebug_Click;
            mnitSubSubSubMenu.DataContext = codeNumber[2];
            mnitSubSubSubMenu.Header = codeNumber[2] + "Deb";
            mnitMenu.Items.Add(mnitSubSubSubMenu);

            dataIndex = 0;
            foreach (var data in item.Data)
            {
                mnitSubSubSubMenu = new MenuItem();
                dataIndex++;
                mnitSubSubSubMenu.Click += MnitCandle_Click;
                mnitSubSubSubMenu.DataContext = codeNumber[2] + "#" + dataIndex;
				mnitSubSubSubMenu.Header = "Pos " + dataIndex;
                mnitMenu.Items.Add(mnitSubSubSubMenu);
            }

            mnitSubMenu.Items.Add(mnitMenu);

            //min
            header = string.Format("Min ({0})", codeNumber[3]);

            mnitMenu = new MenuItem();
            mnitMenu.DataContext = seriesCode;
            mnitMenu.Header = header;

            mnitSubSubMenu = new MenuItem();
            mnitSubSubMenu.Click += MnitCandle_Click;
            mnitSubSubMenu.DataContext = codeNumber[3];
            mnitSubSubMenu.Header = "Value";
            mnitMenu.Items.Add(mnitSubSubMenu);

            mnitSubSubSubMenu = new MenuItem();
            mnitSubSubSubMenu.Click += MnitDebug_Click;
            mnitSubSubSubMenu.DataContext = codeNumber[3];
            mnitSubSubSubMenu.Header = codeNumber[3] + "Deb";
            mnitMenu.Items.Add(mnitSubSubSubMenu);

            dataIndex = 0;
            foreach (var data in item.Data)
            {
                mnitSubSubSubMenu = new MenuItem();
                dataIndex++;
                mnitSubSubSubMenu.Click += MnitCandle_Click;
                mnitSubSubSubMenu.DataContext = codeNumber[3] + "#" + dataIndex;
				mnitSubSubSubMenu.Header = "Pos " + dataIndex;
                mnitMenu.Items.Add(mnitSubSubSubMenu);
            }

            mnitSubMenu.Items.Add(mnitMenu);

            //max
            header = string.Format("Max ({0})", codeNumber[4]);

            mnitMenu = new MenuItem();
            mnitMenu.DataContext = seriesCode;
            mnitMenu.Header = header;

            mnitSubSubMenu = new MenuItem();
            mnitSubSubMenu.Click += MnitCandle_Click;
            mnitSubSubMenu.DataContext = codeNumber[4];
            mnitSubSubMenu.Header = "Value";
            mnitMenu.Items.Add(mnitSubSubMenu);

            mnitSubSubSubMenu = new MenuItem();
            mnitSubSubSubMenu.Click += MnitDebug_Click;
            mnitSubSubSubMenu.DataContext = codeNumber[4];
            mnitSubSubSubMenu.Header = codeNumber[4] + "Deb";
            mnitMenu.Items.Add(mnitSubSubSubMenu);

            dataIndex = 0;
            foreach (var data in item.Data)
            {
                mnitSubSubSubMenu = new MenuItem();
                dataIndex++;
                mnitSubSubSubMenu.Click += MnitCandle_Click;
                mnitSubSubSubMenu.DataContext = codeNumber[4] + "#" + dataIndex;
				mnitSubSubSubMenu.Header = "Pos " + dataIndex;
                mnitMenu.Items.Add(mnitSubSubSubMenu);
            }

            mnitSubMenu.Items.Add(mnitMenu);

            // Every series submenu is added to MnitSeries. The Main entry is added first, because
            // of the call order in the constructor.
            MnitSeries.Items.Add(mnitSubMenu);
        }

        /// <summary>
        /// This handler shows the code held in the clicked item's DataContext, so the user can see
        /// what a menu entry would insert.
        /// </summary>
        private void MnitDebug_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(((MenuItem)sender).DataContext.ToString());
        }

        private void MnitCondition_Click(object sender, RoutedEventArgs e)
        {
            string code = ((MenuItem)sender).DataContext.ToString();
            // The code is inserted into the current run at the caret, and the resulting text
            // event rebuilds NameCode.
            TxbxFormula.CaretPosition.InsertTextInRun(code);
            // Clearing the flag makes the TextChanged event raised by the insertion rebuild
            // NameCode rather than skip it.
            _change = false;
        }

        /// <summary>
        /// This handler inserts the logic word's code at the caret in the same way as
        /// MnitCondition_Click.
        /// </summary>
        private void MnitAdd_Click(object sender, RoutedEventArgs e)
        {
            string code = ((MenuItem)sender).DataContext.ToString();
            TxbxFormula.CaretPosition.InsertTextInRun(code);
            _change = false;
        }

        /// <summary>
        /// This handler inserts a series field code, such as Main.Close or Series1.Min#2, at the
        /// caret.
        /// </summary>
        private void MnitCandle_Click(object sender, RoutedEventArgs e)
        {
            string code = ((MenuItem)sender).DataContext.ToString();
            TxbxFormula.CaretPosition.InsertTextInRun(code);
            _change = false;
        }

        /// <summary>
        /// Only these six fields are copied back, and any other field of _filtrTmp stays behind.
        /// The copy goes into the object the caller passed in, so the caller sees the change by
        /// reference.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            _filtr.Name = _filtrTmp.Name;
            _filtr.NameCode = _filtrTmp.NameCode;
            _filtr.Description = _filtrTmp.Description;
            _filtr.BoolPaint = _filtrTmp.BoolPaint;
            _filtr.Color = _filtrTmp.Color;
            _filtr.Result = _filtrTmp.Result;
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This method turns each character of the working NameCode into upper-case hex and appends
        /// "#". Values below 256 get 2 digits, below 4096 get 3, and the rest get 4. For example,
        /// 'A' (65) gives "41#".
        /// </summary>
        private void ConvertorCode()
        {
            string tmp = "";
            foreach (char c in _filtrTmp.NameCode)
            {
                int i = c;
                string code = "";
                if (i < 256)
                    code = i.ToString("X2");
                else if (i < 4096)
                    code = i.ToString("X3");
                else if (i < 65536)
                    code = i.ToString("X4");
                tmp += code + "#";
            }
        }

        /// <summary>
        /// This handler rebuilds the working NameCode after every edit of the formula box.
        /// </summary>
        private void TxbxFormula_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_filtrTmp == null)
                return;

            // When _change is set, the next text event skips one rebuild of NameCode, then
            // clears the flag.
            if (_change)
            {
                _change = false;
                return;
            }
            
            // The code is rebuilt from scratch on each change. It reads the text forward from the
            // start of each inline in every Paragraph block and joins the pieces without
            // separators. Blocks that are not paragraphs, such as lists or tables, are ignored.
            _filtrTmp.NameCode = "";
            foreach (var i in TxbxFormula.Document.Blocks)
            {
                _change = false;
                if (!(i is Paragraph)) continue;
                var inlines = ((Paragraph)i).Inlines;
                foreach (var nameCode in inlines)
                {
                    _filtrTmp.NameCode += nameCode.ContentStart.GetTextInRun(LogicalDirection.Forward);
                }
            }
            // The replacements use String.Replace, which is ordinal and case-sensitive, so only
            // exact words such as "Equal" are swapped for their codes. They run in the sorted
            // order, so LessEqual is swapped before Equal and Less can split it.
            foreach (var translate in _translateCode)
            {
                _filtrTmp.NameCode = _filtrTmp.NameCode.Replace(translate.Name, translate.NameCode);
            }
        }

        /// <summary>
        /// This handler runs the same rebuild as TextChanged. Preview input fires before the typed
        /// character enters the document, so the code built here lacks that character until
        /// TextChanged rebuilds it.
        /// </summary>
        private void TxbxFormula_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (_filtrTmp == null) return;

            if (_change)
            {
                _change = false;
                return;
            }

            _filtrTmp.NameCode = "";
            foreach (var i in TxbxFormula.Document.Blocks)
            {
                _change = false;
                if (!(i is Paragraph)) continue;
                var inlines = ((Paragraph)i).Inlines;
                foreach (var nameCode in inlines)
                {
                    _filtrTmp.NameCode += nameCode.ContentStart.GetTextInRun(LogicalDirection.Forward);
                }
            }
            foreach (var translate in _translateCode)
            {
                _filtrTmp.NameCode = _filtrTmp.NameCode.Replace(translate.Name, translate.NameCode);
            }
        }

        private void TxbxFormula_TextChanged_1(object sender, TextChangedEventArgs e)
        {
        }

        private void TxbxFormula_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void TxbxFormula_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// This method wraps the condition text in a C# source template: a UserClass.Program class
        /// whose static CreateResult method takes a dynamic argument. The condition is placed
        /// inside the method body, followed by "return true", so it must be a sequence of complete
        /// statements.
        /// </summary>
        private string CreateFileToCompile(string condition)
        {
            //строка сценария начинается с using
            const string Scene =
                @"

				using System;
				using System.Collections;
				using System.Collections.Generic;
				using Domino_Core_Library;
				using Domino_Core_Library.Models;
				using Domino_Core_Library.Models.Indicators;
				using Domino_Core_Library.Models.Filtrs;
				using Domino_Core_Library.Models.Catalogs;
				using Domino_Core_Library.Models.Accessory;
				using Domino_Core_Library.Models.Documents;
				using Domino_Core_Library.DataProviders;

				namespace UserClass
				{
				    /// <summary>
				    /// Класс тестового стратегии.
				    /// </summary>
				    public class Program 
				    {
					    #region Methods

					    /// <summary>
					    /// Это метод вызывается каждый раз на новом баре(новая свеча).
					    /// </summary>
					    /// <param name=""robot"">Библиотека.</param>
					    /// <returns>Метод должен возвращать true при удачном выполнении.</returns>
					    public static bool CreateResult(dynamic resultCondition) 
					    {   
						    ";
            return Scene + condition + @"
                            return true;
						}

                    #endregion
                        
                    }
				}
                ";
        }

        /// <summary>
        /// This method passes the source straight to Compiler.Compile and returns its FiltrCompile
        /// result unchanged.
        /// </summary>
        public FiltrCompile DynamicCompileTest(string scriptSource)
        {
            return Compiler.Compile(scriptSource);
        }

        /// <summary>
        /// The colour popup is bound to the working clone and placed at the clicked button, so a
        /// colour picked there reaches the caller only on Save.
        /// </summary>
        private void BtnColor_Click(object sender, RoutedEventArgs e)
        {
            PopupColorEdit.DataContext = _filtrTmp;
            PopupColorEdit.PlacementTarget = (Button)sender;
            PopupColorEdit.IsOpen = true;
        }

        /// <summary>
        /// This handler closes the popup as soon as a colour is picked, so each pick needs a new
        /// click on the button.
        /// </summary>
        private void CledColor_ColorChanged(object sender, RoutedEventArgs e)
        {
            PopupColorEdit.IsOpen = false;
        }

        /// <summary>
        /// Only Name and NameCode are read in this class, as the search word and its replacement.
        /// </summary>
        private class TranslaterCode
        {
            public string Name { get; set; }

            public string NameCode { get; set; }

            public string Code { get; set; }

            public string AddCode { get; set; }
        }
    }
}
