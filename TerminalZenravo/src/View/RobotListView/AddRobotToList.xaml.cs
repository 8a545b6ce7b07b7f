/*
 * Edits a strategy entry in a dialog. The constructor copies the passed item into a scratch item.
 * The browse button points the scratch item at a script file and checks that the script yields a
 * type named like the entry's file. Accept validates the path, reloads the script bytes when
 * needed, reads the name, version and description from the script's assembly, and only then writes
 * everything back onto the passed item. Cancel leaves the passed item untouched, and RobotList
 * relies on this: an empty Path on its new item means nothing was added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ModulSolution.Function;
using ModulSolution.Model;
using System.Reflection;
using System.IO;

namespace TerminalZenravo.View.RobotListView
{
	/// <summary>
	/// Класс реализует интерфейс и функционал для добавления скриптов в папку категорий
	/// </summary>
	public partial class AddRobotToList : Window
	{
		//-------------------------------------------------------------------Перменные
		#region Переменные

		private ObservableCollection<StratetgyListFolder> _stratetgyList;
		/// <summary>
		/// This is the caller's item, and it is changed only at the end of Button_Accept_Click.
		/// </summary>
		private StratetgyItem _stratetgyItem;
		/// <summary>
		/// Working copy that the dialog edits, so a dialog closed without accepting leaves
		/// _stratetgyItem as it was.
		/// </summary>
		private StratetgyItem _stratetgyItemTmp;

		#endregion

		//-------------------------------------------------------------------Конструктор
		#region Конструктор

		public AddRobotToList(ObservableCollection<StratetgyListFolder> stratetgList, StratetgyItem startetgyItem, DataRobots dataRobots)
		{
			InitializeComponent();
            TxbxNameCsFile.IsReadOnly = false;

			_stratetgyItem = startetgyItem;
			// The byte array reference is shared with the original item; Accept only ever replaces
			// RobotByte and never writes into it.
			_stratetgyItemTmp = new StratetgyItem() {RobotByte = _stratetgyItem.RobotByte};
			//--- Имя файла скрипта
			_stratetgyItemTmp.FileName = _stratetgyItem.FileName;
			//--- Имя скрипта
			_stratetgyItemTmp.RobotName = _stratetgyItem.RobotName;
			//--- Путь до скрита
			_stratetgyItemTmp.Path = _stratetgyItem.Path;
			//--- Версия скрипта
			_stratetgyItemTmp.Version = _stratetgyItem.Version;

			TxbxNameRobot.Text = _stratetgyItemTmp.RobotName;

			_stratetgyList = stratetgList;

			TxbxNameRobot.Background = new SolidColorBrush(Colors.Blue);
			TxbxNameRobot.Opacity = 0.2;

            // A null dataRobots, which is what RobotList passes when adding, leaves the file name
            // box empty and the version line without values.
            if (dataRobots == null)
			{
				TxblVersion.Text = "Версия: Дата создания: ";
			}
			else
			{
				TxblVersion.Text = "Версия: " + dataRobots.Version + " Дата создания: " + dataRobots.DateCreate;

				TxbxNameCsFile.Text = _stratetgyItem.FileName;

			}
		}
		#endregion

		//-------------------------------------------------------------Применить введённые данные
		#region Button_Accept_Click
		/// <summary>
		/// Применяет введённые данные к стратегии
		/// </summary>
		private void Button_Accept_Click(object sender, RoutedEventArgs e)
		{
			#region Проверяем введенную информацию

			// Validation stops at the first problem. The path is read from the scratch copy
			// because only the browse button sets it.
			if (TxbxNameRobot.Text == "")
			{
                MessageBox.Show("Введите имя робота.\n");
                return;
            }
			if (string.IsNullOrEmpty(_stratetgyItemTmp.Path))
			{
				MessageBox.Show("Укажите путь к скрипту.");
				return;
			}

			// The file may have been moved since it was chosen, so its existence is checked again
			// on accept.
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
		        _stratetgyItemTmp.Path != _stratetgyItem.Path)
		    {
		        // The bytes are reread when none are cached or when a different file was picked;
		        // otherwise the bytes already stored with the item are kept.
		        _stratetgyItemTmp.RobotByte = StringExtension.ReadScriptToByteArray(_stratetgyItemTmp.Path);
		    }

		    //-----------------------------------------
            try
            {
                // Any failure in this block only shows a message, and the item is still saved with
                // the values typed in.
                var data = StrategyItemToSer.GetTypeFromScript(_stratetgyItemTmp);
                
                // On success the assembly description replaces the name typed in TxbxNameRobot,
                // and the script's type name becomes the strategy name.
                if (data != null)
                {
                    //--- Имя стратегии - класс скрипта: по нему роботы стратегии находят ее при запуске программы
                    _stratetgyItemTmp.NameStratetgy = data.Name;
                    string[] vers = ((AssemblyFileVersionAttribute)data.Assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0]).Version.Split('.');
                    //---
                    _stratetgyItemTmp.Version = vers[0] + "." + vers[1] + ".x";
                    //---
                    _stratetgyItemTmp.RobotName = ((AssemblyDescriptionAttribute)data.Assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false)[0]).Description;
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("-= Ошибка при попытке получения данных из скрипта \n" + ex.ToString());
            }

            //-------------------------------------------------------
			//--- Определение коллекции
			_stratetgyItem.RobotName = _stratetgyItemTmp.RobotName;
			_stratetgyItem.FileName = _stratetgyItemTmp.FileName;
			_stratetgyItem.RobotByte = _stratetgyItemTmp.RobotByte;
			_stratetgyItem.Path = _stratetgyItemTmp.Path;
			_stratetgyItem.Version = _stratetgyItemTmp.Version;
			// Values are written back only after validation. NameStratetgy keeps its old value
			// when the script gave none.
			_stratetgyItem.NameStratetgy = _stratetgyItemTmp.NameStratetgy ?? _stratetgyItem.NameStratetgy;
			//--- Стратегия получает свой идентификатор: по нему ее ключ и контейнер
			if (string.IsNullOrEmpty(_stratetgyItem.UidStrategy))
				_stratetgyItem.UidStrategy = Guid.NewGuid().ToString();

			#endregion

			// The creation is logged with the final file name once the item has been updated.
			MainWindow.EventLogItemCreate(_stratetgyItem.FileName);

			Close();
		}

		#endregion

		//-------------------------------------------------------------Отменить применение настроек
		#region Button_Cancel_Click

		/// <summary>
		/// Закрыть окно выбора без применения настроек
		/// </summary>
		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
		#endregion

		//----------------------------------------------------------Выбираем и загружаем файл скрипта
		#region BtnPathToScript_Click

		private void BtnPathToScript_Click(object sender, RoutedEventArgs e)
		{
			// The picked path is kept only if the file yields a type and, when the entry already
			// has a file name, that type's name matches it; every rejection restores the previous
			// path.
			var openFileDialog = new Microsoft.Win32.OpenFileDialog();
			openFileDialog.DefaultExt = ".txt"; //--- Required file extension
			openFileDialog.Filter = "Файл (.txt, .cs, .sss)|*.txt;*.cs;*.sss"; //--- Optional file extension filter с и файл расширения
			openFileDialog.RestoreDirectory = true;

            // This is the previous path, used to open the dialog in the same folder and restored
            // on any rejection.
            var temp = _stratetgyItemTmp.Path;

			if (!string.IsNullOrEmpty(temp))
			{
				openFileDialog.InitialDirectory = Path.GetDirectoryName(temp);
			}

			var result = openFileDialog.ShowDialog();

			if (result == true)
			{
                _stratetgyItemTmp.Path = openFileDialog.FileName;
				// SafeFileName holds only the name without its folder, and it is shown even if the
				// checks below reject the file.
				TxbxNameCsFile.Text = openFileDialog.SafeFileName;

				//--- Проверяем, что выбран файл скрипта стратегии с тем же именем

                try
                {
                    var data = StrategyItemToSer.GetTypeFromScript(_stratetgyItemTmp);

                    if (data == null)
                    {
                        MessageBox.Show("Возможно это не файл скрипта стратегии.");
                        _stratetgyItemTmp.Path = temp;

                        return;
                    }

                    // FileName is the name already stored on the entry, not the one just picked,
                    // which lives in TxbxNameCsFile. A new entry with no file name therefore skips
                    // the name match.
                    if (!string.IsNullOrEmpty(_stratetgyItemTmp.FileName) && _stratetgyItemTmp.FileName.Length > 3)
                    {
                        // The last three characters are dropped, so "Trend.cs" must yield a type
                        // named "Trend".
                        var typeName = _stratetgyItemTmp.FileName.Remove(_stratetgyItemTmp.FileName.Length - 3);

                        if (data.Name != typeName)
                        {
                            MessageBox.Show("Выбранный скрипт должен быть с таким же именем.");
                            _stratetgyItemTmp.Path = temp;

                            return;
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Возможно это не файл скрипта стратегии.");
                    _stratetgyItemTmp.Path = temp;
                    return;
                    
                }
			}
		}

		#endregion
	}
}
