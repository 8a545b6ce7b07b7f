/*
 * A WPF page of the settings wizard that shows the forward-test settings from a MainSettingsModel,
 * lets the user edit them, and writes them back when the page unloads. On Loaded, LoadSetting
 * copies each ForvardSetting value into its control and builds one label/weight/value row per user
 * parameter. On Unloaded, Save reads the controls back, rebuilds UserParam from those rows,
 * persists the model through MainSettingsStore and swaps the wizard grid back to its stored page.
 * The row controls live in four parallel lists that AddControls rebuilds together, so index i in
 * each list refers to the same parameter.
 */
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
using BelbeNor.CommonSettings.Forvard;
using TerminalZenravo.Logik;
using StyleAndControls.Controls;
using TerminalZenravo.MainSettingWizard;

namespace TerminalZenravo.View.MainSettingWizard.ForvardTestSetting
{
    /// <summary>
    /// Логика взаимодействия для UcForvardTest.xaml
    /// </summary>
    public partial class UcForvardTest : UserControl
    {
        /// <summary>
        /// Wizard host whose page grid, page list, error log and _userControl field this page reads
        /// and changes; it must be set before Loaded fires.
        /// </summary>
        MainSetting _main;
        private MainSettingsModel _mainSettingsModel;
        /// <summary>
        /// Strategies looked up by name when the script selection changes; while it is null the
        /// selection handler returns at once and the rows stay as they are.
        /// </summary>
        ObservableCollection<StratetgyItem> _start;
        /// <summary>
        /// Parallel row lists, null until AddControls first runs; Save walks them by
        /// _addGrids.Count, so all four must keep the same length.
        /// </summary>
        List<TextBlock> _names = null;
        List<MyDitgitTexBox> _values = null;
        List<MyDitgitTexBox> _weights = null;
        List<Grid> _addGrids = null;

        /// <summary>
        /// Hooking Loaded and Unloaded here means the controls are refilled each time the page
        /// enters the visual tree and saved each time it leaves.
        /// </summary>
        public UcForvardTest()
        {
            InitializeComponent();
            Loaded += (sender, args) => LoadSetting();
            Unloaded += UcForvardTest_OnUnloaded;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML and the load/unload hooks exist
        /// before the model and wizard are stored; the parameterless constructor alone leaves both
        /// null, and LoadSetting and Save dereference them.
        /// </summary>
        public UcForvardTest(DataRobots datarobot, MainSettingsModel setting, MainSetting main)
            : this()
        {
            _mainSettingsModel = setting;
            _main = main;
        }

        /// <summary>
        /// Copies every stored setting into its control. The test-type fields hold a combo index as
        /// text (Save writes SelectedIndex.ToString()), so "1" selects the second item;
        /// Convert.ToInt32 turns a null string into 0.
        /// </summary>
        private void LoadSetting()
        {
            TxbxCountResult.Text = _mainSettingsModel.ForvardSetting.CountResult.ToString();
            ChbxSaveDeals.IsChecked = _mainSettingsModel.ForvardSetting.IsSaveTrades;
            TxbxTestHistory.Text = _mainSettingsModel.ForvardSetting.HistoryTest.ToString();
            CmbxTypeTestHistory.SelectedIndex = Convert.ToInt32(_mainSettingsModel.ForvardSetting.HistoryTestType);
            TxbxTestReal.Text = _mainSettingsModel.ForvardSetting.RealTest.ToString();
            CmbxTypeTestReal.SelectedIndex = Convert.ToInt32(_mainSettingsModel.ForvardSetting.RealTestType);
            ChbxIsFinalResultNormaFromMaxweight.IsChecked = _mainSettingsModel.ForvardSetting.IsFinalResultNormaFromMaxweight;
            TxbxProfit.Text = _mainSettingsModel.ForvardSetting.YearProfitPercents.ToString();
            TxbxProfitWeight.Text = _mainSettingsModel.ForvardSetting.YearProfitPercentsWeight.ToString();
            TxbxProfitFacor.Text = _mainSettingsModel.ForvardSetting.ProfitFactor.ToString();
            TxbxProfitFacorWeight.Text = _mainSettingsModel.ForvardSetting.ProfitFactorWeight.ToString();
            TxbxKoefSharp.Text = _mainSettingsModel.ForvardSetting.KoefSharp.ToString();
            TxbxKoefSharpWeight.Text = _mainSettingsModel.ForvardSetting.KoefSharpWeight.ToString();
            TxbxDeals.Text = _mainSettingsModel.ForvardSetting.Deals.ToString();
            TxbxDealsWeight.Text = _mainSettingsModel.ForvardSetting.DealsWeight.ToString();
            TxbxDealsProfit.Text = _mainSettingsModel.ForvardSetting.ProfitDealPercents.ToString();
            TxbxDealsProfitWeight.Text = _mainSettingsModel.ForvardSetting.ProfitDealPercentsWeight.ToString();
            TxbxDd.Text = _mainSettingsModel.ForvardSetting.DrowDawn.ToString();
            TxbxDdtWeight.Text = _mainSettingsModel.ForvardSetting.DrowDawnWeight.ToString();
            TxbxAvgProfitPercents.Text = _mainSettingsModel.ForvardSetting.AvgProfitLoss.ToString();
            TxbxAvgProfitPercentsWeight.Text = _mainSettingsModel.ForvardSetting.AvgProfitLossWeight.ToString();
            TxbxFactorRecovery.Text = _mainSettingsModel.ForvardSetting.FactorRecovery.ToString();
            TxbxFactorRecoveryWeight.Text = _mainSettingsModel.ForvardSetting.FactorRecoveryWeight.ToString();
            TxbxProfitTestsPercents.Text = _mainSettingsModel.ForvardSetting.ProfitTestsPercents.ToString();
            TxbxProfitTestsPercentsWeight.Text = _mainSettingsModel.ForvardSetting.ProfitTestsPercentsWeight.ToString();
            TxbxDdReal.Text = _mainSettingsModel.ForvardSetting.KoefDd.ToString();
            TxbxDdRealWeight.Text = _mainSettingsModel.ForvardSetting.KoefDdWeight.ToString();
            TxbxWFE.Text = _mainSettingsModel.ForvardSetting.AvgForvadreffectivity.ToString();
            TxbxWFEWeight.Text = _mainSettingsModel.ForvardSetting.AvgForvadreffectivityWeight.ToString();
            TxbxProfitDd.Text = _mainSettingsModel.ForvardSetting.ProfitDd.ToString();
            TxbxProfitDdWeight.Text = _mainSettingsModel.ForvardSetting.ProfitDdWeight.ToString();

            // The script list is filled and the stored rows built before the selection is set,
            // because setting SelectedItem can raise SelectionChanged, which may replace those
            // rows with a strategy's parameters.
            InvokeScript.UpdateUserScript(CmbxSelectScriptStatistic, ScriptTester.StatScript);
            AddControls(_mainSettingsModel.ForvardSetting.UserParam.ToList());
            CmbxSelectScriptStatistic.SelectedItem = _mainSettingsModel.ForvardSetting.NameScript;
        }

        /// <summary>
        /// Indexes UcSettings at UcSettingsCount - 1, so the count must be at least 1 when this
        /// runs.
        /// </summary>
        private void CloseUcTrading()
        {
            // Takes the last entry of _main.UcSettings. If it is null, or this page is no longer the
            // last child of the wizard's page grid, the grid is left untouched.
            var param = _main.UcSettings[_main.UcSettingsCount - 1];
            if (param != null && _main.GridWizard.Children.Count > 0
                && _main.GridWizard.Children[_main.GridWizard.Children.Count - 1] == this)
            {
                // Removes the last child of the page grid, which is this page, and puts the stored
                // page back in its place.
                _main.GridWizard.Children.RemoveAt(_main.GridWizard.Children.Count - 1);
                _main.GridWizard.Children.Add(param);
            }
        }
        /// <summary>
        /// Saving runs in two passes. The first converts the text of each control with Convert and,
        /// for most fields, logs a failure and keeps the previous value. Weight fields converted
        /// outside a try raise FormatException on text that does not parse, which leaves Save
        /// before anything is written to the store.
        /// </summary>
        private void Save()
        {

            //Сохранение настроек форварда

            try
            {
                // Convert.ToInt32 parses with the current culture: "12" gives 12, while "12.5"
                // throws, is logged, and CountResult keeps its old value.
                _mainSettingsModel.ForvardSetting.CountResult = Convert.ToInt32(TxbxCountResult.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации в int" + e);
            }
            try
            {
                // IsChecked is a nullable bool, so comparing with true maps an indeterminate box
                // to false.
                _mainSettingsModel.ForvardSetting.IsSaveTrades = ChbxSaveDeals.IsChecked == true;
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации в bool" + e);
            }
            try
            {
                _mainSettingsModel.ForvardSetting.HistoryTest = Convert.ToInt32(TxbxTestHistory.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации в int" + e);
            }

            // Stores the index as text, for example "2" for the third item, or "-1" when nothing
            // is selected.
            _mainSettingsModel.ForvardSetting.HistoryTestType = CmbxTypeTestHistory.SelectedIndex.ToString();

            try
            {
                _mainSettingsModel.ForvardSetting.RealTest = Convert.ToInt32(TxbxTestReal.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации в int" + e);
            }

            _mainSettingsModel.ForvardSetting.RealTestType = CmbxTypeTestReal.SelectedIndex.ToString();
            try
            {
                _mainSettingsModel.ForvardSetting.IsFinalResultNormaFromMaxweight = ChbxIsFinalResultNormaFromMaxweight.IsChecked == true;
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate(@"Ошибка сохранения настроек UcForvardSetting : " + e);
            }

            try
            {
                _mainSettingsModel.ForvardSetting.YearProfitPercents = Convert.ToDouble(TxbxProfit.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка convert Profit : " + e);
            }
            _mainSettingsModel.ForvardSetting.YearProfitPercentsWeight = Convert.ToDouble(TxbxProfitWeight.Text);
            _mainSettingsModel.ForvardSetting.KoefSharpWeight = Convert.ToDouble(TxbxKoefSharpWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.KoefSharp = Convert.ToDouble(TxbxKoefSharp.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка convert sharp ratio : " + e);
            }

            try
            {
                _mainSettingsModel.ForvardSetting.Deals = Convert.ToInt32(TxbxDeals.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации количество сделок : " + e);
            }
            _mainSettingsModel.ForvardSetting.DealsWeight = Convert.ToDouble(TxbxDealsWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.ProfitDealPercents = Convert.ToDouble(TxbxDealsProfit.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации прибыль на сделку : " + e);
            }
            _mainSettingsModel.ForvardSetting.ProfitDealPercentsWeight = Convert.ToDouble(TxbxDealsProfitWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.DrowDawn = Convert.ToDouble(TxbxDd.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации DD : " + e);
            }
            _mainSettingsModel.ForvardSetting.DrowDawnWeight = Convert.ToDouble(TxbxDdtWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.AvgProfitLoss = Convert.ToDouble(TxbxAvgProfitPercents.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации AvgProfitPercents : " + e);
            }
            _mainSettingsModel.ForvardSetting.AvgProfitLossWeight = Convert.ToDouble(TxbxAvgProfitPercentsWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.FactorRecovery = Convert.ToDouble(TxbxFactorRecovery.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации FactorRecovery : " + e);
            }
            // Second pass: most fields are set again from the controls' Value properties, so for
            // those fields Value wins over the text parsed above. Only fields missing from this
            // block keep the text result.
            var forvard = _mainSettingsModel.ForvardSetting;
            forvard.IsSaveTrades = ChbxSaveDeals.IsChecked == true;
            // The int cast drops the fraction, so a Value of 3.7 is saved as 3.
            forvard.HistoryTest = (int)TxbxTestHistory.Value;
            forvard.HistoryTestType = CmbxTypeTestHistory.SelectedIndex.ToString();
            forvard.RealTest = (int)TxbxTestReal.Value;
            forvard.RealTestType = CmbxTypeTestReal.SelectedIndex.ToString();
            forvard.IsFinalResultNormaFromMaxweight = ChbxIsFinalResultNormaFromMaxweight.IsChecked == true;
            forvard.YearProfitPercents = TxbxProfit.Value;
            forvard.YearProfitPercentsWeight = TxbxProfitWeight.Value;
            forvard.KoefSharp = TxbxKoefSharp.Value;
            forvard.KoefSharpWeight = TxbxKoefSharpWeight.Value;
            forvard.Deals = (int)TxbxDeals.Value;
            forvard.DealsWeight = TxbxDealsWeight.Value;
            forvard.ProfitDealPercents = TxbxDealsProfit.Value;
            forvard.ProfitDealPercentsWeight = TxbxDealsProfitWeight.Value;
            forvard.DrowDawn = TxbxDd.Value;
            forvard.DrowDawnWeight = TxbxDdtWeight.Value;
            forvard.AvgProfitLoss = TxbxAvgProfitPercents.Value;
            forvard.AvgProfitLossWeight = TxbxAvgProfitPercentsWeight.Value;
            forvard.FactorRecovery = TxbxFactorRecovery.Value;
            // FactorRecoveryWeight is not in the Value block, so it still comes from the text,
            // without a try.
            _mainSettingsModel.ForvardSetting.FactorRecoveryWeight = Convert.ToDouble(TxbxFactorRecoveryWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.ProfitFactor = Convert.ToDouble(TxbxProfitFacor.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации ProfitFactor : " + e);
            }
            _mainSettingsModel.ForvardSetting.ProfitFactorWeight = Convert.ToDouble(TxbxProfitFacorWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.ProfitTestsPercents = Convert.ToDouble(TxbxProfitTestsPercents.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации ProfitTestsPercents : " + e);
            }
            _mainSettingsModel.ForvardSetting.ProfitTestsPercentsWeight = Convert.ToDouble(TxbxProfitTestsPercentsWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.KoefDd = Convert.ToDouble(TxbxDdReal.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации DdReal : " + e);
            }
            _mainSettingsModel.ForvardSetting.KoefDdWeight = Convert.ToDouble(TxbxDdRealWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.AvgForvadreffectivity = Convert.ToDouble(TxbxWFE.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации WFE : " + e);
            }
            _mainSettingsModel.ForvardSetting.AvgForvadreffectivityWeight = Convert.ToDouble(TxbxWFEWeight.Text);

            try
            {
                _mainSettingsModel.ForvardSetting.ProfitDd = Convert.ToDouble(TxbxProfitDd.Text);
            }
            catch (Exception e)
            {
                _main.LogError.ErrorCreate("Ошибка конвертации ProfitDd : " + e);
            }
            _mainSettingsModel.ForvardSetting.ProfitDdWeight = Convert.ToDouble(TxbxProfitDdWeight.Text);

            // UserParam is emptied and rebuilt from the current rows. A parameter whose row was
            // never built is not carried over, and each row's weight and value are parsed without
            // a try.
            _mainSettingsModel.ForvardSetting.UserParam.Clear();
            for (int i = 0; i < _addGrids.Count; i++)
            {
                UserParamModel userParamModel = new UserParamModel { Name = _names[i].Text, Weight = Convert.ToDouble(_weights[i].Text), Value = Convert.ToDouble(_values[i].Text) };

                _mainSettingsModel.ForvardSetting.UserParam.Add(userParamModel);
            }

            // SelectedItem as string gives null when nothing is selected or the item is not a
            // string, and that null is stored as the script name.
            if (CmbxSelectScriptStatistic.Items.Count > 0)
                _mainSettingsModel.ForvardSetting.NameScript = CmbxSelectScriptStatistic.SelectedItem as string;

            // The model is persisted before the wizard grid is switched back, so the file already
            // holds the edits when the previous page reappears.
            MainSettingsStore.Save(_mainSettingsModel, MainSettingsStore.PathSetting);

            CloseUcTrading();
            _main._userControl = null;
        }

        /// <summary>
        /// Every unload triggers Save, so leaving the page by any route persists whatever the
        /// controls hold.
        /// </summary>
        private void UcForvardTest_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Replaces the settings with a fresh default model and refills the controls. Nothing
        /// reaches the store until Save runs on unload.
        /// </summary>
        private void BtnSettingDefault_Click(object sender, RoutedEventArgs e)
        {
            _mainSettingsModel.ForvardSetting = new ForvardSettingModel();
            LoadSetting();
        }

        /// <summary>
        /// When a known strategy is picked, its parameters replace the rows. Otherwise the panel is
        /// emptied.
        /// </summary>
        private void CmbxSelectScriptStatistic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_start == null)
                return;

            // Matches on the exact name of the selected item; with duplicate names the first
            // strategy in _start wins.
            var script =
                _start.FirstOrDefault(a => a.NameStratetgy == CmbxSelectScriptStatistic.SelectedItem as string);

            if (script != null)
            {
                // Rebuilds the rows and the four lists from the strategy's parameter list;
                // AddControls only reads that list.
                AddControls(script.StratedyParameters);

                for (int i = 0; i < _addGrids.Count; i++)
                {
                    _values[i].Text = script.StratedyParameters[i].Value.ToString();
                    _weights[i].Text = script.StratedyParameters[i].Weight.ToString();
                }
            }
            else
            {
                // Only the panel is cleared here; the row lists keep their controls, and Save
                // reads from those lists.
                StplMain.Children.Clear();
            }
        }

        /// <summary>
        /// Discards the old rows, makes new lists and clears the panel, then builds one label and
        /// one two-box grid per parameter. An empty list leaves the panel and lists empty, so Save
        /// then writes no user parameters.
        /// </summary>
        private void AddControls(List<UserParamModel> list)
        {
            // FindResource throws when the key is missing from the application resources, and the
            // as casts give null if the resource is not a Style.
            var textBlockStyle =
                Application.Current.FindResource("MyTextBlock") as Style;
            var numberBoxStyle =
                Application.Current.FindResource("NumbericUpDawnStyle") as Style;

            _names = new List<TextBlock>();
            _weights = new List<MyDitgitTexBox>();
            _values = new List<MyDitgitTexBox>();
            _addGrids = new List<Grid>();

            StplMain.Children.Clear();

            foreach (var v in list)
            {
                MyDitgitTexBox valueBox = new MyDitgitTexBox()
                {
                    Text = v.Value.ToString(),
                    Style = numberBoxStyle
                };
                MyDitgitTexBox weightBox = new MyDitgitTexBox()
                 {
                     Text = v.Weight.ToString(),
                     Style = numberBoxStyle
                 };


                // Each row grid holds the weight and value boxes side by side. The label goes into
                // the panel separately, above the grid.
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
                // The weight box sits in the first column and the value box in the second.
                Grid.SetColumn(valueBox, 1);
                grid.Children.Add(weightBox);
                grid.Children.Add(valueBox);

                TextBlock textBlock = new TextBlock()
                {
                    Style = textBlockStyle,
                    Text = v.Name
                };

                _addGrids.Add(grid);
                _names.Add(textBlock);
                _weights.Add(weightBox);
                _values.Add(valueBox);
            }

            // Adding each label right before its grid keeps every label directly above its own
            // weight and value boxes in the panel.
            for (int i = 0; i < _addGrids.Count; i++)
            {
                StplMain.Children.Add(_names[i]);
                StplMain.Children.Add(_addGrids[i]);
            }
        }
    }
}
