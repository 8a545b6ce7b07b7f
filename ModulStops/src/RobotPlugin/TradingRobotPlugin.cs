using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec;
using DralaTec.Model;
using ModulStops.View;
using ModulStops.Config;
using ModulStops.Logic;

namespace RobotPlugin
{
	/// <summary>
	/// Плагин модуля стопов для торгового терминала.
	/// Добавляет пункт меню, открывает окно робота и загружает/сохраняет модели робота.
	/// 
	/// Плагин реализует интерфейс <see cref="IPlugin"/>.
	/// </summary>
	internal partial class TradingRobotPlugin
		: IPlugin
	{


        #region Поля

        /// <summary>
        /// Главное окно терминала
        /// </summary>
        private object _terminal;

        /// <summary>
        /// Наименование меню
        /// </summary>
        private object _title;

        /// <summary>
        /// Имя
        /// </summary>
        private object _name;

        /// <summary>
        /// Описание стратегии
        /// </summary>
        private object _description;

        /// <summary>
        /// Параметры текущей стратегии
        /// </summary>
        private object _strategyParams;

        /// <summary>
        /// История пользовательских настроек робота
        /// </summary>
        private object _historyUserSettingsBot;

        /// <summary>
        /// Данные робота
        /// </summary>
        private object _robotsItem;

        /// <summary>
        /// Путь до папки с алгоритмом
        /// </summary>
        private string _pathSave;

        #endregion

        #region Свойства

        /// <summary>
        /// Наименование плагина
        /// </summary>
        public string Name
        {
            // Returns null only if the constructor failed to assign _name. The same holds for
            // Title and GetDescription.
            get { return (string)_name; }
        }

        /// <summary>
        /// Версия стратегии
        /// </summary>
        public Version Version
        {
            // This is a fixed plugin version. It is separate from the assembly version that
            // Execute writes into the strategy parameters.
            get { return new Version(1, 0, 0, 0); }
        }

        /// <summary>
        /// Описание стратегии
        /// </summary>
        public string GetDescription()
        {
            return (string)_description;
        }

        /// <summary>
        /// Наименование меню
        /// </summary>
        public string Title
        {
            get { return (string)_title; }
        }

        /// <summary>
        /// Путь сохранения стратегии
        /// </summary>
        public string PathSave { get { return _pathSave; } set { _pathSave = value; } }
        #endregion

        /// <summary>
        /// The bootstrapper must be initialised before the string resources are read on the
        /// following lines.
        /// </summary>
        public TradingRobotPlugin()
        {
            Bootstrap.Bootstrapper.EnsureInitialized();
            // Menu title, plugin name and description are taken from the string resources by
            // index. Title is later used as the robot name and as the window lookup key.
            _title = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(134);
            _name = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(156);
            _description = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(180);
            // The parameters, history and robot item are created once per plugin instance. The
            // same RobotsItem is reused by every window opened from the menu.
            _strategyParams = new StrategyParams();
            _historyUserSettingsBot = new History();
            _robotsItem = new RobotsItem();
            // Runs after all fields are assigned, so it sees the initialised parameters, history
            // and robot item.
            tm3lgF5J5qQw2Zs3SP(this);
        }

        /// <summary>
        /// Метод возвращающий меню робота
        /// </summary>
        /// <returns></returns>
        public MenuItem GetMenu()
        {
            // A new MenuItem is built on each call, and each one gets its own Click subscription.
            var robotsItem = new MenuItem();

            //Присваиваем наименование меню
            robotsItem.Header = _title;
            // The foreground is set to black explicitly, so the text colour does not depend on the
            // terminal menu's own style.
            robotsItem.Foreground = new SolidColorBrush(Colors.Black);
            //Добавляем событие для меню на клик
            robotsItem.Click += MenuItemClick;

            // The same header is used for every item, so all of them open the same robot window.
            return robotsItem;
        }

        /// <summary>
        /// Метод запуска инструмента согласно интерфейсу IPLugin
        /// </summary>
        public void Execute(object obj)
        {
            // Execute casts obj to the terminal's main window. Any other type throws and lands in
            // the catch below.
            try
            {
                //Присваиваем флаг, что наименование будет именно как у модуля
                ((StrategyParams)_strategyParams).IsModul = true;
                //Присваиваем наименование стратегии
                ((StrategyParams)_strategyParams).NameRobot = Title;
                //Присваиваем описание
                ((StrategyParams)_strategyParams).Desription = (string)_description;
                ((StrategyParams)_strategyParams).IsModul = true;
                //Присваиваем автора
                ((StrategyParams)_strategyParams).Author = (string)StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(0);
                //Присваиваем стратегии версию сборки
                ((StrategyParams)_strategyParams).Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                //Запоминаем главное окно терминала
                _terminal = (TerminalZenravo.MainWindow)obj;
                //Переносим параметры стратегии в данные робота
                UpdateStrategyInfo((RobotsItem)_robotsItem);
                //Загружаем сохраненные модели робота
                LoadRobotModels();
                //Добавляем робота в список модулей
                AddRobot();
                // The window is opened at startup only when the terminal's window list contains
                // this title. The models are loaded and added to the module list even when no
                // window is opened.
                if (((TerminalZenravo.MainWindow)_terminal).GetWindow().Contains(Title))
                {
                    //Создаем новое окно с роботом
                    var robotWindow = new RobotWindow((RobotsItem)_robotsItem, ((TerminalZenravo.MainWindow)_terminal).AllTerminal, PathSave, (LogicModuls)((DataRobots)((TerminalZenravo.MainWindow)_terminal).DataRobotsRobotSolution).Logic,
                        ((TerminalZenravo.MainWindow)_terminal).dispatcher, (History)_historyUserSettingsBot);
                    //Добавляем модуль на вкладку
                    ((TerminalZenravo.MainWindow)_terminal).AddDockPanelModuls(robotWindow);
                }
                //Добавляем событие на указание сборки
                AppDomain.CurrentDomain.AssemblyResolve += OnResolve;
            }
            catch
            {
                // Any failure during startup is reported only by a message box with the title
                // appended. Steps that already ran, such as adding the robot to the module list,
                // are not undone.
                MessageBox.Show(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(26) + (string)_title);
            }
        }

        /// <summary>
        /// Метод переноса параметров стратегии в данные робота
        /// </summary>
        /// <param name="robotsItem"></param>
        private void UpdateStrategyInfo(RobotsItem robotsItem)
        {
            // Copies the name, author, version and description from the strategy parameters into
            // the robot data. Execute fills these parameters first, so calling this before Execute
            // copies only the values set in the constructor.
            robotsItem.Stratetgy.NameStratetgy = ((StrategyParams)_strategyParams).NameRobot;
            robotsItem.Stratetgy.Author = ((StrategyParams)_strategyParams).Author;
            robotsItem.Stratetgy.Version = ((StrategyParams)_strategyParams).Version;
            robotsItem.Stratetgy.Description = ((StrategyParams)_strategyParams).Desription;
        }

        /// <summary>
        /// Метод открытия окна торгового робота по клику на меню
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            // Opens a new docked window only when CheckOpenDocumentBool returns true for this
            // title. Otherwise the click does nothing beyond marking the event handled.
            if (((TerminalZenravo.MainWindow)_terminal).CheckOpenDocumentBool(Title))
            {
                //Переносим параметры стратегии в данные робота
                UpdateStrategyInfo((RobotsItem)_robotsItem);
                //Создаем новое окно с роботом
                var robotWindow = new RobotWindow((RobotsItem)_robotsItem, ((TerminalZenravo.MainWindow)_terminal).AllTerminal, PathSave, (LogicModuls)((DataRobots)((TerminalZenravo.MainWindow)_terminal).DataRobotsRobotSolution).Logic,
                    ((TerminalZenravo.MainWindow)_terminal).dispatcher, (History)_historyUserSettingsBot);
                //Добавляем модуль на вкладку
                ((TerminalZenravo.MainWindow)_terminal).AddDockPanelModuls(robotWindow);
            }
            // Marks the routed click as handled so it does not bubble up to parent menu items.
            e.Handled = true;
        }

        /// <summary>
        /// Метод добавления данных робота в список модулей терминала
        /// </summary>
        private void AddRobot()
        {
            ((TerminalZenravo.MainWindow)_terminal).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)_robotsItem);
        }

        /// <summary>
        /// Метод загрузки сохраненных моделей робота и подписки их на логику модуля
        /// </summary>
        public void LoadRobotModels()
        {
            //Присваиваем путь к файлу стратегии
            ((RobotsItem)_robotsItem).Stratetgy.Path = PathSave + StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(74) + ((StrategyParams)_strategyParams).NameRobot + StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(116);
            //Загружаем модели робота
            ((RobotsItem)_robotsItem).BaseRobotModelList = ((History)_historyUserSettingsBot).LoadBaseRobotModel(PathSave, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(128) + ((StrategyParams)_strategyParams).NameRobot + StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(116));

            // Each loaded model is hooked into the terminal's module logic with its own new
            // LogicModulStops instance, so models never share stop state. If the loaded list is
            // empty, nothing is registered.
            foreach (BaseRobotModel model in ((RobotsItem)_robotsItem).BaseRobotModelList)
            {
                ((LogicModuls)((DataRobots)((TerminalZenravo.MainWindow)_terminal).DataRobotsRobotSolution).Logic).AddEvenForModuls(model, ((RobotsItem)_robotsItem).Stratetgy, new LogicModulStops());
            }
        }

        /// <summary>
        /// Метод для сохранения стратегии
        /// </summary>
        public void Save()
        {
            // Walks every module in the terminal's shared list and saves only the entries whose
            // strategy name equals this plugin's robot name. Entries registered by other plugins
            // are skipped, so each plugin writes only its own file.
            for (int i = 0; i < ((TerminalZenravo.MainWindow)_terminal).DataRobotsRobotSolution.ModulsItemList.Count; i++)
            {
                RobotsItem item = ((TerminalZenravo.MainWindow)_terminal).DataRobotsRobotSolution.ModulsItemList[i];
                if (item.Stratetgy.NameStratetgy != ((StrategyParams)_strategyParams).NameRobot)
                    continue;

                // A fresh RobotsItem is used only as a holder for the cloned list. The item in the
                // terminal list is never modified, so live models keep their initial deals while
                // the saved copy drops them.
                RobotsItem saveItem = new RobotsItem();

                //Создаем копию списка моделей для сохранения
                saveItem.BaseRobotModelList = Adapter.Config.ConfigTermins.DeepClone(item.BaseRobotModelList) as System.Collections.ObjectModel.ObservableCollection<BaseRobotModel>;
                // If the deep clone yields nothing, or the cast to
                // ObservableCollection<BaseRobotModel> fails, this item is skipped and nothing is
                // written for it. An existing file is left untouched in that case.
                if (saveItem.BaseRobotModelList == null)
                    continue;

                foreach (var o in saveItem.BaseRobotModelList)
                {
                    // Iterates backwards so that RemoveAt does not shift the indexes still to be
                    // visited. A forward loop would skip the element right after each removed
                    // deal.
                    for (int i2 = o.TradeList.Count - 1; i2 >= 0; i2--)
                    {
                        //Удаляем первоначальные позиции
                        if (o.TradeList[i2].IsFirstInitializationDeal)
                            o.TradeList.RemoveAt(i2);
                    }
                }

                //Сохраняем данные стратегии
                ((History)_historyUserSettingsBot).SaveBaseRobotModel(saveItem.BaseRobotModelList, PathSave, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(128) + item.Stratetgy.NameStratetgy + StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(116));
            }
        }

        /// <summary>
        /// Реализация события которое позволяет получить сборку при запуске из DLL формата
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly OnResolve(object sender, ResolveEventArgs args)
        {
            //Перебираем каждую существующую сборку в текущем доменом окружении
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                //Если полное имя сборки совпадает с запрашиваемым, то возвращаем эту сборку
                if (assembly.FullName == args.Name)
                    return assembly;
            }

            //Если нет, то null
            return null;
        }

        #region Для тестов у робота

        /// <summary>
        /// Метод возврата данных RobotsItem для теста
        /// </summary>
        public List<RobotsItem> GetRobotItemsForTest()
        {
            //Возвращаем пустой набор RobotsItem
            return new List<RobotsItem>();
        }

        /// <summary>
        /// Метод освобождения ресурсов
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Always returns null. This plugin supplies no script for tests.
        /// </summary>
        public Script GetScriptForTest()
        {
            return null;
        }

        #endregion
    }
}
