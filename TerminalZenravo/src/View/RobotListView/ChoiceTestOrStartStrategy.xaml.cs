/*
 * A small dialog that passes a strategy either to MainWindow.TimeTest or to
 * MainWindow.AddNewRobotsForStrategy and then closes. The create-robots button is shown only when
 * isAdd is true, and in that case the test button is relabelled.
 */
using System.Windows;
using System.Windows.Controls;
using ModulSolution.Model;

namespace TerminalZenravo.View.RobotListView
{
	/// <summary>
	/// Окно выбора: протестировать стратегию или создать для неё роботов
	/// </summary>
	public partial class ChoiceTestOrStartStrategy : Window
	{
		#region Переменные

		private StratetgyItem _stratetgyItem;
		private MainWindow _mainWin;

		#endregion

		#region Конструктор

		public ChoiceTestOrStartStrategy(MainWindow main, StratetgyItem stratetgy, string nameFolder, bool isAdd)
		{
			#region Обработка

			InitializeComponent();

			_mainWin = main;

			_stratetgyItem = stratetgy;
			// The folder name is appended directly after the robot name, with no separator.
			TxblStratetgy.Text = 
				"" 
				+ stratetgy.RobotName + nameFolder 
				+ " Версии:" 
				+ stratetgy.Version;

			if (isAdd == true)
			{
				BtnCreateRobots.Visibility = Visibility.Visible;
				BtnTestStratetgy.Content = "Тайм-тест";
			}

			#endregion
		}

		#endregion

		#region Кнопки

		/// <summary>
		/// Кнопка 'Тайм-тест'
		/// </summary>
		private void BtnTestStratetgy_Click(object sender, RoutedEventArgs e)
		{
			// The window closes only after TimeTest returns.
			_mainWin.TimeTest(_stratetgyItem);
			Close();
		}

		/// <summary>
		/// Кнопка 'Создать роботов'
		/// </summary>
		private void BtnCreateRobots_Click(object sender, RoutedEventArgs e)
		{
			_mainWin.AddNewRobotsForStrategy(_stratetgyItem);
			Close();
		}
		
		#endregion
	}
}
