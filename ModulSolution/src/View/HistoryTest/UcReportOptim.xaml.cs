/*
 * Shows optimization results in a grid and lets the user act on one row. A double-click opens the
 * row's report. The menu items use the row's position in the grid as an index into the parameter
 * list given to CreateSource. They can apply that parameter set to the testing control, open the
 * settings form, or build a new portfolio and add it to the shared source. CreateSource must run
 * before any menu item, because the handlers read _ucForTesting, _list and _main. CopyAsCsvHandler
 * puts the rows onto the clipboard as comma-separated text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ionic.Zip;
using ModulSolution.Model;
using ModulSolution.View.Charts;
using DralaTec.Model;
using DralaTec.ViewModel.AScript;
using BelbeNor.CommonSettings;
using BelbeNor.Indicators;
using BelbeNor.Security;
using TesterPro;
using Path = System.IO.Path;

namespace ModulSolution.View.HistoryTest
{
	/// <summary>
	/// Логика взаимодействия для UcReportOptim.xaml
	/// </summary>
	public partial class UcReportOptim : UserControl
	{
		private UcForTesting _ucForTesting;
		private List<ParamOptimizationModel> _list;
        private MainSettingsModel _main;

		public UcReportOptim()
		{
			InitializeComponent();
		}

        public void CreateSource(MainSettingsModel main, ObservableCollection<ReportOptimModel> reportList, List<ParamOptimizationModel> list, BaseRobotModel brm, UcForTesting uc)
        {
            _main = main;
            _ucForTesting = uc;
            _list = list;

            DtgdReportOptimization.ItemsSource = reportList;
            DtgdReportOptimization.UpdateLayout();
        }

        private void AddColumn(string name, string param)
        {
            DtgdReportOptimization.Columns.Add(new DataGridTextColumn { CanUserReorder = false, CanUserResize = false, CellStyle = DataGridCells.GetDataGridCellStyle1(), Header = name});
        }

        private void DtgdReportOptimization_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		    // The cast assumes the source set by CreateSource, an ObservableCollection of
		    // ReportOptimModel; an empty grid exits before the selection is read.
		    if (DtgdReportOptimization.ItemsSource == null || ((ObservableCollection<ReportOptimModel>) DtgdReportOptimization.ItemsSource).Count == 0) return;
			var item = (ReportOptimModel) DtgdReportOptimization.SelectedItem;

			if (item == null) return;

			string pathToFile, pathToFileZip;
			pathToFile = item.Path + @"\Portfel.txt";
			pathToFileZip = item.Path + @"\BaseHistoryTrading.zip";

			// The archive is unpacked into the row's own folder only when Portfel.txt exists;
			// DoNotOverwrite keeps files that are already there.
			if (File.Exists(pathToFile))
			{
				var unZipFile = new ZipFile(pathToFileZip);
				unZipFile.ExtractAll(item.Path, ExtractExistingFileAction.DoNotOverwrite);
			    var reportWindow = new DralaTec.View.ReportWindow(pathToFile, item.Path);
				reportWindow.ShowDialog();
			}
		}

        private void DtgdReportOptimization_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void MnitApplayNewSetting_OnClick(object sender, RoutedEventArgs e)
        {
            // The row index is used directly as the index into _list, so the grid order has to
            // match the list order.
            var index = DtgdReportOptimization.Items.IndexOf(DtgdReportOptimization.SelectedItem);
            if (index == -1) return;

            // When ChangeNewPortfolio returns false, the progress flag is not set and the window
            // stays open.
            if (!_ucForTesting.ChangeNewPortfolio(_list, index)) return;
            
            Main.IsProgress = true;
            Window.GetWindow(this)?.Close();
        }

        private void MnitChangeSetting_Click(object sender, RoutedEventArgs e)
        {
            var item = (ReportOptimModel) DtgdReportOptimization.SelectedItem;
            var index = DtgdReportOptimization.Items.IndexOf(DtgdReportOptimization.SelectedItem);
            if (index == -1) return;

            if (!_ucForTesting.ChangeNewPortfolio(_list, index)) return;
            // Opens the settings form on _main in edit-only mode after the selected parameter set
            // has been applied.
            CommonSettingsViewModel.FormFactory(_main, EditMode.OnlyEdit);
        }

        private void MnitSave_OnClick(object sender, RoutedEventArgs e)
        {
            var item = (ReportOptimModel) DtgdReportOptimization.SelectedItem;
            var index = DtgdReportOptimization.Items.IndexOf(DtgdReportOptimization.SelectedItem);
            if (index == -1) return;

            if (!_ucForTesting.ChangeNewPortfolio(_list, index)) return;

            var p = new Portfolio("Test New Portfolio");
            // Only entries with Check set become strategies; _list is walked in its own order.
            foreach (var i in _list)
            {
                if (!i.Check) continue;
                var indexsec = _list.IndexOf(i);
                var stratName = i.NameStrat;
                var strat = StrategiesFabric.DBCreate(Main.BaseParam, stratName, i.NameSec, i.Periodsec, i.Pfin);

                // A strategy that cannot be created ends the loop, so checked entries after it are
                // not added.
                if(strat == null) break;


                // The as casts give null when Child or Alert is of another type, and the ?. calls
                // below then do nothing.
                var ch = strat.Child as Chanel;
                var al = strat.Alert as Alert;
                
                
                foreach (var ind in i.Indicators)
                {
                    switch (ind.Name)
                    {
                        case "Candle":
                            strat.Periodsec = (int) ind.Period;
                            break;
                        case "Alerts":
                            switch (ind.KeyType)
                            {
                                case 0:
                                    // Key type 0 adds H as a slider with the flag true and L with
                                    // the flag false.
                                    al?.AddSliderByValue(ind.Params["H"].Double, true);
                                    al?.AddSliderByValue(ind.Params["L"].Double, false);
                                    break;
                                case 1:
                                {
                                    // Key type 1 scales the offsets: Garant divides by 100, Asset
                                    // multiplies by 100, any other class leaves them as they are.
                                    var k = 1m;
                                    if (strat.SecClassProperty == enSecClassProperty.Garant) k = 1m/100;
                                    if (strat.SecClassProperty == enSecClassProperty.Asset) k = 100;

                                    foreach (var lum in _main.Formats[al.TFsecIndex].LumpsCollection)
                                        if (lum.Enabled)
                                        {
                                            // Each enabled lump in the format at al.TFsecIndex
                                            // adds one slider from A and one from B. For example,
                                            // A=2, lump hour 10 and current minute 30 give
                                            // (2+10+0.5)*k, which is 1250 when k is 100.
                                            al?.AddSliderByValue((ind.Params["A"].Double + lum.DateTime.Hour + (decimal)DateTime.Now.Minute / 60) * k, false);
                                            al?.AddSliderByValue((ind.Params["B"].Double + lum.DateTime.Hour + (decimal)DateTime.Now.Minute / 60) * k, true);
                                        }
                                    break;
                                }
                            }
                            break;
                        case "Chanel":
                            // The channel receives the indicator's whole parameter dictionary.
                            ch?.SetParam(ind.Params);
                            break;
                    }

                }


                p.AddStrat(strat);
                strat.Order.IsActive = true;
            }

            // The portfolio's Pfin is taken from its first strategy; the portfolio and that Pfin
            // are added to the shared source lists.
            var pfin = p.StratList[0].Pfin;
            var s = (MainSource) BelbeNor.Source.Instance;
            s.Portfolios.Add(p);
            s.Pfins.Add(pfin);

            // Pos is taken from the first portfolio in the source, which is not always the one
            // just added.
            MainWindow.Pos =
                $@"{s.Portfolios[0].StratList[0].Security.Name}";

            Main.IsProgress = true;
            Window.GetWindow(this)?.Close();
        }

        private void CopyAsCsvHandler(DataGrid dg)
        {
            // Copies the selected rows, or every row when nothing is selected.
            var items = dg.SelectedIndex == -1 ? dg.Items : dg.SelectedItems;
            // The header row comes from the properties of a ReportOptimModel instance built from
            // the generic argument of ItemsSource; each name ends with a comma.
            object item = dg.ItemsSource.GetType().GenericTypeArguments[0];
            var type = (ReportOptimModel)(Activator.CreateInstance((Type) item));
            var properties = type.GetType().GetProperties();
            var strBuilder = properties.Aggregate("", (current, t) => current + t.Name + ",") + "\n";
            

            foreach (var i in items)
            {
                var buf = i.GetType().GetProperties();
                for (var j = 0; j < properties.Length; j++)
                {
                    // Values are matched to headers by property position. Commas inside a value
                    // become dots so they do not split a column. Indexer properties and null
                    // values are written as ---.
                    if(buf[j].GetIndexParameters().Length == 0 && buf[j].GetValue(i, null) != null)
                        strBuilder += $"{buf[j].GetValue(i, null).ToString().Replace(",", ".")},";
                    else
                        strBuilder += "---,";
                }
                strBuilder += "\n";

            }
            // The whole text, including a trailing newline after every row, replaces the clipboard
            // content.
            Clipboard.SetText(strBuilder);
        }
	}
}
