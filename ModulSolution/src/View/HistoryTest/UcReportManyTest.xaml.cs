/*
 * Lists report entries in a grid and, on a double-click, opens the chosen entry's report window.
 * The window only opens when the row's folder holds Portfel.txt; the trade history archive is
 * unpacked into that same folder first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Ionic.Zip;
using ModulSolution.Model;
using DralaTec.Model;
using DralaTec.ViewModel.AScript;
using BelbeNor.CommonSettings;
using Path = System.IO.Path;

namespace ModulSolution.View.HistoryTest
{
	/// <summary>
	/// Логика взаимодействия для UcReportManyTest.xaml
	/// </summary>
	public partial class UcReportManyTest : UserControl
	{
		private UcForTesting _ucForTesting;
		private List<ParamOptimizationModel> _list;

		public UcReportManyTest()
		{
			InitializeComponent();
		}

		public void CreateSource(ObservableCollection<ReportOptimModel> reportList, BaseRobotModel brm, UcForTesting uc)
		{
			// Only the report list is used here; the other arguments are not stored.
			DtgdReport.ItemsSource = reportList;
		}

		private void DtgdReport_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var item = (ReportOptimModel) DtgdReport.SelectedItem;

			if (item == null) return;

			string pathToFile, pathToFileZip;
			pathToFile = item.Path + @"\Portfel.txt";
			pathToFileZip = item.Path + @"\BaseHistoryTrading.zip";

			// DoNotOverwrite keeps files already unpacked by an earlier double-click, so reopening
			// a report does not replace them.
			if (File.Exists(pathToFile))
			{
				var unZipFile = new ZipFile(pathToFileZip);
				unZipFile.ExtractAll(item.Path, ExtractExistingFileAction.DoNotOverwrite);
                var reportWindow = new DralaTec.View.ReportWindow(pathToFile, item.Path);
                reportWindow.ShowDialog();
			}
		}


	}
}
