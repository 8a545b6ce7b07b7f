using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ModulSolution.Model;

namespace TerminalZenravo.View.RobotListView
{
	/// <summary>
	/// Логика взаимодействия для AddNewFolder.xaml
	/// </summary>
	public partial class AddNewFolder : Window
	{
		//----------------------------------------------------------------------------------------Конструктор
		#region Конструктор

		private ObservableCollection<StratetgyListFolder> _stratetgList;

		/// <summary>
		/// The dialog writes straight into the caller's folder collection, so a folder added here
		/// is visible to the caller as soon as the dialog closes.
		/// </summary>
		public AddNewFolder(ObservableCollection<StratetgyListFolder> stratetgList)
		{
			InitializeComponent();

			_stratetgList = stratetgList;
			TxbxNameFolder.Background = new SolidColorBrush(Colors.Blue);
			TxbxNameFolder.Opacity = 0.2;

		}
		#endregion

		//-------------------------------------------------------------Добавить новую папку
		#region Button_Accept_Click

		/// <summary>
		/// Добавляет новую папку в список папок стратегий
		/// </summary>
		private void Button_Accept_Click(object sender, RoutedEventArgs e)
		{
			string name = TxbxNameFolder.Text;

			// Only the empty string is rejected; a name of spaces passes, and duplicate folder
			// names are not checked.
			if (name != "")
			{
				var newFolder = new StratetgyListFolder();

				newFolder.NameFolder = name;
				// A new folder starts with zero strategies and its own empty item list, so later
				// Add calls never hit a null collection.
				newFolder.StratetgyCount = 0;
				newFolder.StratetgyItems = new ObservableCollection<StratetgyItem>();

				#region Добавление имени папки в коллекцию

				//--- Определение коллекции и добавление в нее новой папки стратегий

				_stratetgList.Add(newFolder);

				#endregion

				Close();
			}
			else
			{
				MessageBox.Show("Не вводите пустое имя");
			}
		}

		#endregion

		//-------------------------------------------------------------Отменить добавление
		#region Button_Cancel_Click

		/// <summary>
		/// Закрыть окно без добавления папки
		/// </summary>
		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		#endregion
	}
}
