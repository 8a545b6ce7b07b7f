/*
 * Edits the weighted optimisation criteria and the statistics script name in the shared settings
 * model. LoadSetting fills the script list from the Scrypts folder and then calls AddControls.
 * AddControls fills the fixed metric boxes and builds one row per user parameter into StplMain,
 * keeping that row's controls in three parallel lists. On unload, Save reads the boxes and those
 * lists back into OptimizationSetting and writes the model through MainSettingsStore. The default
 * button rebuilds the same controls from a new OptimizationSettingModel, and its values reach the
 * settings only when the page unloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.Model;
using BelbeNor.CommonSettings.Testing;
using BelbeNor.CommonSettings.Forvard;
using TerminalZenravo.Logik;
using TerminalZenravo.ViewModel.Converter;

namespace TerminalZenravo.View.MainSettingWizard.ForvardTestSetting
{
    public partial class UcOptimization
    {
        /// <summary>
        /// Weighted optimisation criteria. There are fixed rows for the standard metrics and
        /// generated rows for each user parameter.
        /// </summary>
        private MainSetting _main;
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;

        private ObservableCollection<StratetgyItem> _start;
        /// <summary>
        /// Names, values and weights are parallel: entry i of each list belongs to the same
        /// user-parameter row, and Save pairs them by that index.
        /// </summary>
        private List<TextBlock> _names;
        private List<StyleAndControls.Controls.MyDitgitTexBox> _values;
        private List<StyleAndControls.Controls.MyDitgitTexBox> _weights;
        /// <summary>
        /// Holds the generated rows. They are also children of StplMain, which the default button
        /// clears separately.
        /// </summary>
        private List<Grid> _addGrids;
        /// <summary>
        /// Source of the strategy list that AddControls reads, so it must be set before LoadSetting
        /// runs.
        /// </summary>
        private DataRobots _data;
        /// <summary>
        /// Has no model and no Unloaded handler, so this instance never loads or saves.
        /// </summary>
        public UcOptimization()
        {
            InitializeComponent();
        }

        public UcOptimization(DataRobots datarobot, BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();

            // Unloading is the only path into Save, so edits persist only when the page is left.
            this.Unloaded += UcForvardTest_OnUnloaded;
            this._mainSettingsModel = setting;
            this._main = main;
            // Assigned before LoadSetting because AddControls reads _data at its end.
            this._data = datarobot;

            // дефолтная загрзука данных

            LoadSetting();
        }

        private void LoadSetting()
        {
            try
            {
                // Cleared first so a second load does not list every script twice.
                CmbxSelectScriptStatistic.Items.Clear();

                // Relative to the current directory, not the exe folder; no folder - no files.
                var allFileName = Directory.Exists("Scrypts") ? Directory.GetFiles($"Scrypts\\").ToList() : new List<string>();

                if (allFileName.Count > 0)
                {
                    foreach (var fileName in allFileName)
                    {
                        // Matches ".cs" anywhere in the path, not only at the end.
                        var i = fileName.IndexOf(".cs", StringComparison.Ordinal);

                        if (i == -1)
                            continue;

                        // Drops the first 8 characters, the length of "Scrypts\", leaving the bare
                        // file name.
                        var item = fileName.Substring(8, fileName.Length - 8);
                        // For example, "Scrypts\Stat.cs" has 15 characters, so Substring(8, 7)
                        // gives "Stat.cs".
                        CmbxSelectScriptStatistic.Items.Add(item);
                    }
                }
                else
                {
                    // The default script name is offered only when the folder has no files at all.
                    // A folder with only non-.cs files gives an empty list.
                    CmbxSelectScriptStatistic.Items.Add(BelbeNor.CommonSettings.Testing.OptimizationDefaultSetting.NameScriptStatistic);
                }

                                // Selects the stored script name among the listed names. Save
                                // keeps the stored name whenever nothing is selected.
                                CmbxSelectScriptStatistic.SelectedItem = _mainSettingsModel.OptimizationSetting.NameScript;
                CmbxSelectScriptStatistic.SelectedValue = _mainSettingsModel.OptimizationSetting.NameScript;


                AddControls(_mainSettingsModel.OptimizationSetting);
            }
            catch (Exception exception)
            {
                // Each failure is recorded twice: through the logger and, with a timestamp, in the
                // text error file.
                _main.Logger.Error(exception);
                _main.SaveErrorInTxtFile($"{DateTime.Now} Ошибка в работе метода LoadSetting : {exception.Message}{exception.StackTrace}");
            }
        }

        private void AddControls(OptimizationSettingModel setting)
        {
            try
            {
                // A null UserParam gives no generated rows. Save then writes an empty list instead
                // of null, because _names exists but is empty.
                var list = setting.UserParam ?? new List<UserParamModel>();
                // The fixed metric rows come from the optimisation setting.
                ChbxIsFinalResultNormaFromMaxweight.IsChecked = setting.IsFinalResultNormaFromMaxweight;

                // Each fixed metric has a value box and a weight box. Save reads them back through
                // Value, not Text.
                TxbxProfit.Text = setting.YearProfitPercents.ToString();
                TxbxProfitWeight.Text = setting.YearProfitPercentsWeight.ToString();

                TxbxKoefSharp.Text = setting.KoefSharp.ToString();
                TxbxKoefSharpWeight.Text = setting.KoefSharpWeight.ToString();

                TxbxDeals.Text = setting.Deals.ToString();
                TxbxDealsWeight.Text = setting.DealsWeight.ToString();

                TxbxDealsProfit.Text = setting.ProfitDealPercents.ToString();
                TxbxDealsProfitWeight.Text = setting.ProfitDealPercentsWeight.ToString();

                TxbxDd.Text = setting.DrowDawn.ToString();
                TxbxDdtWeight.Text = setting.DrowDawnWeight.ToString();

                TxbxAvgProfitPercents.Text = setting.AvgProfitLoss.ToString();
                TxbxAvgProfitPercentsWeight.Text = setting.AvgProfitLossWeight.ToString();

                TxbxFactorRecovery.Text = setting.FactorRecovery.ToString();
                TxbxFactorRecoveryWeight.Text = setting.FactorRecoveryWeight.ToString();

                TxbxProfitFacor.Text = setting.ProfitFactor.ToString();
                TxbxProfitFacorWeight.Text = setting.ProfitFactorWeight.ToString();

                // The thread count is the one fixed box without a weight.
                TxbxCountTrheads.Text = setting.CountThreads.ToString();

                // Fresh lists on every call, so rows from an earlier build are not counted again
                // by Save.
                _names = new List<TextBlock>();
                _values = new List<StyleAndControls.Controls.MyDitgitTexBox>();
                _weights = new List<StyleAndControls.Controls.MyDitgitTexBox>();

                _addGrids = new List<Grid>();

                // входные данные стркутуры

                for (var i = 0; i < list.Count; i++)
                {
                    var newGrid = new Grid
                    {
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch
                    };

                    // Three columns: the name takes the remaining width, then 80 pixels for the
                    // value and 80 for the weight.
                    newGrid.ColumnDefinitions.Add(new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });

                    newGrid.ColumnDefinitions.Add(new ColumnDefinition()
                    {
                        Width = new GridLength(80)
                    });

                    newGrid.ColumnDefinitions.Add(new ColumnDefinition()
                    {
                        Width = new GridLength(80)
                    });

                    // The name is a TextBlock and cannot be edited, so Save writes back the names
                    // exactly as loaded.
                    var name = new TextBlock()
                    {
                        Text = list[i].Name,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(0, 0, 20, 0)
                    };

                    // The three Add calls happen together for each parameter, which keeps the
                    // lists the same length for Save.
                    _names.Add(name);

                    var valueBlock = new StyleAndControls.Controls.MyDitgitTexBox()
                    {
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(0, 0, 10, 0),
                        Text = list[i].MaxValue.ToString()
                    };

                    _values.Add(valueBlock);

                    var weigjt = new StyleAndControls.Controls.MyDitgitTexBox()
                    {
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(0, 0, 10, 0),
                        Text = list[i].Weight.ToString()
                    };

                    _weights.Add(weigjt);

                    newGrid.Children.Add(name);

                    Grid.SetColumn(valueBlock, 1);
                    newGrid.Children.Add(valueBlock);

                    Grid.SetColumn(weigjt, 2);
                    newGrid.Children.Add(weigjt);

                    // Rows are appended to StplMain after whatever it already holds.
                    StplMain.Children.Add(newGrid);

                    _addGrids.Add(newGrid);

                }

                // Copies the strategy list into a new collection. Changes to _start do not reach
                // the settings.
                _start = new ObservableCollection<StratetgyItem>(_data.StratetgyFolderList.SelectMany(f => f.StratetgyItems));
            }
            catch (Exception exception)
            {
                var err = $"Ошибка в работе метода AddControls() : {exception.Message}{exception.StackTrace}";
                _main.Logger.Error(err);
                _main.SaveErrorInTxtFile(err);
            }

        }

        /// <summary>
        /// Nulls the model only after Save succeeds. If Save throws, the error is logged and the
        /// reference stays.
        /// </summary>
        private void CloseUcTrading()
        {
            try
            {
                Save();
                _mainSettingsModel = null;
            }
            catch (Exception exception)
            {
                var err = $"Ошибка в работе метода CloseUcTrading() : {exception.Message}{exception.StackTrace}";
                _main.Logger.Error(err);
                _main.SaveErrorInTxtFile(err);
            }
        }

        /// <summary>
        /// Has no try of its own, so a null model or a failing box read ends the whole save in the
        /// caller's catch, before anything is written to disk.
        /// </summary>
        private void Save()
        {
            var setting = _mainSettingsModel.OptimizationSetting;
            // Comparing to true turns an indeterminate checkbox into false instead of throwing.
            setting.IsFinalResultNormaFromMaxweight = ChbxIsFinalResultNormaFromMaxweight.IsChecked == true;
            setting.YearProfitPercents = TxbxProfit.Value;
            setting.YearProfitPercentsWeight = TxbxProfitWeight.Value;
            setting.KoefSharp = TxbxKoefSharp.Value;
            setting.KoefSharpWeight = TxbxKoefSharpWeight.Value;
            // The cast to int drops any fractional part. For example, 12.7 deals are stored as 12.
            setting.Deals = (int)TxbxDeals.Value;
            setting.DealsWeight = TxbxDealsWeight.Value;
            setting.ProfitDealPercents = TxbxDealsProfit.Value;
            setting.ProfitDealPercentsWeight = TxbxDealsProfitWeight.Value;
            setting.DrowDawn = TxbxDd.Value;
            setting.DrowDawnWeight = TxbxDdtWeight.Value;
            setting.AvgProfitLoss = TxbxAvgProfitPercents.Value;
            setting.AvgProfitLossWeight = TxbxAvgProfitPercentsWeight.Value;
            setting.FactorRecovery = TxbxFactorRecovery.Value;
            setting.FactorRecoveryWeight = TxbxFactorRecoveryWeight.Value;
            setting.ProfitFactor = TxbxProfitFacor.Value;
            setting.ProfitFactorWeight = TxbxProfitFacorWeight.Value;
            setting.CountThreads = (int)TxbxCountTrheads.Value;
            // With no selection the as-cast gives null, and the stored script name is kept.
            setting.NameScript = CmbxSelectScriptStatistic.SelectedItem as string ?? setting.NameScript;
            // Builds one UserParamModel per row in row order, so two rows give a list of two. If
            // AddControls never created _names, the stored UserParam stays as it was.
            setting.UserParam = _names?.Select((name, i) => new UserParamModel { Name = name.Text, MaxValue = _values[i].Value, Weight = _weights[i].Value }).ToList() ?? setting.UserParam;
            // The whole model is written to the path given by MainSettingsStore, not just
            // OptimizationSetting.
            MainSettingsStore.Save(_mainSettingsModel, MainSettingsStore.PathSetting);
        }

        private void UcForvardTest_OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseUcTrading();
        }

        private void BtnSettingDefault_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new model supplies the default metric values and default user parameters, if
                // it has any.
                var userParam = new OptimizationSettingModel();

                // AddControls assigns new lists anyway. If it fails before doing so, _names stays
                // this cleared list, and Save would write an empty UserParam.
                _addGrids.Clear();
                _names.Clear();
                _values.Clear();
                _weights.Clear();

                // Clears the panel before rebuilding, so rows are not duplicated.
                StplMain.Children.Clear();

                AddControls(userParam);
            }
            catch (Exception exception)
            {
                _main.Logger.Error(exception);
                _main.SaveErrorInTxtFile($"{DateTime.Now} Ошибка в работе метода BtnSettingDefault_Click : {exception.Message}{exception.StackTrace}");
            }
        }

        /// <summary>
        /// The selection is read only by Save on unload, so nothing needs to happen here.
        /// </summary>
        private void CmbxSelectScriptStatistic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
