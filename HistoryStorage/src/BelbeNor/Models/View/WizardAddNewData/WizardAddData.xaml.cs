/*
 * A WPF dialog that walks the user through adding a data source item in steps. Step goes from 0 to
 * 1, and then to 2, 4 or 6 depending on the item's TypeDataSourceItem. For each step, SelectUc
 * swaps the user control in GridForUc and binds it to the same item. After every move, the Next,
 * Back and Finish buttons are recomputed. Next is enabled only when CheckName accepts the item's
 * name, and Finish hands the item to StartUsingDataSource and closes the dialog with a true
 * result.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using HistoryStorage.Model;
using BelbeNor;

namespace BelbeNor.Models.View.WizardAddNewData
{
    /// <summary>
    /// Логика взаимодействия для WizardAddData.xaml
    /// </summary>
    public partial class WizardAddData : Window
    {
        /// <summary>
        /// The window's DataContext is set to this object as well.
        /// </summary>
        private Storages _storages;

        /// <summary>
        /// Only the values 0, 1, 2, 4 and 6 are ever assigned; SelectUc and the buttons key off
        /// exactly these.
        /// </summary>
        private int Step { get; set; }

        /// <summary>
        /// This holds the same object as _initDataSourceItemModel. CheckName uses it only to leave
        /// the item itself out of the duplicate-name search.
        /// </summary>
        private DataSourceItemModel dataSourceItemModel;
        /// <summary>
        /// SelectUc sets this to the screen index: 0, 1 and 2 for steps 0, 1 and 2, then 3 for step
        /// 4 and 4 for step 6.
        /// </summary>
        private int gi;
        /// <summary>
        /// When true, CheckName renames the item with a numeric suffix until its name is unique,
        /// instead of just rejecting the duplicate.
        /// </summary>
        private bool _addCopy;
        private DataSourceItemModel _initDataSourceItemModel;

        public WizardAddData(Storages storages, DataSourceItemModel dataSourceItem, bool addCopy)
        {
            InitializeComponent();
            _storages = storages;
            DataContext = _storages;

            dataSourceItemModel = dataSourceItem;
            _initDataSourceItemModel = dataSourceItem;
            _addCopy = addCopy;

            Step = 0;

            SelectUc();

            // The constructor always starts at step 0, so whether Next is enabled depends on the
            // name check, and Back is hidden. Because of that, the else branch below runs, hiding
            // Finish and adding 38 to Height.
            BtnNext.IsEnabled = CheckName();
            BtnNext.Visibility = Visibility.Visible;
            if (Step == 2 || Step == 4 || Step == 6)
            {
                BtnNext.Visibility = Visibility.Hidden;
            }
            if (Step == 0)
            {
                BtnBack.Visibility = Visibility.Hidden;
            }
            if (Step == 6)
            {
                BtnFinish.Visibility = Visibility.Visible;
                BtnNext.Visibility = Visibility.Hidden;
                Height = Height - 38;
            }
            else
            {
                BtnFinish.Visibility = Visibility.Hidden;
                Height = Height + 38;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // Next does anything only while it is enabled, that is, only while CheckName last
            // returned true.
            if (BtnNext.IsEnabled)
            {
                if (Step == 0)
                {
                    Step = 1;
                }
                else if (Step == 1)
                {
                    // The branch is chosen by the item's type: Candle goes to step 2, Finnhub goes
                    // to step 4, and any other type goes to step 6. Pressing Next on a step other
                    // than 0 or 1 leaves Step unchanged.
                    if (_initDataSourceItemModel.TypeDataSourceItem == TypeDataSourceItem.Candle)
                    {
                        Step = 2;
                    }
                    else if (_initDataSourceItemModel.TypeDataSourceItem == TypeDataSourceItem.Finnhub)
                    {
                        Step = 4;
                    }
                    else
                    {
                        Step = 6;
                    }
                }
                Height = Height + 30;
                Height = Height - 30;
                SelectUc();
                // On every step except 0, CheckName returns true, so Next becomes enabled after
                // the move.
                BtnNext.IsEnabled = CheckName();
                BtnNext.Visibility = Visibility.Visible;
                BtnBack.Visibility = Visibility.Visible;
                // Next is hidden on steps 2, 4 and 6, so once the user is on any of them, Next
                // cannot advance the wizard further.
                if (Step == 2 || Step == 4 || Step == 6)
                {
                    BtnNext.Visibility = Visibility.Hidden;
                }
                if (Step == 6)
                {
                    BtnFinish.Visibility = Visibility.Visible;
                    BtnNext.Visibility = Visibility.Hidden;
                }
                else
                {
                    BtnFinish.Visibility = Visibility.Hidden;
                }
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Back acts only while it is visible, and it is hidden on step 0.
            if (BtnBack.Visibility == Visibility.Visible)
            {
                // Going back from step 1, 2 or 4 returns to step 0. Going back from step 6
                // reverses the type branch taken on Next: Candle returns to 2, Finnhub to 4, and
                // any other type to 1.
                if (Step == 1 || Step == 2 || Step == 4)
                {
                    Step = 0;
                }
                else if (Step == 6)
                {
                    if (_initDataSourceItemModel.TypeDataSourceItem == TypeDataSourceItem.Candle)
                    {
                        Step = 2;
                    }
                    else if (_initDataSourceItemModel.TypeDataSourceItem == TypeDataSourceItem.Finnhub)
                    {
                        Step = 4;
                    }
                    else
                    {
                        Step = 1;
                    }
                }
                SelectUc();
                BtnNext.IsEnabled = CheckName();
                BtnNext.Visibility = Visibility.Visible;
                if (Step == 0)
                {
                    BtnBack.Visibility = Visibility.Hidden;
                }
                else
                {
                    BtnBack.Visibility = Visibility.Visible;
                }
                if (Step == 2 || Step == 4 || Step == 6)
                {
                    BtnNext.Visibility = Visibility.Hidden;
                }
                if (Step == 6)
                {
                    BtnFinish.Visibility = Visibility.Visible;
                    BtnNext.Visibility = Visibility.Hidden;
                }
                else
                    BtnFinish.Visibility = Visibility.Hidden;
                Height = Height - 30;
                Height = Height + 30;
            }
        }

        /// <summary>
        /// Each call clears the grid and creates a new control for the current step. Any entered
        /// state therefore survives only through the bound item, not through the control. Finish is
        /// hidden on every screen except step 6.
        /// </summary>
        private void SelectUc()
        {
            //WizardAddData Screen 0
            if (Step == 0)
            {
                if (gi != 0)
                {
                    gi = 0;
                }

                GridForUc.Children.Clear();

                BtnFinish.Visibility = Visibility.Hidden;

                UcMainOptionDataSource ucMainOptionDataSource = new UcMainOptionDataSource();
                GridForUc.Children.Add(ucMainOptionDataSource);
                ucMainOptionDataSource.DataContext = _initDataSourceItemModel;
            }
            else if (Step == 1)
            {
                if (gi != 1)
                {
                    gi = 1;
                }

                GridForUc.Children.Clear();

                BtnFinish.Visibility = Visibility.Hidden;

                UcChoiceTypeDataSource ucChoiceTypeDataSource = new UcChoiceTypeDataSource();
                GridForUc.Children.Add(ucChoiceTypeDataSource);
                ucChoiceTypeDataSource.DataContext = _initDataSourceItemModel;
            }
            else if (Step == 2)
            {
                if (gi != 2)
                {
                    gi = 2;
                }

                GridForUc.Children.Clear();

                BtnFinish.Visibility = Visibility.Hidden;

                UcDataCandle ucDataCandle = new UcDataCandle();
                // под файлом свечей - его поля и предпросмотр; прочитанный файл открывает завершение
                GridForUc.Children.Add(new StackPanel { Children = { ucDataCandle, new UcSettingFields(_storages, _initDataSourceItemModel, BtnFinish) } });
                ucDataCandle.DataContext = _initDataSourceItemModel;
            }
            else if (Step == 4)
            {
                if (gi != 3)
                {
                    gi = 3;
                }

                GridForUc.Children.Clear();

                BtnFinish.Visibility = Visibility.Hidden;

                UcDataFinnhub ucDataFinnhub = new UcDataFinnhub();
                GridForUc.Children.Add(ucDataFinnhub);
                ucDataFinnhub.DataContext = _initDataSourceItemModel;
            }
            else if (Step == 6)
            {
                if (gi != 4)
                {
                    gi = 4;
                }

                GridForUc.Children.Clear();

                BtnFinish.Visibility = Visibility.Visible;

                UcOtherOptionDataSource ucOtherOptionDataSource = new UcOtherOptionDataSource();
                GridForUc.Children.Add(ucOtherOptionDataSource);
                ucOtherOptionDataSource.DataContext = _initDataSourceItemModel;
            }
        }

        private void BtnFinish_Click(object sender, RoutedEventArgs e)
        {
            if (BtnFinish.Visibility == Visibility.Visible)
            {
                // источник и прочитанные им свечи - в хранилище
                _storages.DataSource.StartUsingDataSource("Add", _initDataSourceItemModel, null, !_storages.SourceData.Contains(_initDataSourceItemModel));
                // Setting DialogResult closes a window that was opened with ShowDialog and reports
                // true to the caller.
                this.DialogResult = true;
            }
        }

        private bool CheckName()
        {
            // The name is checked only on step 0. It fails, returning false, when storages, its
            // DataSource or DscCollect is null.
            if (Step == 0)
            {
                if (_storages != null)
                {
                    if (_storages.DataSource != null)
                    {
                        if (_storages.DataSource.DscCollect != null)
                        {
                            int value = 0;
                            string baseName = _initDataSourceItemModel.Name;
                            // In copy mode the suffix is always built from the original name. For
                            // example, if "Src" is taken, the loop tries "Src_1", then "Src_2",
                            // and so on, stopping at the first name that no other item in
                            // DscCollect uses.
                            while (_addCopy && _storages.DataSource.DscCollect.Any(i => i != dataSourceItemModel && i.Name == _initDataSourceItemModel.Name))
                            {
                                ++value;
                                _initDataSourceItemModel.Name = baseName + "_" + value;
                            }

                            // Returns true when no other item in DscCollect shares the name.
                            // Without copy mode, a duplicate returns false and Next stays disabled
                            // until the name changes.
                            return !_storages.DataSource.DscCollect.Any(i => i != dataSourceItemModel && i.Name == _initDataSourceItemModel.Name);
                        }

                        return false;
                    }

                    return false;
                }

                return false;
            }
            else
                return true;
        }

        private void BtnOpenFileInNotepad_OnClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
