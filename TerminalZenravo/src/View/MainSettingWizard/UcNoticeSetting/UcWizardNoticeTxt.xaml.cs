/*
 * Edits the settings for writing trading signals to a text file: an on/off flag, a target folder,
 * a format string and a table of tags. The constructor copies the stored values into the controls
 * and turns the stored tag lists into one Tags collection. The grid, the AddNewTag dialogs and the
 * delete items all edit that collection in place. When the page unloads, Save writes the controls
 * and the collection back, and the main settings window is then reloaded. The test button fills
 * each tag in the format string with a sample value to preview one output line.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BelbeNor.CommonSettings;
using TerminalZenravo.WorkForm;
using BelbeNor.CommonSettings.TimeLimit;
using NoticeTag = BelbeNor.CommonSettings.TimeLimit.Tag;

using Path = System.IO.Path;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Логика взаимодействия для UcWizardNoticeTxt.xaml
    /// </summary>
    public partial class UcWizardNoticeTxt
    {
        /// <summary>
        /// Main settings window. It is used to log save errors, to reload after unload and to swap
        /// the wizard and settings grids.
        /// </summary>
        private MainSetting _main;
        /// <summary>
        /// Shared settings model. Its TxtNoticeSet is read in the constructor and written back in
        /// Save.
        /// </summary>
        private MainSettingsModel _setting;


        /// <summary>
        /// The one tag collection behind the grid. Only CreateTags replaces it, and that runs
        /// before ItemsSource is set, so the grid, the dialogs and Save all work on the same
        /// object.
        /// </summary>
        private ObservableCollection<Tags> _tags;

        /// <summary>
        /// Loads the notice-file settings. A missing or empty tag list is replaced with the default
        /// tags, and the list is written back on unload.
        /// </summary>
        public UcWizardNoticeTxt(MainSettingsModel setting, MainSetting main)
        {
            // The named controls exist only after InitializeComponent, so handlers and values are
            // set after this call.
            InitializeComponent();

            _main = main;
            _setting = setting;

            // Double-clicking a row opens the tag editor for that row. Both grid handlers are
            // attached before ItemsSource is set.
            DtgdNotice.MouseDoubleClick += DtgdNotice_OnMouseDoubleClick;
            DtgdNotice.SelectionChanged += DtgdNotice_OnSelectionChanged;

            // Unloading is the only save step, so leaving the page commits every edit made here.
            this.Unloaded += UcWizardNoticeTxt_OnUnloaded;

            ChbxIsWriteSignalToFile.IsChecked = _setting.NoticeSet.TxtNoticeSet.IsWriteSignalToFile;
            TxbxPathTxt.Text = _setting.NoticeSet.TxtNoticeSet.PathToSave;
            TxbxFormatWriter.Text = _setting.NoticeSet.TxtNoticeSet.FormatSignal;

            // Tags are paired with descriptions and test values by index, and a missing partner
            // becomes null. For example, Tag ["a","b"] with Description ["x"] gives the rows (a,
            // x) and (b, null). A stored tag list that is null or empty gives an empty collection.
            _tags = Tags.FromSetting(_setting.NoticeSet.TxtNoticeSet);
            if (_tags == null || _tags.Count == 0)
            {
                CreateTags();
            }

            // Set after CreateTags, because CreateTags swaps in a new collection object, and a
            // binding made earlier would still point at the old empty one.
            DtgdNotice.ItemsSource = _tags;
        }

        /// <summary>
        /// Hides the wizard grid, shows the settings grid and re-enables the settings tree.
        /// </summary>
        private void CloseWriteToTxt()
        {
            _main.GridWizard.Visibility = Visibility.Hidden;
            _main.GridSetting.Visibility = Visibility.Visible;
            _main.TrvSetting.IsEnabled = true;
        }

        private void UcWizardNoticeTxt_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Save runs before the reload, so the reloaded main settings already hold this page's
            // values.
            Save();
            _main.ReloaderControlMainSetting();
        }

        /// <summary>
        /// Any exception is logged and ends the save, so fields after the failing one keep their
        /// old stored values.
        /// </summary>
        private void Save()
        {
            try
            {
                _setting.NoticeSet.TxtNoticeSet.IsWriteSignalToFile = ChbxIsWriteSignalToFile.IsChecked == true;
                _setting.NoticeSet.TxtNoticeSet.PathToSave = TxbxPathTxt.Text;

                _setting.NoticeSet.TxtNoticeSet.FormatSignal = TxbxFormatWriter.Text;

                // Saves the same collection object the grid and dialogs edit.
                Tags.ToSetting(this._tags, _setting.NoticeSet.TxtNoticeSet);
            }
            catch (Exception e)
            {
                _main.AddToLogFatalError(e.ToString());
            }
        }

        /// <summary>
        /// The dialog opens at the process's current working directory, not at the saved path.
        /// </summary>
        private void BtnPath_OnClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog cfd =
                new System.Windows.Forms.FolderBrowserDialog { SelectedPath = Directory.GetCurrentDirectory() };

            System.Windows.Forms.DialogResult result = cfd.ShowDialog();

            // Any result other than Cancel takes the selected path.
            if (result != System.Windows.Forms.DialogResult.Cancel)
                TxbxPathTxt.Text = cfd.SelectedPath;
        }

        /// <summary>
        /// Default rows. Each Tag is the enum's description text, which is what users write in the
        /// format string and what GetTestValue matches on. Description holds the enum name, and
        /// every test value starts empty.
        /// </summary>
        private void CreateTags()
        {
            this._tags = new ObservableCollection<Tags>();

            this._tags.Add(new Tags() { Tag = NoticeTag.R_ACTION.GetEnumDescription(), Description = NoticeTag.R_ACTION.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_DEAL.GetEnumDescription(), Description = NoticeTag.R_DEAL.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_DIR.GetEnumDescription(), Description = NoticeTag.R_DIR.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_ORDERNUM.GetEnumDescription(), Description = NoticeTag.R_ORDERNUM.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_STRATEGY.GetEnumDescription(), Description = NoticeTag.R_STRATEGY.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_TIMEFRAME.GetEnumDescription(), Description = NoticeTag.R_TIMEFRAME.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_VOLUME.GetEnumDescription(), Description = NoticeTag.R_VOLUME.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_PRICE.GetEnumDescription(), Description = NoticeTag.R_PRICE.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_SYMBOL.GetEnumDescription(), Description = NoticeTag.R_SYMBOL.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_BOARD.GetEnumDescription(), Description = NoticeTag.R_BOARD.GetEnumName(), TestValue = "" });
            // R_BOARD is added twice, so the default list shows that row twice.
            this._tags.Add(new Tags() { Tag = NoticeTag.R_BOARD.GetEnumDescription(), Description = NoticeTag.R_BOARD.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_POSITION.GetEnumDescription(), Description = NoticeTag.R_POSITION.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_STATEPOS.GetEnumDescription(), Description = NoticeTag.R_STATEPOS.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_OPENTYPE.GetEnumDescription(), Description = NoticeTag.R_OPENTYPE.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_DATEENTR.GetEnumDescription(), Description = NoticeTag.R_DATEENTR.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_TIMEENTR.GetEnumDescription(), Description = NoticeTag.R_TIMEENTR.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_PRICEENTR.GetEnumDescription(), Description = NoticeTag.R_PRICEENTR.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_DATE.GetEnumDescription(), Description = NoticeTag.R_DATE.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_TIME.GetEnumDescription(), Description = NoticeTag.R_TIME.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_POS.GetEnumDescription(), Description = NoticeTag.R_POS.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_SL_SET.GetEnumDescription(), Description = NoticeTag.R_SL_SET.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_SL_PRICE.GetEnumDescription(), Description = NoticeTag.R_SL_PRICE.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_SL_FIXED.GetEnumDescription(), Description = NoticeTag.R_SL_FIXED.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_TP_SET.GetEnumDescription(), Description = NoticeTag.R_TP_SET.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_TP_VOLUME.GetEnumDescription(), Description = NoticeTag.R_TP_VOLUME.GetEnumName(), TestValue = "" });
            this._tags.Add(new Tags() { Tag = NoticeTag.R_TP_PRICE.GetEnumDescription(), Description = NoticeTag.R_TP_PRICE.GetEnumName(), TestValue = "" });
            
            this._tags.Add(new Tags() { Tag = NoticeTag.R_TP_FIXED.GetEnumDescription(), Description = NoticeTag.R_TP_FIXED.GetEnumName(), TestValue = "" });
        }

        

        /// <summary>
        /// The dialog is modal and gets the shared collection together with the chosen row, so any
        /// edit lands in the list that Save writes.
        /// </summary>
        private void DtgdNotice_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no row selected, for example on empty grid space, opens nothing.
            if (DtgdNotice.SelectedItem == null) return;
            AddNewTag newWindow = new AddNewTag(_tags, (Tags)DtgdNotice.SelectedItem);
            newWindow.ShowDialog();
        }

        /// <summary>
        /// Shows or hides the context menu's edit and delete items each time the selection changes.
        /// A null selection also shows them, so delete can be clicked with nothing selected.
        /// </summary>
        private void DtgdNotice_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DtgdNotice.SelectedItem == null || ChekcEdit((Tags) DtgdNotice.SelectedItem))
            {
                MnitDelRobot.Visibility = Visibility.Visible;
                MnitEditRobot.Visibility = Visibility.Visible;
            }
            else
            {
                MnitDelRobot.Visibility = Visibility.Hidden;
                MnitEditRobot.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Always true, so the edit and delete menu items are always visible.
        /// </summary>
        private bool ChekcEdit(Tags item)
        {
            return true;
        }

        /// <summary>
        /// Builds a preview from the current, unsaved format text. The file settings are not
        /// touched.
        /// </summary>
        private void BtnTestWrite_OnClick(object sender, RoutedEventArgs e)
        {
            string format = TxbxFormatWriter.Text;

            // Replaces each tag in list order. A tag that is a substring of a later one can break
            // that later one, and an empty Tag makes Replace throw.
            format = _tags.Aggregate(format, (current, t) => current.Replace(t.Tag, GetTestValue(t.Tag)));

            // Each click replaces the previous preview rather than adding to it.
            TxbxTestWriter.Text = format + Environment.NewLine;
        }

        /// <summary>
        /// Matches by each enum's description text. Tags added by the user with other text get
        /// "Error - Bad value".
        /// </summary>
        private string GetTestValue(string value)
        {
            // The sample values come from a new TestValue object, not from the grid's TestValue
            // column, so editing that column does not change the preview.
            TestValue item = new TestValue();

            // Exact string comparisons, tried in order. The first match returns, so a tag text is
            // checked against each enum description until one is equal.
            if (value == NoticeTag.R_ACTION.GetEnumDescription()) return item.ActionType;
            else if (value == NoticeTag.R_DEAL.GetEnumDescription()) return item.DealId.ToString();
            else if (value == NoticeTag.R_DIR.GetEnumDescription()) return item.Dir.ToString();
            else if (value == NoticeTag.R_ORDERNUM.GetEnumDescription()) return item.OrderNum.ToString();
            else if (value == NoticeTag.R_STRATEGY.GetEnumDescription()) return item.StrategyName;
            else if (value == NoticeTag.R_TIMEFRAME.GetEnumDescription()) return item.Timeframe;
            else if (value == NoticeTag.R_VOLUME.GetEnumDescription()) return item.Volume.ToString();
            else if (value == NoticeTag.R_PRICE.GetEnumDescription()) return item.Price.ToString();
            else if (value == NoticeTag.R_SYMBOL.GetEnumDescription()) return item.Symbol;
            else if (value == NoticeTag.R_BOARD.GetEnumDescription()) return item.Board;
            else if (value == NoticeTag.R_BOARD.GetEnumDescription()) return item.Board;
            else if (value == NoticeTag.R_POSITION.GetEnumDescription()) return item.Position.ToString();
            else if (value == NoticeTag.R_STATEPOS.GetEnumDescription()) return item.Pl.ToString();
            else if (value == NoticeTag.R_OPENTYPE.GetEnumDescription()) return item.Opentype;
            else if (value == NoticeTag.R_DATEENTR.GetEnumDescription()) return item.DateEntr.ToString();
            else if (value == NoticeTag.R_TIMEENTR.GetEnumDescription()) return item.TimeEntr.ToString();
            else if (value == NoticeTag.R_PRICEENTR.GetEnumDescription()) return item.PriceEntr.ToString();
            else if (value == NoticeTag.R_DATE.GetEnumDescription()) return item.Date.ToString();
            else if (value == NoticeTag.R_TIME.GetEnumDescription()) return item.Time.ToString();
            else if (value == NoticeTag.R_POS.GetEnumDescription()) return item.Position.ToString();
            else if (value == NoticeTag.R_SL_SET.GetEnumDescription()) return item.PositionStp.ToString();
            else if (value == NoticeTag.R_SL_PRICE.GetEnumDescription()) return item.PriceStp.ToString();
            else if (value == NoticeTag.R_SL_FIXED.GetEnumDescription()) return item.FactCostStp.ToString();
            else if (value == NoticeTag.R_TP_SET.GetEnumDescription()) return item.PositionTkp.ToString();
            else if (value == NoticeTag.R_TP_VOLUME.GetEnumDescription()) return item.VolumeTkp.ToString();
            else if (value == NoticeTag.R_TP_PRICE.GetEnumDescription()) return item.PriceTkp.ToString();
            else if (value == NoticeTag.R_TP_FIXED.GetEnumDescription()) return item.FactCostTkp.ToString();
            else return "Error - Bad value";
        }

        
        /// <summary>
        /// Opens the tag dialog on the shared collection with no row given, unlike the double-click
        /// and edit paths, which pass the selected row.
        /// </summary>
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            AddNewTag newWindow = new AddNewTag(this._tags, null);
            newWindow.ShowDialog();
        }

        /// <summary>
        /// Same dialog as the double-click, but opened from the context menu.
        /// </summary>
        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            if (!ChekcEdit((Tags)DtgdNotice.SelectedItem))
            {
                return;
            }

            AddNewTag newWindow = new AddNewTag(_tags, (Tags)DtgdNotice.SelectedItem);
            newWindow.ShowDialog();
        }

        /// <summary>
        /// With no row selected, Remove(null) does nothing.
        /// </summary>
        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            if (!ChekcEdit((Tags)DtgdNotice.SelectedItem))
            {
                return;
            }

            // Removes the row by reference from the collection the grid shows, so it disappears at
            // once. The change reaches the settings only when the page unloads and Save runs.
            _tags.Remove((Tags)DtgdNotice.SelectedItem);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The toolbar delete button shares the menu item's logic, including the no-selection
            // case.
            MnitDelRobot_OnClick(sender, e);
        }
    }
}
