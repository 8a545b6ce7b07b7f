using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.Model;
using BelbeNor.CommonSettings.Testing;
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
        private List<TextBlock> _names;
        private List<StyleAndControls.Controls.MyDitgitTexBox> _values;
        private List<StyleAndControls.Controls.MyDitgitTexBox> _weights;
        private List<Grid> _addGrids;
        public UcOptimization()
        {
            InitializeComponent();
        }

        public UcOptimization(DataRobots datarobot, BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();

            this.Unloaded += UcForvardTest_OnUnloaded;
            this._mainSettingsModel = setting;
            this._main = main;

            // дефолтная загрзука данных

            LoadSetting();
        }

        private void LoadSetting()
        {
            try
            {
                CmbxSelectScriptStatistic.Items.Clear();

                // Relative to the current directory, not the exe folder. If the directory is
                // missing, this throws, the catch logs it, and the rest of loading is skipped.
                var allFileName = Directory.GetFiles($"Scrypts\\").ToList();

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
                        CmbxSelectScriptStatistic.Items.Add(item);
                    }
                }
                else
                {
                    // The default script name is offered only when the folder has no files at all.
                    // A folder with only non-.cs files gives an empty list.
                    CmbxSelectScriptStatistic.Items.Add(BelbeNor.CommonSettings.Testing.OptimizationDefaultSetting.NameScriptStatistic);
                }

                // Throws if RobotSettingTestings is empty. All reads use entry 0.
                CmbxSelectScriptStatistic.SelectedItem = _mainSettingsModel.RobotSettingTestings[0].OptionsOptimization.NameScriptStatistic;
                CmbxSelectScriptStatistic.SelectedValue = _mainSettingsModel.RobotSettingTestings[0].OptionsOptimization.NameScriptStatistic;


                AddControls(_mainSettingsModel.RobotSettingTestings[0].UserParams);
            }
            catch (Exception exception)
            {
                _main.Logger.Error(exception);
                _main.SaveErrorInTxtFile($"{DateTime.Now} Ошибка в работе метода LoadSetting : {exception.Message}{exception.StackTrace}");
            }
        }

        private void AddControls(List<UserParamModel> list)
        {
            try
            {
                // The fixed metric rows come from list[0]. An empty list throws here before any
                // rows are generated.
                ChbxIsFinalResultNormaFromMaxweight.IsChecked = list[0].IsFinalResultNormaFromMaxweight;

                TxbxProfit.Text = list[0].MaxProfit.ToString();
                TxbxProfitWeight.Text = list[0].WeightprofitPercent.ToString();

                TxbxKoefSharp.Text = list[0].MaxKoefSharp.ToString();
                TxbxKoefSharpWeight.Text = list[0].WeightKoefSharp.ToString();

                TxbxDeals.Text = list[0].MaxCountDeals.ToString();
                TxbxDealsWeight.Text = list[0].WeightCountDeals.ToString();

                TxbxDealsProfit.Text = list[0].MaxCountDealsProfit.ToString();
                TxbxDealsProfitWeight.Text = list[0].WeightCountDealsProfit.ToString();

                TxbxDd.Text = list[0].MaxDdPercent.ToString();
                TxbxDdtWeight.Text = list[0].WeightDdPercent.ToString();

                TxbxAvgProfitPercents.Text = list[0].MaxAvgProfitPercents.ToString();
                TxbxAvgProfitPercentsWeight.Text = list[0].WeightAvgProfitPercents.ToString();

                TxbxFactorRecovery.Text = list[0].MaxFactorRecovery.ToString();
                TxbxFactorRecoveryWeight.Text = list[0].WeightFactorRecovery.ToString();

                TxbxProfitFacor.Text = list[0].MaxProfitFactor.ToString();
                TxbxProfitFacorWeight.Text = list[0].WeightProfitFactor.ToString();

                TxbxCountTrheads.Text = _mainSettingsModel.RobotSettingTestings[0].OptionsOptimization.MaxCountTrheadfsOptimization.ToString();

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

                    var name = new TextBlock()
                    {
                        Text = list[i].ParamName,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(0, 0, 20, 0)
                    };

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

                    StplMain.Children.Add(newGrid);

                    _addGrids.Add(newGrid);

                }

                var startClass = _mainSettingsModel.RobotSettingTestings[0].OptionsOptimization.StartClass;

                // Copies the strategy list into a new collection. Changes to _start do not reach
                // the settings.
                _start = new ObservableCollection<StratetgyItem>(startClass.StartStrategy);
            }
            catch (Exception exception)
            {
                var err = $"Ошибка в работе метода AddControls() : {exception.Message}{exception.StackTrace}";
                _main.Logger.Error(err);
                _main.SaveErrorInTxtFile(err);
            }

        }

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
        /// The control values are never read back, so edits on this page are not saved into the
        /// model.
        /// </summary>
        private void Save()
        {
            _mainSettingsModel.Save();
        }

        private void UcForvardTest_OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseUcTrading();
        }

        private void BtnSettingDefault_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The defaults are only shown. Nothing is written back to the settings.
                var userParam = new UserParamModel(OptimizationDefaultSetting.GetDefaultSettingInstanse());

                _addGrids.Clear();
                _names.Clear();
                _values.Clear();
                _weights.Clear();

                // Clears the panel before rebuilding, so rows are not duplicated.
                StplMain.Children.Clear();

                AddControls(userParam.Values);
            }
            catch (Exception exception)
            {
                _main.Logger.Error(exception);
                _main.SaveErrorInTxtFile($"{DateTime.Now} Ошибка в работе метода BtnSettingDefault_Click : {exception.Message}{exception.StackTrace}");
            }
        }

        private void CmbxSelectScriptStatistic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
