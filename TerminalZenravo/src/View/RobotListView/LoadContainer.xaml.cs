/*
 * Attaches a password-protected container file to a strategy entry. The browse button first checks
 * the typed password against the chosen file and enables Accept only on success. It then checks
 * that the file yields a type named ConteinerToStratetgy before storing the path on the scratch
 * item and on MainWindow.PathUnPack. Accept reads the file bytes, stores the password encrypted
 * with RsaCrypt, and copies the name, file name, bytes, path and password onto the caller's item.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Windows.Input;
using Microsoft.Win32;
using ModulSolution.Function;
using ModulSolution.Model;

namespace TerminalZenravo.View.RobotListView
{
	/// <summary>
	/// Логика взаимодействия для LoadContainer.xaml
	/// </summary>
	public partial class LoadContainer : Window
	{
		private ObservableCollection<StratetgyListFolder> _stratetgyList;
		private StratetgyItem _stratetgyItem;
		private StratetgyItem _stratetgyItemTmp;
		private static readonly Encoding LocalEncoding = Encoding.UTF8;

		#region Конструктор
		public LoadContainer(ObservableCollection<StratetgyListFolder> stratetgList, StratetgyItem startetgyItem, DataRobots dataRobots)
		{
			InitializeComponent();

			_stratetgyItem = startetgyItem;
			// Path is not copied into the scratch item, so Accept does nothing until a container
			// has been chosen through the browse button.
			_stratetgyItemTmp = new StratetgyItem() {RobotByte = _stratetgyItem.RobotByte};
			_stratetgyItemTmp.FileName = _stratetgyItem.FileName;
			//--- Имя робота
			TxbxNameRobot.Text = _stratetgyItemTmp.RobotName = _stratetgyItem.RobotName;
			// The box is filled with the item's stored Password value as it is.
			TxbxPassword.Text = _stratetgyItem.Password;

			_stratetgyList = stratetgList;

		}
		#endregion

		private void BtnAccept_Click(object sender, RoutedEventArgs e)
		{
			#region Проверяем введенную информацию
			if (TxbxNameRobot.Text == "")
			{
				MessageBox.Show("Введите имя робота.\n");
				return;
			}
			// With no container chosen yet, Accept returns without showing a message.
			if (string.IsNullOrEmpty(_stratetgyItemTmp.Path))
            {
				return;
			}

			FileInfo fi = new FileInfo(_stratetgyItemTmp.Path);
			if (fi.Exists == false)
			{
				MessageBox.Show("Нет файла: " + _stratetgyItemTmp.Path);
				return;
			}
			#endregion
			#region Добавление робота в коллекцию
			_stratetgyItemTmp.RobotName = TxbxNameRobot.Text;
			_stratetgyItemTmp.FileName = TxbxNameCsFile.Text;

			//-----------------------------------------

			if (_stratetgyItemTmp.RobotByte == null || _stratetgyItemTmp.RobotByte.Length == 0 ||
				_stratetgyItemTmp.Path == null || _stratetgyItem.Path != _stratetgyItemTmp.Path)
			{
				// The container bytes come from StringExtension.ReadFile rather than from the
				// script reader that AddRobotToList uses.
				_stratetgyItemTmp.RobotByte = StringExtension.ReadFile(_stratetgyItemTmp.Path);

				// A container other than the item's is read; its path is kept and goes to the item.
				_stratetgyItem.Path = _stratetgyItemTmp.Path;
			}
			// A non-empty typed password is encrypted, and the box itself then shows the encrypted
			// text. An empty box keeps the value that CheckPassworForContainer already set.
			var upasswd = TxbxPassword.Text;
			if (!string.IsNullOrEmpty(upasswd))
			{
				_stratetgyItemTmp.Password = TxbxPassword.Text = RsaCrypt.Encrypt(upasswd);
			}

			//--- Определение коллекции
			_stratetgyItem.RobotName = _stratetgyItemTmp.RobotName;
			_stratetgyItem.FileName = _stratetgyItemTmp.FileName;
			_stratetgyItem.RobotByte = _stratetgyItemTmp.RobotByte;
			_stratetgyItem.Path = _stratetgyItemTmp.Path;
			_stratetgyItem.Password = _stratetgyItemTmp.Password;
			#endregion

			MainWindow.EventLogItemCreate(_stratetgyItem.FileName);
			Close();
		}

		//-------------------------------------------------------------Отменить применение настроек
		#region Button_Cancel_Click

		/// <summary>
		/// Закрыть окно выбора без применения настроек
		/// </summary>
		private void BtnCancel_Click(object sender, RoutedEventArgs e)
		{
            Close();
		}
		#endregion

		//----------------------------------------------------------Выбираем и загружаем файл контейнера
        #region BtnPathToScript_Click
		private void BtnPathToScript_Click(object sender, RoutedEventArgs e)
		{
			var openFileDialog = new OpenFileDialog();
			openFileDialog.DefaultExt = ".container"; //--- Required file extension
			openFileDialog.Filter = "Файл (.container)|*.container"; //--- Optional file extension filter с и файл расширения
			openFileDialog.RestoreDirectory = true;

			// The dialog opens in the Container folder under the program path when that folder
			// exists.
			var tempPath = Global.PathToProgram + @"\Container";
			if (Directory.Exists(tempPath))
				openFileDialog.InitialDirectory = tempPath;
			
			var result = openFileDialog.ShowDialog();

			if (result == true)
			{
				// The password is checked before the type check, so a wrong password ends here
				// with Accept disabled.
				if (CheckPassworForContainer(openFileDialog.FileName))
				{
					TxbxNameCsFile.Text = openFileDialog.SafeFileName;

					try
					{
						var data = StrategyItemToSer.GetTypeFromScript(openFileDialog.FileName);

						if (data == null)
						{
							MessageBox.Show("Возможно это не файл контейнера стратегии.");

							return;
						}

						// A container is recognised by the type name it yields, not by its file
						// name.
						if (data.Name != "ConteinerToStratetgy")
						{
							MessageBox.Show("Выбранный скрипт должен быть с таким же именем.");

							return;
						}
						// The path is stored only after both checks pass, both on the scratch item
						// and on MainWindow.PathUnPack.
						_stratetgyItemTmp.Path = MainWindow.PathUnPack = openFileDialog.FileName;
					}
					catch (Exception)
					{
						MessageBox.Show("Возможно это не файл скрипта стратегии.");
						return;

					}
				}
				else
					MessageBox.Show("Возможно пароль неверный.");

			}
		}

		/// <summary>
		/// Shows an AddNewContainer dialog for the item modally and returns its
		/// PassworContainerfRSA once the dialog closes.
		/// </summary>
		private string GetPasswordForContainer()
		{
			var r = new AddNewContainer(_stratetgyItem, null);
			r.ShowDialog();

			return r.PassworContainerfRSA;
		}

		/// <summary>
		/// The typed text is encrypted and then decrypted again, so the container gets the plain
		/// text while the scratch item keeps the encrypted form. The real item's folder name is set
		/// before the check, whatever the result.
		/// </summary>
		private bool CheckPassworForContainer(string path)
		{
			// The password typed in the box, held encrypted as the strategy keeps it and
			// decrypted for the check below.
			_stratetgyItemTmp.Password = RsaCrypt.Encrypt(TxbxPassword.Text);

			_stratetgyItem.NameFolder = "Контейнер ТС_РБ";
			var container = new ConteinerPack
			{
				PathUnPack = path,
				Password = _stratetgyItemTmp.Password != ""
					? RsaCrypt.Decrypt(_stratetgyItemTmp.Password)
					: _stratetgyItemTmp.Password
			};
			var result = container.CheckPassworConteiner();
			if (result == false)
			{
				// Accept stays disabled after a failed check until a later check succeeds.
				BtnAccept.IsEnabled = false;
				return false;
			}

			BtnAccept.IsEnabled = true;
			//--- Пароль открытого контейнера - пароль сеанса: стратегия с ним запускается из списка
			OnStart.Password = container.Password;
			return true;
		}
		#endregion

		//----------------------------------------------В наименовании не должно быть пробелов
		#region Блокируем ввод пробелов

		private void TxbxNameRobot_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// A press of the Space key is swallowed, so no space enters the robot name.
			if (e.Key == Key.Space)
				e.Handled = true;
		}

		/// <summary>
		/// This covers spaces that arrive as text input rather than as a Space key press.
		/// </summary>
		private void TxbxNameRobot_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			if (e.Text.Contains(" "))
				e.Handled = true;
		}
		#endregion

	}
}
