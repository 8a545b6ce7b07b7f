using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ModulSolution.Model;
using ModulSolution.SourceStrategy;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Other;
using BelbeNor.CommonSettings.Testing;
using StyleAndControls.Controls;
using TerminalZenravo.MainSettingWizard;

namespace TerminalZenravo.View.MainSettingWizard.ForvardTestSetting
{
    /// <summary>
    /// Логика взаимодействия для UcForvardTest.xaml
    /// </summary>
    public partial class UcForvardTest : UserControl
    {
        MainSetting _main;
        private MainSettingsModel _mainSettingsModel;
        ObservableCollection<StratetgyItem> _start;
        List<TextBlock> _names = null;
        List<MyDitgitTexBox> _values = null;
        List<MyDitgitTexBox> _weights = null;
        List<Grid> _addGrids = null;

        public UcForvardTest()
        {
            InitializeComponent();
            // The fields are filled only once the control is loaded, because the parameterless
            // constructor runs before _mainSettingsModel is assigned by the other constructor.
            Loaded += (sender, args) => LoadSetting();
            // Leaving the page saves it. There is no separate save button.
            Unloaded += UcForvardTest_OnUnloaded;
        }

        public UcForvardTest(DataRobots datarobot, MainSettingsModel setting, MainSetting main)
            : this()
        {
            _mainSettingsModel = setting;
            _main = main;
        }

        private void LoadSetting()
        {
            TxbxCountResult.Text = _mainSettingsModel.CountResult.ToString();
            ChbxSaveDeals.IsChecked = _mainSettingsModel.IsNeadToSaveDeal;
            TxbxTestHistory.Text = _mainSettingsModel.ForvardTest.HistoryTestCount.ToString();
            CmbxTypeTestHistory.SelectedIndex = _mainSettingsModel.ForvardTest.TypeHistoryTest;
            TxbxTestReal.Text = _mainSettingsModel.ForvardTest.RealTestCount.ToString();
            CmbxTypeTestReal.SelectedIndex = _mainSettingsModel.ForvardTest.TypeRealTest;
            ChbxIsFinalResultNormaFromMaxweight.IsChecked = _mainSettingsModel.ForvardTest.IsFinalResultNormaFromMaxweight;
            TxbxProfit.Text = _mainSettingsModel.ForvardTest.Profit.ToString();
            TxbxProfitWeight.Text = _mainSettingsModel.ForvardTest.ProfitWeight.ToString();
            TxbxProfitFacor.Text = _mainSettingsModel.ForvardTest.ProfitFactor.ToString();
            TxbxProfitFacorWeight.Text = _mainSettingsModel.ForvardTest.ProfitFactorWeight.ToString();
            TxbxKoefSharp.Text = _mainSettingsModel.ForvardTest.SharpeRatio.ToString();
            TxbxKoefSharpWeight.Text = _mainSettingsModel.ForvardTest.SharpeRatioWeight.ToString();
            TxbxDeals.Text = _mainSettingsModel.ForvardTest.DealsCount.ToString();
            TxbxDealsWeight.Text = _mainSettingsModel.ForvardTest.DealsCountWeight.ToString();
            TxbxDealsProfit.Text = _mainSettingsModel.ForvardTest.DealsProfit.ToString();
            TxbxDealsProfitWeight.Text = _mainSettingsModel.ForvardTest.DealsProfitWeight.ToString();
            TxbxDd.Text = _mainSettingsModel.ForvardTest.Dd.ToString();
            TxbxDdtWeight.Text = _mainSettingsModel.ForvardTest.DdWeight.ToString();
            TxbxAvgProfitPercents.Text = _mainSettingsModel.ForvardTest.AvgProfitPercents.ToString();
            TxbxAvgProfitPercentsWeight.Text = _mainSettingsModel.ForvardTest.AvgProfitPercentsWeight.ToString();
            TxbxFactorRecovery.Text = _mainSettingsModel.ForvardTest.FactorRecovery.ToString();
            TxbxFactorRecoveryWeight.Text = _mainSettingsModel.ForvardTest.FactorRecoveryWeight.ToString();
            TxbxProfitTestsPercents.Text = _mainSettingsModel.ForvardTest.ProfitTestsPercents.ToString();
            TxbxProfitTestsPercentsWeight.Text = _mainSettingsModel.ForvardTest.ProfitTestsPercentsWeight.ToString();
            TxbxDdReal.Text = _mainSettingsModel.ForvardTest.DdReal.ToString();
            TxbxDdRealWeight.Text = _mainSettingsModel.ForvardTest.DdRealWeight.ToString();
            TxbxWFE.Text = _mainSettingsModel.ForvardTest.WFE.ToString();
            TxbxWFEWeight.Text = _mainSettingsModel.ForvardTest.WFEWeight.ToString();
            TxbxProfitDd.Text = _mainSettingsModel.ForvardTest.ProfitDd.ToString();
            TxbxProfitDdWeight.Text = _mainSettingsModel.ForvardTest.ProfitDdWeight.ToString();

            // The script list is refilled before the saved script is selected; otherwise the saved
            // name could be missing from the items and the selection would not take.
            InvokeScript.UpdateUserScript(CmbxSelectScriptStatistic, ScriptTester.StatScript);
            AddControls(_mainSettingsModel.ForvardTest.SelectStatisticsModel.SetingAndWeight.ToList());
            // The selection is set after the rows are built from the saved parameters, so the
            // saved values appear first. Any handler run from this assignment starts from rows
            // that already exist.
            CmbxSelectScriptStatistic.SelectedItem = _mainSettingsModel.ForvardTest.SelectStatisticsModel.ScriptIndicator;
        }

        private void CloseUcTrading()
        {
            // Takes the last entry of _main.UcSettings. If it is null the dock panel is left
            // untouched.
            var param = _main.UcSettings[_main.UcSettingsCount - 1];
            if (param != null)
            {
                // Removes the last child of the dock panel, which this code treats as the current
                // page, and puts the stored page back in its place.
                _main.MainDockPanel.Children.RemoveAt(_main.MainDockPanel.Children.Count - 1);
                _main.MainDockPanel.Children.Add(param);
            }
        }
        private void Save()
        {

            //Сохранение настроек форварда

            try
            {
                // Each numeric field is converted in its own try block, so one bad entry is logged
                // and leaves only that setting unchanged while the rest are still saved.
                _mainSettingsModel.CountResult = Convert.ToInt32(TxbxCountResult.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации в int" + e);
            }
            try
            {
                _mainSettingsModel.IsNeadToSaveDeal = ChbxSaveDeals.IsChecked == true;
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации в bool" + e);
            }
            try
            {
                _mainSettingsModel.ForvardTest.HistoryTestCount = Convert.ToInt32(TxbxTestHistory.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации в int" + e);
            }

            // SelectedIndex is -1 when nothing is selected, and that value is stored as the test
            // type.
            _mainSettingsModel.ForvardTest.TypeHistoryTest = CmbxTypeTestHistory.SelectedIndex;

            try
            {
                _mainSettingsModel.ForvardTest.RealTestCount = Convert.ToInt32(TxbxTestReal.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации в int" + e);
            }

            _mainSettingsModel.ForvardTest.TypeRealTest = CmbxTypeTestReal.SelectedIndex;
            try
            {
                _mainSettingsModel.ForvardTest.IsFinalResultNormaFromMaxweight = ChbxIsFinalResultNormaFromMaxweight.IsChecked == true;
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate(@"Ошибка сохранения настроек UcForvardSetting : " + e);
            }

            try
            {
                _mainSettingsModel.ForvardTest.Profit = Convert.ToDouble(TxbxProfit.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка convert Profit : " + e);
            }
            // Weights are stored as raw text with no conversion, so any input, even empty or
            // non-numeric, is saved as typed.
            _mainSettingsModel.ForvardTest.ProfitWeight = TxbxProfitWeight.Text;
            _mainSettingsModel.ForvardTest.SharpeRatioWeight = TxbxKoefSharpWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.SharpeRatio = Convert.ToDouble(TxbxKoefSharp.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка convert sharp ratio : " + e);
            }

            try
            {
                _mainSettingsModel.ForvardTest.DealsCount = Convert.ToInt32(TxbxDeals.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации количество сделок : " + e);
            }
            _mainSettingsModel.ForvardTest.DealsCountWeight = TxbxDealsWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.DealsProfit = Convert.ToDouble(TxbxDealsProfit.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации прибыль на сделку : " + e);
            }
            _mainSettingsModel.ForvardTest.DealsProfitWeight = TxbxDealsProfitWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.Dd = Convert.ToDouble(TxbxDd.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации DD : " + e);
            }
            _mainSettingsModel.ForvardTest.DdWeight = TxbxDdtWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.AvgProfitPercents = Convert.ToDouble(TxbxAvgProfitPercents.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации AvgProfitPercents : " + e);
            }
            _mainSettingsModel.ForvardTest.AvgProfitPercentsWeight = TxbxAvgProfitPercentsWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.FactorRecovery = Convert.ToDouble(TxbxFactorRecovery.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации FactorRecovery : " + e);
            }
            _mainSettingsModel.ForvardTest.FactorRecoveryWeight = TxbxFactorRecoveryWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.ProfitFactor = Convert.ToDouble(TxbxProfitFacor.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации ProfitFactor : " + e);
            }
            _mainSettingsModel.ForvardTest.ProfitFactorWeight = TxbxProfitFacorWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.ProfitTestsPercents = Convert.ToDouble(TxbxProfitTestsPercents.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации ProfitTestsPercents : " + e);
            }
            _mainSettingsModel.ForvardTest.ProfitTestsPercentsWeight = TxbxProfitTestsPercentsWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.DdReal = Convert.ToDouble(TxbxDdReal.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации DdReal : " + e);
            }
            _mainSettingsModel.ForvardTest.DdRealWeight = TxbxDdRealWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.WFE = Convert.ToDouble(TxbxWFE.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации WFE : " + e);
            }
            _mainSettingsModel.ForvardTest.WFEWeight = TxbxWFEWeight.Text;

            try
            {
                _mainSettingsModel.ForvardTest.ProfitDd = Convert.ToDouble(TxbxProfitDd.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации ProfitDd : " + e);
            }
            _mainSettingsModel.ForvardTest.ProfitDdWeight = TxbxProfitDdWeight.Text;

            // The saved list is cleared and refilled from the rows on screen, so parameters of a
            // script that is no longer shown are dropped, and an empty panel saves an empty list.
            _mainSettingsModel.ForvardTest.SelectStatisticsModel.SetingAndWeight.Clear();
            // _addGrids is null until AddControls has run once. LoadSetting always calls it, so
            // Save relies on the page having been loaded before it was unloaded.
            for (int i = 0; i < _addGrids.Count; i++)
            {
                // Builds one saved parameter per row that AddControls created; the three lists and
                // _addGrids share an index, so row i's name, weight and value always go together.
                // The weight is passed before the value, matching the constructor order used here.
                UserParamModel userParamModel = new UserParamModel( _names[i].Text, (_weights[i] as TextBox).Text, (_values[i] as TextBox).Text);

                _mainSettingsModel.ForvardTest.SelectStatisticsModel.SetingAndWeight.Add(userParamModel);
            }

            // The saved script name is kept when the combo box has no items, so an empty list
            // cannot wipe it. With items but nothing selected, SelectedItem is null and null is
            // stored.
            if (CmbxSelectScriptStatistic.Items.Count > 0)
                _mainSettingsModel.ForvardTest.SelectStatisticsModel.ScriptIndicator = CmbxSelectScriptStatistic.SelectedItem as string;

            // Settings are written before the page is swapped out, so what the user entered is
            // persisted even if closing fails.
            _mainSettingsModel.Save();

            // Navigation happens inside Save, so every path that saves, including Unloaded, also
            // restores the previous page and clears _main._userControl.
            CloseUcTrading();
            _main._userControl = null;
        }

        private void UcForvardTest_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Save();
        }

        private void BtnSettingDefault_Click(object sender, RoutedEventArgs e)
        {
            // A new OptimizerSetting replaces the whole forward test block, including the
            // statistics script parameters. Reloading then shows its defaults; CountResult and
            // IsNeadToSaveDeal are outside ForvardTest and keep their values.
            _mainSettingsModel.ForvardTest = new OptimizerSetting();
            LoadSetting();
        }

        private void CmbxSelectScriptStatistic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // _start is never assigned in this class, so while it stays null every selection
            // change returns here and the parameter rows keep whatever LoadSetting built.
            if (_start == null)
                return;

            var script =
                _start.FirstOrDefault(a => a.Name == CmbxSelectScriptStatistic.SelectedItem as string);

            if (script != null)
            {
                AddControls(script.StratedyParameters);

                // Copies value and weight by index from script.StratedyParameters. AddControls
                // made exactly one row per entry of that list, so the indices line up.
                for (int i = 0; i < _addGrids.Count; i++)
                {
                    (_values[i] as TextBox).Text = script.StratedyParameters[i].Value.ToString();
                    (_weights[i] as TextBox).Text = script.StratedyParameters[i].Weight.ToString();
                }
            }
            else
            {
                // No matching script means there are no parameters to show, so the rows are
                // removed from the panel. The lists are not cleared, so Save still writes the rows
                // last built.
                StplMain.Children.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the parameter rows from list. All four lists are recreated, so earlier rows and
        /// their edits are thrown away. An empty list leaves the panel empty and the lists at zero
        /// length.
        /// </summary>
        private void AddControls(List<UserParamModel> list)
        {
            // The styles are looked up from the application resources because these controls are
            // created in code, not in XAML. A missing key makes FindResource throw.
            var sty1 =
                Application.Current.FindResource("MyTextBlock") as Style;
            var sty2 =
                Application.Current.FindResource("NumbericUpDawnStyle") as Style;

            _names = new List<TextBlock>();
            _weights = new List<MyDitgitTexBox>();
            _values = new List<MyDitgitTexBox>();
            _addGrids = new List<Grid>();

            // Old rows are removed before new ones are added, so rows never pile up across
            // repeated calls.
            StplMain.Children.Clear();

            foreach (var v in list)
            {
                MyDitgitTexBox tBox1 = new MyDitgitTexBox()
                {
                    Text = v.Value.ToString(),
                    Style = sty2
                };
                MyDitgitTexBox tBox2 = new MyDitgitTexBox()
                 {
                     Text = v.Weight.ToString(),
                     Style = sty2
                 };


                Grid grid = new Grid()
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(),
                        new ColumnDefinition()
                        {
                            Width = new GridLength()
                        }
                    }
                };
                // Both boxes are added with no Grid.Column set, so they share the first column and
                // overlap; the weight box goes in first and the value box is drawn on top of it.
                grid.Children.Add(tBox2);
                grid.Children.Add(tBox1);

                TextBlock textBlock = new TextBlock()
                {
                    Style = sty1,
                    Text = v.Name,
                    ToolTip = v.Description
                };

                _addGrids.Add(grid);
                _names.Add(textBlock);
                _weights.Add(tBox2);
                _values.Add(tBox1);
            }

            // Rows are added to the panel only after every control is built, as a name caption
            // followed by its grid, in list order.
            for (int i = 0; i < _addGrids.Count; i++)
            {
                StplMain.Children.Add(_names[i]);
                StplMain.Children.Add(_addGrids[i]);
            }
        }
    }
}
