/*
 * Shows strategy folders in a tree and the selected folder's strategies in a grid, keeping the
 * selection in MainWindow's static fields. CurrentStratetgyItem is the chosen folder,
 * StratetgyItemChange is the chosen strategy, and CurrentNameFolder is the folder reselected on
 * the next first load. UpdateTrv rebuilds the tree from stratetgList with each node's Tag holding
 * its folder, and selecting a node refills the grid from a copy of that folder's list. The add,
 * delete, container and test commands open the other dialogs in this folder, then refresh the grid
 * and the menu state. Programmatic selection detaches and reattaches the tree's
 * SelectedItemChanged handler, and callers then invoke it directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using DevExpress.Xpf.Docking;
using ModulSolution.Function;
using StyleAndControls.Controls;
using ModulSolution.Model;
using System.Diagnostics;
using System.IO;

namespace TerminalZenravo.View.RobotListView
{
	/// <summary>
	/// Логика взаимодействия для RobotList.xaml
	/// </summary>
	public partial class RobotList : DocumentPanel
	{
		#region Переменные

		//--- Основная коллекция папок стратегий
		public System.Collections.ObjectModel.ObservableCollection<StratetgyListFolder> stratetgList;
		/// <summary>
		/// EnableContexMenuFolder tests the current folder against this list, by name, to enable
		/// the folder menu items.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<StratetgyListFolder> stratetgListWithoutModul;

		//--- Имя папки с данными о списке скриптов для порфолио
		private string _nameDirPortfel;

		//--- Имя папки с данными о статистике портфеля
		private string _nameDirStatistic;

		//--- Имя папки с данными сканеров
		private string _nameDirScaners;

		//--- путь к папке с данными о списке скриптов портфеля
		private string _portfelSaveDir;

		//--- путь к папке с данными о статистике портфелей
		private string _statisticSaveDir;

		/// <summary>
		/// The owner window, used for TimeTest and for the settings and robot data passed to the
		/// container dialogs.
		/// </summary>
		private MainWindow _mainWin;

		//---- показывает первичный запуск окна
		private bool _firstLoad;

		#endregion

		#region Конструктор и Инициализация компонетов и данных
		/// <summary>
		/// Конструктор внешнего вида окна с кнопками
		/// </summary>
		public RobotList(MainWindow mainWin, ObservableCollection<StratetgyListFolder> stratetgList, bool firstLoad)
		{
			InitializeComponent();

			_mainWin = mainWin;
			this.stratetgList = stratetgList;
			// The Loaded handler selects a folder and fills the grid only when this is true.
			_firstLoad = firstLoad;

			// Setup waits for Loaded because selecting a node needs the tree's item containers to
			// exist.
			Loaded += RobotList_OnLoaded;
		}

		#endregion

		/// <summary>
		/// Обновляем дерево
		/// </summary>
		private void UpdateTrv()
		{
			// Every node is rebuilt, one level deep, so callers reselect a folder afterwards when
			// they need one.
			if (stratetgList != null)
			{
				//-------------------------------------------Зачищаем дерево
				TrvFoldersStrategy.Items.Clear();

				foreach (var item in stratetgList)
				{
					//--- Добавляем элементы в дерево
					var newElementPart = new TreeViewItem();
					//--- Добавляем новый элемент
					TrvFoldersStrategy.Items.Add(newElementPart);
					//--- Добавляем в отображение имя добавленного элемента
					newElementPart.Header = item.NameFolder;
					//--- Добавляем папку в тег, это нужно чтобы потом можно было проверять выбор
					//--- на соответствующем объекте
					TrvFoldersStrategy.Items.Refresh();
					// The folder object itself goes into Tag, and the handlers compare it by
					// reference with the members of stratetgList.
					newElementPart.Tag = item;
				}
			}
		}
		/// <summary>
		/// Когда окно была успешно подгружено
		/// </summary>
		private void RobotList_OnLoaded(object sender, RoutedEventArgs e)
		{
			//-------------------------------------------------Читаем данные о скриптах на диске если их нет
			if (Global.BaseNameScript == null)
				Global.BaseNameScript = StratetgyListFolderToRead.ReadScript();

			//--- Формируем данные и заполняем дерево папок
			UpdateTrv();

			//--- Если программа первый раз запустилась, то выбираем первый
			if (_firstLoad && stratetgList != null && stratetgList.Count > 0)
			{
				// This forces the containers to be generated so that ShowSelectedThing can find
				// the node.
				TrvFoldersStrategy.Items.Refresh();
				TrvFoldersStrategy.UpdateLayout();

				// The handler is attached here on first load. ShowSelectedThing removes it and
				// adds it back around the selection it makes.
				TrvFoldersStrategy.SelectedItemChanged += TrvFoldersStrategy_OnSelectedItemChanged;
				//------------------
				var item0 = stratetgList[0];
                //--- Переносится на последнюю открытую папку
			    //--- ищем по имени последнюю папку
                string CurrentNameFolder = MainWindow.CurrentNameFolder;

                // Falls back to the first folder when no name was remembered or that folder no
                // longer exists. For example, a remembered "Old" with folders A and B selects A.
                if (string.IsNullOrEmpty(CurrentNameFolder) || (stratetgList.Any(c => c.NameFolder == CurrentNameFolder) == false))                
			        CurrentNameFolder = item0.NameFolder;
                
                var item = stratetgList.FirstOrDefault(c => c.NameFolder == CurrentNameFolder);
				//--- Меняем выбор и показ на найденный по имени элемент
				ShowSelectedThing(TrvFoldersStrategy, item);
				//--- Выбор сделан без обработчика: таблица заполняется стратегиями найденной папки
				TrvFoldersStrategy_OnSelectedItemChanged(this, new RoutedPropertyChangedEventArgs<object>(null, TrvFoldersStrategy.SelectedItem));
			}
		}

		/// <summary>
		/// Depth-first search for the node whose Tag is ThingToFind. The selection handler is
		/// detached while the node is selected, so the grid is not reloaded here. Nodes searched
		/// without a match are collapsed and deselected, and the search gives up as soon as a
		/// container has not been generated.
		/// </summary>
		private bool ShowSelectedThing(ItemsControl parentContainer, object ThingToFind)
		{
			foreach (object oThisThing in parentContainer.Items)
			{
				// ContainerFromItem returns null until a container has been generated for the
				// item.
				TreeViewItem oCurrentContainer = (TreeViewItem) parentContainer.ItemContainerGenerator.ContainerFromItem(oThisThing);

				if (oCurrentContainer == null)
				{
					return false;
				}
				// This is a reference comparison: it matches the same folder instance, not just a
				// folder with the same name.
				if (oCurrentContainer.Tag == ThingToFind)
				{
					TrvFoldersStrategy.SelectedItemChanged -= TrvFoldersStrategy_OnSelectedItemChanged;

					TrvFoldersStrategy.Items.Refresh();
					TrvFoldersStrategy.UpdateLayout();
					oCurrentContainer.BringIntoView();
					oCurrentContainer.IsSelected = true;

					TrvFoldersStrategy.SelectedItemChanged += TrvFoldersStrategy_OnSelectedItemChanged;
					return true;
				}
				else
				{
					//--- ЗДЕСЬ НЕ НУЖНО РАСКРЫВАТЬ ВСЕ ПАПКИ
					if (ShowSelectedThing(oCurrentContainer, ThingToFind))
					{
						return true;
					}
					else
					{
						oCurrentContainer.IsSelected = false;
						oCurrentContainer.IsExpanded = false;
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Методы одноименных кнопок
		/// </summary>
		private void ButtonAddFolder_OnClick(object sender, RoutedEventArgs e)
		{
			// When isStrategy ends up true the add-folder branch runs; when it ends up false a
			// strategy is added to the selected folder.
			bool isStrategy = true;
			int countStrategy = 0;
			//--- Пункт «Добавить папку» дерева добавляет папку, «Добавить стратегию» - стратегию в выделенную папку
			bool isAddFolder = sender == MnitAddDirectory;

			//-----------------------------------------------------Если нет папок, добавлять стратегию некуда
			if (!isAddFolder && (stratetgList == null || stratetgList.Count == 0))
			{
                // Adding a strategy needs at least one folder and a selected node.
                MessageBox.Show("Создайте папку для стратегий"); return;
			}

			if (!isAddFolder && TrvFoldersStrategy.SelectedItem == null)
			{
				MessageBox.Show("Выделите папку, где будет создана стратегия.");
				return;
			}

			// The tree's items are TreeViewItems built by UpdateTrv, so the folder is read from
			// the Tag.
			var selectedTreeItem = TrvFoldersStrategy.SelectedItem as TreeViewItem;
			var selectedFolder = selectedTreeItem != null ? selectedTreeItem.Tag as StratetgyListFolder : null;

			// A selected top-level folder means adding a strategy into it, unless a folder is added.
			foreach (var stratet in stratetgList)
			{
				// The add-strategy path is taken only when the call did not come from the
				// add-folder menu item and the selection is one of the top-level folders.
				if (stratet == selectedFolder && !isAddFolder)
				{
					isStrategy = false;
					break;
				}
			}

			if (isStrategy == false)
			{
				countStrategy = selectedFolder.StratetgyCount;
				
                // A folder holding more than 999 strategies takes no more, and the click does
                // nothing.
                if (countStrategy > 999)
                    return;
				
                isStrategy = false;
			}
			else isStrategy = true;

			if (isStrategy)
			{
				AddNewFolder winAdd = new AddNewFolder(stratetgList);
				winAdd.ShowDialog();

				// The tree is rebuilt even if the dialog was cancelled, and the last folder is
				// then selected; that is the new folder when one was added.
				UpdateTrv();

				TrvFoldersStrategy.Items.Refresh();
				TrvFoldersStrategy.UpdateLayout();

				if (stratetgList.Count > 0)
				{
					ShowSelectedThing(TrvFoldersStrategy, stratetgList[stratetgList.Count - 1]);

					// This is set directly because ShowSelectedThing detaches the selection
					// handler while it selects.
					MainWindow.CurrentStratetgyItem = stratetgList[stratetgList.Count - 1];
				}
			}
			else
			{
				var newItem = new StratetgyItem();
				AddRobotToList winAdd = new AddRobotToList(stratetgList, newItem, null);
				winAdd.ShowDialog();

				// AddRobotToList fills newItem only on accept, so an empty Path means nothing is
				// added.
				if (!string.IsNullOrEmpty(newItem.Path))
				{
					selectedFolder.StratetgyItems.Add(newItem);
					// The count is kept equal to the list size, and the 999 limit above reads it.
					selectedFolder.StratetgyCount = selectedFolder.StratetgyItems.Count;
				}

				// The handler is rerun with the same selection so the grid's copy is rebuilt and
				// includes the new strategy.
				TrvFoldersStrategy_OnSelectedItemChanged(this, new RoutedPropertyChangedEventArgs<object>(null, TrvFoldersStrategy.SelectedItem));
			}

		}

		/// <summary>
		/// The current folder is deleted only if it holds no strategies and the user confirms;
		/// otherwise the click does nothing.
		/// </summary>
		private void BtnDeleteFolder_OnClick(object sender, RoutedEventArgs e)
		{
			foreach (var stratetg in stratetgList)
			{
				if (stratetg == MainWindow.CurrentStratetgyItem)
				{
					if (stratetg.StratetgyCount == 0)
					{
						var msgResult = MessageBox.Show("Точно удалить папку: " + stratetg.NameFolder +
														" ?", "Удаление папки стратегии",
														MessageBoxButton.YesNo, MessageBoxImage.Question);

						if (msgResult == MessageBoxResult.No)
							return;
						else
						{
                            TrvFoldersStrategy.SelectedItemChanged -= TrvFoldersStrategy_OnSelectedItemChanged;

							// The handler was detached just above so that the removal and
							// reselection do not reload the grid partway through.
							var indexForDel = stratetgList.IndexOf(stratetg);

							stratetgList.RemoveAt(indexForDel);

							TrvFoldersStrategy.Items.Refresh();
							TrvFoldersStrategy.UpdateLayout();

							// The folder that slid into the freed index is selected next. If the
							// last folder was removed, the previous one becomes current, or null
							// when the list is empty. For example, deleting index 2 of three
							// folders leaves a count of 2, so folder 1 becomes current.
							if (stratetgList.Count >= indexForDel + 1)
							{
								var folderSelected = stratetgList[indexForDel];

								ShowSelectedThing(TrvFoldersStrategy, folderSelected);
							}
							else MainWindow.CurrentStratetgyItem = indexForDel > 0 ? stratetgList[indexForDel - 1] : null;


							// The nodes are rebuilt from the shortened list before the handler is
							// reattached.
							UpdateTrv();

							TrvFoldersStrategy.SelectedItemChanged += TrvFoldersStrategy_OnSelectedItemChanged;
							// The method returns at once because stratetgList was modified, and
							// continuing the foreach over it would throw.
							return;
						}
					}
				}
			}
		}

		private void BtnAddStrategy_OnClick(object sender, RoutedEventArgs e)
		{
			// Passing this as sender makes isAddFolder false, so the call always takes the
			// add-strategy path.
			ButtonAddFolder_OnClick(this, e);
		}

		
		private void BtnDelStrategy_OnClick(object sender, RoutedEventArgs e)
		{
			// Each selected strategy of the current folder is deleted after its own confirmation.
			// The selection is copied first because removing items changes SelectedItems.
			var tmpItem = DtgdStratetgies;

			foreach (var stratetg in stratetgList)
			{
				if (stratetg == MainWindow.CurrentStratetgyItem)
				{
					var selItems = tmpItem.SelectedItems.Cast<object>().ToList();

					foreach (var item in selItems)
					{
						if (tmpItem.SelectedItems.Count == 0)
							break;

						// Finds every reference to this strategy in the folder, starting from the
						// last.
						var linksItems = stratetg.StratetgyItems.Reverse().Where(s => s == (StratetgyItem) item).ToList();

						foreach (var sss in linksItems)
						{
							if ((StratetgyItem) item == sss)
							{
								var msgResult =
									MessageBox.Show("Точно удалить стратегию: " + sss.RobotName + " ?",
													"Удаление стратегия",
													MessageBoxButton.YesNo, MessageBoxImage.Question);
								if (msgResult == MessageBoxResult.Yes)
								{
									// The strategy is removed from the selection, from the folder
									// list and from the grid's separate copy, and the count is
									// then refreshed.
									tmpItem.SelectedItems.Remove((StratetgyItem) item);
									stratetg.StratetgyItems.Remove(sss);
									//--- Таблица показывает копию списка папки: удаленная стратегия убирается и из нее
									((ObservableCollection<StratetgyItem>) tmpItem.ItemsSource).Remove(sss);
									stratetg.StratetgyCount = stratetg.StratetgyItems.Count;

									//--- Обнуляем данные, если их удалили все
									if (stratetg.StratetgyCount == 0)
									{
										// Once the folder is empty, the current folder is cleared
										// and the shared strategy is given placeholder text.
										MainWindow.CurrentStratetgyItem = null;

										MainWindow.StratetgyItemChange.FileName = "Выберите";
										MainWindow.StratetgyItemChange.RobotName = "стратегию";
										MainWindow.StratetgyItemChange.Path = "в списке";
										//--- Выбранный портфель
										MainWindow.StratetgyItemChange.NameFolder = "стратегий";
									}
								}
							}
						}
					}
				}
			}

			// Refreshes the menus and the description for the row now selected; the handler does
			// not read its arguments.
			DtgdStratetgies_OnSelectionChanged(DtgdStratetgies, null);
		}

		/// <summary>
		/// Очищает список стратегий папки
		/// </summary>
		private void DeleteAllOnStategy(StratetgyListFolder item, StratetgyItem itemStratetgy)
		{
			#region Обработка

			item.StratetgyItems.Clear();

			#endregion
		}


		/// <summary>
		/// Метод вызывается при выборе папки в дереве
		/// Заполняет таблицу стратегиями выбранной папки и обновляет описание
		/// </summary>
		private void TrvFoldersStrategy_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			#region Выбор папки
			//--- При вызове без аргументов выбранная папка не меняется
			if (e != null)
			{
				// When e is non-null, the current folder comes from the new node's Tag, and a node
				// without a folder Tag makes it null. The remembered name changes only when it is
				// non-empty.
				var selectedTreeItem = e.NewValue as TreeViewItem;
				MainWindow.CurrentStratetgyItem = selectedTreeItem != null ? selectedTreeItem.Tag as StratetgyListFolder : null;

                string currentNameFolder = string.Empty;

                if (MainWindow.CurrentStratetgyItem != null)
                    currentNameFolder = MainWindow.CurrentStratetgyItem.NameFolder;

                if (string.IsNullOrEmpty(currentNameFolder) == false)
                    MainWindow.CurrentNameFolder = currentNameFolder;
            }
			#endregion

			//--- Выбираем значением папки
			foreach (var stratetg in stratetgList)
			{
				//--- Если выбрана папка
				if (stratetg == MainWindow.CurrentStratetgyItem)
				{
					//--- Берем из выбраной папки список скриптов
					DtgdStratetgies.ItemsSource = new ObservableCollection<StratetgyItem>(stratetg.StratetgyItems);
					//--- Обновляемся
					DtgdStratetgies.Items.Refresh();

					// The grid holds a copy of the folder's list, so adds and deletes must update
					// both. With rows, the first row is selected and becomes StratetgyItemChange;
					// with none, a placeholder item is used instead.
					if (DtgdStratetgies.Items.Count > 0)
					{
						DtgdStratetgies.SelectedIndex = 0;

						var firstItem = (StratetgyItem) DtgdStratetgies.Items[0];

						MainWindow.StratetgyItemChange = firstItem;


                        // SelectedIndex was just set to 0, so this is the same first row.
                        var currentStratetgyItem = (StratetgyItem) DtgdStratetgies.Items[DtgdStratetgies.SelectedIndex];

                        if (DtgdStratetgies.Items.Count > 1)
                        {
                            MainWindow.StratetgyItemChange = currentStratetgyItem;
                        }

					}
					else
					{
						MainWindow.StratetgyItemChange = new StratetgyItem {RobotName = "Кликните", FileName = "на папку"};
					}

					// Guards against a null first row.
					if (MainWindow.StratetgyItemChange == null)
					{
						MainWindow.StratetgyItemChange = new StratetgyItem {RobotName = "Кликните", FileName = "на папку"};
					}
                }
			}

			// The folder menu state follows the folder now current.
			EnableContexMenuFolder();

			#region Описание стратегии

			// The description panel is reset to its labels here; the grid's row handler fills in
			// the values.
			TxblDescription.Text = "Описание стратегии";
			TxblChange.Text = "External";

            GridParamConteiner.Visibility = Visibility.Hidden;
			TxblDateEnd.Text = "Дата (последней торговли)";
			TxblBindingAccount.Text = "К счету1";
			TxblRobotsCount.Text = "Кол-во ботов (из таблицы)";
			TxblLimitContracts.Text = "Огран.по контр.";
			TxblLimitMoney.Text = "Огран.по деньгам";
			#endregion
			//--- Обновляем заголовок портфеля
			if (MainWindow.SelectionController != null)
				MainWindow.SelectionController.UpdateHeaderPortfel();
		}

		/// <summary>
		/// Двойной клик по таблице стратегий
		/// </summary>
		private void DtgdStratetgies_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}

		#region Контекстные меню

		/// <summary>
		/// Opens the choice dialog with both buttons for the selected strategy, but only while a
		/// row of the current folder is selected.
		/// </summary>
		private void BtnStartStrategy_OnClick(object sender, RoutedEventArgs e)
		{
			foreach (var stratetg in stratetgList)
			{
				if (stratetg == MainWindow.CurrentStratetgyItem)
					if (DtgdStratetgies.SelectedIndex >= 0)
						new ChoiceTestOrStartStrategy(_mainWin, MainWindow.StratetgyItemChange, stratetg.NameFolder, true).ShowDialog();
			}
		}

		/// <summary> Старт тайм-теста </summary>

		private void BtnTesttStrategy_Click(object sender, RoutedEventArgs e)
		{
			// The else belongs to the inner if, so the message appears both for the container
			// folder and when no row is selected.
			foreach (var stratetg in stratetgList)
			{
				if (stratetg == MainWindow.CurrentStratetgyItem && MainWindow.StratetgyItemChange != null)
					if (DtgdStratetgies.SelectedIndex >= 0 && stratetg.NameFolder != "Контейнер ТС_РБ")
						_mainWin.TimeTest(MainWindow.StratetgyItemChange);
					else
					{
						MessageBox.Show("Тестирование недоступно для контейнера.");
						return;
					}

			}
		}

		private void MnitMainCreateContainer_OnClick(object sender, RoutedEventArgs e)
		{
			// Returns unless the dialog result is true; on success the grid and
			// StratetgyItemChange move to the folder's last strategy.
			var winAdd = new AddNewContainer(MainWindow.StratetgyItemChange, _mainWin.MainSettings);
			var result = winAdd.ShowDialog();
			if (result == false)
				return;

			foreach (var stratetg in stratetgList)
			{
				if (stratetg == MainWindow.CurrentStratetgyItem && MainWindow.StratetgyItemChange != null)
				{
					DtgdStratetgies.SelectedIndex = DtgdStratetgies.Items.Count - 1;
					MainWindow.StratetgyItemChange = MainWindow.CurrentStratetgyItem.StratetgyItems.Last();
				}
			}

			// Passing the tree as sender with null arguments just reruns the row-selection logic.
			DtgdStratetgies_OnSelectionChanged(TrvFoldersStrategy, null);
		}

		private void MnitMainLoadContainer_OnClick(object sender, RoutedEventArgs e)
		{
			// Unlike container creation, the follow-up below runs whatever the dialog returns.
			var winAdd = new LoadContainer(stratetgList, MainWindow.StratetgyItemChange, _mainWin.DataRobotsRobotSolution);
			winAdd.ShowDialog();

			foreach (var stratetg in stratetgList)
			{
				if (stratetg == MainWindow.CurrentStratetgyItem && MainWindow.StratetgyItemChange != null)
				{
					DtgdStratetgies.SelectedIndex = DtgdStratetgies.Items.Count - 1;
					MainWindow.StratetgyItemChange = MainWindow.CurrentStratetgyItem.StratetgyItems.Last();
				}
			}

			DtgdStratetgies_OnSelectionChanged(TrvFoldersStrategy, null);
		}
		private void MnitOpenFolderScript_OnClick(object sender, RoutedEventArgs e)
		{
            // Opens the script and library folder through the shell, but only if the folder
            // exists.
            if (!Directory.Exists(OnStart.PathToScriptsAndLibs)) return;
            Process.Start(OnStart.PathToScriptsAndLibs);
		}

		#endregion

		/// <summary>
		/// All five items are enabled first and then narrowed down. Test, run and load are disabled
		/// for an item with an empty name and file name, or inside the container folder.
		/// Create-container and delete are disabled for an item named Strings.StrategiesFolder
		/// outside that folder. Run also requires the item's password to equal RsaCrypt.Encrypt of
		/// OnStart.Password.
		/// </summary>
		private void EnableMenu(StratetgyItem item)
		{
			//--- по умолчанию включено
			MnitTestStrategy.IsEnabled = true;
			MnitRunStratetgy.IsEnabled = true;
			MnitCreateContainer.IsEnabled = true;
			MnitLoadContainer.IsEnabled = true;
			MnitDelStrategy.IsEnabled = true;
            

			if (item == null)
				return;

			if ((item.RobotName == "" && item.FileName == "") ||
				MainWindow.CurrentStratetgyItem.NameFolder == "Контейнер ТС_РБ")
			{
				MnitTestStrategy.IsEnabled = false;
                MnitRunStratetgy.IsEnabled = false;
                MnitLoadContainer.IsEnabled = false;
			}
			else if ((item.RobotName == Strings.StrategiesFolder) &&
				MainWindow.CurrentStratetgyItem.NameFolder != "Контейнер ТС_РБ")
			{
				MnitCreateContainer.IsEnabled = false;
				MnitDelStrategy.IsEnabled = false;
			}

			if (string.IsNullOrEmpty(item.Password) ||
				item.Password != RsaCrypt.Encrypt(OnStart.Password))
				MnitRunStratetgy.IsEnabled = false;
		}
		/// <summary>  
		/// Выбор элемента в таблице стратегий  
		/// И заполняем дополнительную информацию
		/// </summary>  
		private void DtgdStratetgies_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			#region Выбор стратегий

			// This acts only while the current folder is in stratetgList and a row is selected.
			// That row then becomes StratetgyItemChange, and the menus and description follow it.
			foreach (var item in stratetgList)
			{
				if (item == MainWindow.CurrentStratetgyItem)
				{
					if (DtgdStratetgies.Items.Count > 0 && DtgdStratetgies.SelectedIndex >= 0)
					{
						MainWindow.StratetgyItemChange = (StratetgyItem) DtgdStratetgies.Items[DtgdStratetgies.SelectedIndex];
						#endregion

						EnableMenu(MainWindow.StratetgyItemChange);

						#region Описание стратегии

						TxblDescription.Text = "Описание: " + MainWindow.StratetgyItemChange.Description;
						TxblChange.Text = MainWindow.StratetgyItemChange.ListConnectPair;

						// The container parameter grid stays hidden for every strategy.
						GridParamConteiner.Visibility = Visibility.Hidden;
						TxblDateEnd.Text = "Дата: " + MainWindow.StratetgyItemChange.TradeEnd;
						TxblBindingAccount.Text = "К счету: " + MainWindow.StratetgyItemChange.BindingAccount;
						TxblRobotsCount.Text = "Кол-во ботов: " + MainWindow.StratetgyItemChange.TradelListDescription;
						TxblLimitContracts.Text = "Огран.по контр.: " + MainWindow.StratetgyItemChange.LimitContrac;
						TxblLimitMoney.Text = "Пересечение лимит.цен.: " + MainWindow.StratetgyItemChange.PriceCut;

						#endregion
					}
				}
			}
		}

		#region  Контекстное меню для папки и таблицы

		/// <summary>
		/// Определяет какую папку нажали в дереве 
		/// и выделяет её
		/// </summary>
		private void TrvFoldersStrategy_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Walks up from the clicked element to its TreeViewItem and selects it, which raises
			// the selection handler.
			TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

			if (item != null)
			{
				item.IsSelected = true;
			}
		}

		//-----------------------------------------------------------------------Ищием объект в дереве
		#region VisualUpwardSearch

		private DependencyObject VisualUpwardSearch<T>(DependencyObject source)
		{
			// Only an exact type match counts, so a subclass of T is passed over; the method
			// returns null once the top of the visual tree is reached.
			while (source != null && source.GetType() != typeof (T))
				source = VisualTreeHelper.GetParent(source);

			return source;
		}
		#endregion

		/// <summary>
		/// Включение/отключение пунктов контекстного меню у папки
		/// </summary>
		private void EnableContexMenuFolder()
		{
            // Add-folder is enabled only when the current folder's name appears in
            // stratetgListWithoutModul, and delete only when that matching folder is also empty.
            if (stratetgListWithoutModul.Any(IsCurrentFolder) == false)
                MnitAddDirectory.IsEnabled = false;
            else MnitAddDirectory.IsEnabled = true;


            if (stratetgListWithoutModul.Any(IsCurrentEmptyFolder) == false)
				MnitDelDirectory.IsEnabled = false;
			else
				MnitDelDirectory.IsEnabled = true;
            return;
        }

        private bool IsCurrentFolder(StratetgyListFolder folder)
        {
            if (MainWindow.CurrentStratetgyItem != null && folder.NameFolder == MainWindow.CurrentStratetgyItem.NameFolder)
                return true;

            return false;
        }
        private bool IsCurrentEmptyFolder(StratetgyListFolder folder)
        {
            if (MainWindow.CurrentStratetgyItem != null && folder.NameFolder == MainWindow.CurrentStratetgyItem.NameFolder)
            {
                if (folder.StratetgyCount == 0)
                    return true;
            }

            return false;
        }
		#endregion

		/// <summary>
		/// Shows MainWindow's symbol list and timeframe list on separate lines.
		/// </summary>
		private void BntLinkFullDescription_OnClick(object sender, RoutedEventArgs e)
		{
			MessageBox.Show(MainWindow.SymbolList + "\n" + MainWindow.TimeFrameList);
		}
	}
}
