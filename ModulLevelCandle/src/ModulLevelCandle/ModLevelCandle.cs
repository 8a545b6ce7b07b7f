/*
 * Connects a candle-level analysis module to the host terminal. It builds a two-entry menu, and in
 * Execute it fills the strategy parameters, loads saved patterns and robot models from disk, and
 * registers the robot with the host. It also reopens windows whose captions the host has recorded.
 * State lives in object-typed fields that are cast at each use. The constructor creates them,
 * Execute sets the host window, and later calls (menu clicks, Save, the pattern rename and remove
 * handlers) cast that window, so they assume Execute has run. Save writes cloned robot models
 * without their first-initialization deals, plus the shared static pattern list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Adapter.Config;
using ModulLevelCandle.Config;
using ModulLevelCandle.Data;
using CandlePatternAnalysis;
using CandlePatternTrading;
using ModulLevelCandle.UserControls;
using ModulLevelCandle.View;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.Model.Interface;
using DralaTec;
using DralaTec.Logic;
using DralaTec.Model;
using TerminalZenravo;
 
                
namespace ModulLevelCandle
{
    /// <summary>
    /// Плагин модуля уровней свечного анализа
    /// </summary>
    class ModLevelCandle : IPlugin
    {
        /// <summary>
        /// Host main window, stored as object and cast to MainWindow wherever it is used; it stays
        /// null until Execute assigns it.
        /// </summary>
        private object _main;
        private object _title;
        private object _name;
        private object _description;
        private object strategyParams;
        private object _history;
        private object robotItem;
        private object instanceLogic;
        /// <summary>
        /// Base folder for every file the module reads and writes; Load, LoadPatterns, Save and the
        /// robot window all use it, so it should be set through PathSave before Execute.
        /// </summary>
        private string _pathSave;
        /// <summary>
        /// Путь сохранения информации
        /// </summary>
        public string PathSave
        {
            get
            {
                return _pathSave;
            }
            set
            {
                _pathSave = value;
            }
        }

        /// <summary>
        /// Заполняет меню
        /// </summary>
        /// <returns></returns>
        public MenuItem GetMenu()
        {
            // Both child items open module windows through _main, so their clicks only work once
            // Execute has stored the host window.
            MenuItem item = new MenuItem();
            {
                item.Header = Config.CfgModulCandlePattern.NameModul;

                item.Foreground = new SolidColorBrush(Colors.Black);
            }
            MenuItem itemIndex = new MenuItem();
            {
                itemIndex.Header = Config.CfgModulCandlePattern.NameMenuCandleLevel;

                itemIndex.Foreground = new SolidColorBrush(Colors.Black);

                itemIndex.Click += MenuItem_Click;
            }
            item.Items.Add(itemIndex);

            itemIndex = new MenuItem();
            {
                itemIndex.Header = Config.CfgModulCandlePattern.NameMenuPattern;

                itemIndex.Foreground = new SolidColorBrush(Colors.Black);

                itemIndex.Click += MenuItemPattern_Click;
            }
            item.Items.Add(itemIndex);
            return item;
        }

        /// <summary>
        /// Процедура запуска
        /// </summary>
        /// <param name="mainContainer"></param>
        public void Execute(object mainContainer)
        {
            // Stays null until the robot is registered near the end of the try block.
            StratetgyListFolder stratetgyFolder = default(StratetgyListFolder);
            // Any exception in this block shows a message with the module name and title, and
            // every step after the failing one is skipped, such as the event subscriptions or the
            // folder registration.
            try
            {
                ((StrategyParams)strategyParams).IsModul = true;

                ((StrategyParams)strategyParams).NameRobot = (string)Config.CfgModulCandlePattern.NameMenuCandleLevel;

                ((StrategyParams)strategyParams).Desription = (string)_description;

                ((StrategyParams)strategyParams).Author = "SampleAuthor";

                ((StrategyParams)strategyParams).Version =
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // A container that is not a MainWindow throws here and lands in the catch below,
                // before anything touches the host.
                _main = (MainWindow)mainContainer;

                // Runs after the parameter block above because it copies Author, Version and
                // Description from strategyParams into the robot's strategy.
                SetParamRobot((RobotsItem)robotItem);

                #region Загрузка исходных данных по паттернам

                // Patterns are loaded before robot models so the static pattern list already
                // exists when Load and the reopened windows read it.
                LoadPatterns();

                #endregion

                // Load builds its file names from NameRobot, which was set to the candle-level
                // menu caption a few lines above.
                Load();

                // The robot must be in ModulsItemList before Save, ChangeNamePattern or
                // RemovePattern run, because those search that list by strategy name.
                AddRobotItemToModulsRobotList();

                // A window is rebuilt at start-up only when the host's window record contains its
                // caption; the pattern window is checked separately below.
                if (((MainWindow)_main).GetWindow().Contains((string)Config.CfgModulCandlePattern.NameMenuCandleLevel))
                {
                    OpenMenuItemCandleLevel();
                }

                if (((MainWindow)_main).GetWindow().Contains((string)Config.CfgModulCandlePattern.NameMenuPattern))
                {
                    OpenMenuItemPatterns();
                }

                //обработчик для измения имени
                Data.StataticDataPattern.OnChangeNamePatterns +=
                    new StataticDataPattern.ChangeNamePatterns(ChangeNamePattern);

                // Each Execute call adds one more subscription to these static events, so the
                // handlers run once per call made.
                Data.StataticDataPattern.OnRemovePatterns += 
                    new StataticDataPattern.RemovePatterns(RemovePattern);

                //добавляем данные о роботе в список роботов.
                stratetgyFolder = new StratetgyListFolder();

                //Наименование папки(стратегии)
                stratetgyFolder.Name = (string)Config.CfgModulCandlePattern.NameModul + _title;

                //Определяем тип работа
                stratetgyFolder.StratetgyItems = new ObservableCollection<StratetgyItem>()
                {
                     ((RobotsItem)robotItem).Stratetgy
                };
                ((TerminalZenravo.MainWindow)_main).DataRobotsRobotSolution.StratetgyModulsFolderList.Add(stratetgyFolder);

                // Lets assembly lookups that fail elsewhere be satisfied by an assembly already
                // loaded in the domain.
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            }
            catch
            {
                MessageBox.Show((string)Config.CfgModulCandlePattern.NameMenuCandleLevel + _title);
            }
        }

        /// <summary>
        /// Проброс параметров робота
        /// </summary>
        private void SetParamRobot(RobotsItem robot)
        {
            // Sets the same caption that Execute stores in NameRobot, so the name comparisons in
            // Save and the pattern handlers find this robot.
            robot.Stratetgy.NameStratetgy = (string)Config.CfgModulCandlePattern.NameMenuCandleLevel;

            robot.Stratetgy.Author = ((StrategyParams)strategyParams).Author;

            robot.Stratetgy.Version = ((StrategyParams)strategyParams).Version;

            robot.Stratetgy.Description = ((StrategyParams)strategyParams).Desription;

            robot.Stratetgy.TypeStratetgy = Adapter.Config.ConfigTermins.TypeStratetgyScript;

            robot.Stratetgy.IsModul = true;

            // Links the strategy to the logic instance created in the constructor.
            robot.Stratetgy.InstanceModLogic = (InstanceLogic)instanceLogic;
        }
        /// <summary>
        /// Перехватывает запросы сборок для резолва
        /// </summary>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Matches only on the exact full name, including version and key; returning null
            // leaves the load failure to the runtime.
            System.Reflection.Assembly[] items = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].FullName == args.Name)
                {
                    return items[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Событие для открытия основного меню
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            OpenMenuItemCandleLevel();

            // Marks the click handled so the routed event does not travel on to the parent menu
            // item.
            e.Handled = true;
        }

        /// <summary>
        /// Событие для открытия основного меню
        /// </summary>
        private void OpenMenuItemCandleLevel()
        {
            RobotWindow robotWindow = default(RobotWindow);

            // The window is built only when the host's CheckOpenDocumentBool returns true for this
            // caption.
            if (((MainWindow)_main).CheckOpenDocumentBool((string)Config.CfgModulCandlePattern.NameMenuCandleLevel))
            {
                // Parameters are applied again so the window sees the same name, author and logic
                // that Execute set.
                SetParamRobot((RobotsItem)robotItem);

                ((RobotsItem)robotItem).Stratetgy.NameStratetgy = (string)Config.CfgModulCandlePattern.NameMenuCandleLevel;

                ((RobotsItem)robotItem).Stratetgy.IsModul = true;

                // The window gets the module's own robot, history, data object and path, so its
                // edits land in the objects that Save later reads.
                robotWindow = new RobotWindow((RobotsItem)robotItem, ((MainWindow)_main).AllTerminal,
                    _pathSave, ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher,
                    (History)_history, (DataModulLevelCandle)_dataModulLevelCandle);

                ((TerminalZenravo.MainWindow)_main).AddDockPanelModuls(robotWindow);
            }
        }

        /// <summary>
        /// Событие для открытия основного меню
        /// </summary>
        private void MenuItemPattern_Click(object sender, RoutedEventArgs e)
        {
            OpenMenuItemPatterns();

            e.Handled = true;
        }

        /// <summary>
        /// Событие для открытия основного меню
        /// </summary>
        private void OpenMenuItemPatterns()
        {
            // Same guard as the candle-level window, checked against the pattern caption.
            if (((MainWindow)_main).CheckOpenDocumentBool((string)Config.CfgModulCandlePattern.NameMenuPattern))
            {
                // программа находит открытое окно и открывает его снова при запуске по заголовку
                ((TerminalZenravo.MainWindow)_main).AddDockPanelModuls(
                    new WindowCreatePatterns((DataModulLevelCandle)_dataModulLevelCandle) { Caption = Config.CfgModulCandlePattern.NameMenuPattern });
            }
        }

        /// <summary>
        /// Считывае информацию о пользовательских паттернах из памяти
        /// </summary>
        void LoadPatterns()
        {
            ((DataModulLevelCandle)_dataModulLevelCandle).PatternModelsList =
                ((History)_history).LoadPatternList(_pathSave);

            // Runs after the saved user patterns are assigned, so the loader works on the list
            // read from _pathSave.
            new CandlePatternLoader().LoadPatterns((DataModulLevelCandle)_dataModulLevelCandle);

            #region Заполняем статичную информацию о существующих паттернах
            // The static list is given the data object's list, and Save later writes this static
            // list back to disk.
            StataticDataPattern.StaticPatternList = 
                ((DataModulLevelCandle)_dataModulLevelCandle).PatternModelsList;

            #endregion
        }

        /// <summary>
        /// Добавляет сведения для каждого элемента робота 
        /// чтобы пользователь мог их использовать  в параметрах робота
        /// </summary>
        private void AddRobotItemToModulsRobotList()
        {
            ((RobotsItem)robotItem).Stratetgy.GetControlsList.Add(new GetModCandlePatternParamUc());

            ((RobotsItem)robotItem).Stratetgy.GetControlsList.Add(new GetModCandleRobotParamUc());
            #region Добавляем роботов в список для работы
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItem);
            #endregion
        }
        /// <summary>
        /// Процедура загрузки данных
        /// </summary>
        public void Load()
        {
            ((RobotsItem)robotItem).Stratetgy.Path = _pathSave + "\\" +
                ((StrategyParams)strategyParams).NameRobot + (string)Config.CfgModulCandlePattern.FileNameBaseRobot;

            ((RobotsItem)robotItem).BaseRobotModelList = ((History)_history).LoadBaseRobotModel
                (_pathSave, (string)Config.CfgModulCandlePattern.NameMenuCandleLevel +
                ((StrategyParams)strategyParams).NameRobot + (string)Config.CfgModulCandlePattern.FileNameBaseRobot);

            ((RobotsItem)robotItem).Stratetgy.IsModul = true;

            //Подгружаем данные по сделкам
            foreach (BaseRobotModel item in ((RobotsItem)robotItem).BaseRobotModelList)
            {
                ((MainWindow)_main).DataRobotsRobotSolution.Logic.
                    AddEvenForModuls(item, ((RobotsItem)robotItem).Stratetgy,
                    new CandlePatternStrategy());
            }
        }
        /// <summary>
        /// Процедура сохранения данных
        /// </summary>
        public void Save()
        {
            // Stays null unless some module robot has a matching strategy name.
            ModulSolution.Model.RobotsItem robotPatternState = default(ModulSolution.Model.RobotsItem);

            // Scans every module robot in the host, not just this module's field, and compares
            // names to find its own.
            for (int i = 0; i < ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Count; i++)
            {
                ModulSolution.Model.RobotsItem item =
                    ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList[i];
                
                // After Execute both sides hold the candle-level menu caption, so a robot
                // registered by this module matches.
                if (item.Stratetgy.NameStratetgy == 
                    ((StrategyParams)strategyParams).NameRobot)
                {
                    #region Создаем временный список, в котором оставляем нужную инфомрацию
                    robotPatternState = new ModulSolution.Model.RobotsItem();
                    // A deep clone lets the deal cleanup below strip entries without touching the
                    // live lists the terminal is still using.
                    robotPatternState.BaseRobotModelList =
                        ConfigTermins.DeepClone(item.BaseRobotModelList)
                        as ObservableCollection<BaseRobotModel>;
                    #endregion

                    // The `as` cast yields null when the clone is not an
                    // ObservableCollection<BaseRobotModel>, and then nothing is saved for this
                    // robot.
                    if (robotPatternState.BaseRobotModelList != null)
                    {
                        #region Очищаем сделки первичной инициализации
                        foreach (BaseRobotModel robot in robotPatternState.BaseRobotModelList)
                        {
                            // The loop runs backwards so RemoveAt does not shift unvisited deals;
                            // with flags [true,false,true], indices 2 and 0 are removed and one
                            // deal remains.
                            for (int j = robot.TradeList.Count - 1; j >= 0; j--)
                            {
                                if (robot.TradeList[j].IsFirstInitializationDeal == true)
                                {
                                    // Only deals flagged as first-initialization are dropped; all
                                    // other trades are written.
                                    robot.TradeList.RemoveAt(j);
                                }
                            }
                        }
                        #endregion

                        #region Сохраняем основную информацию по сделкам
                        ((History)_history).SaveBaseRobotModel(robotPatternState.BaseRobotModelList,
                            _pathSave, (string)Config.CfgModulCandlePattern.NameMenuCandleLevel +
                            item.Stratetgy.NameStratetgy +
                            (string)Config.CfgModulCandlePattern.FileNameBaseRobot);
                        #endregion
                    }
                }
            }

            #region Сохраняем паттерны
            ((History)_history).SavePatternList(Data.StataticDataPattern.StaticPatternList, _pathSave);
            #endregion
        }

        /// <summary>
        /// Возвращает пустой список роботов
        /// </summary>
        /// <returns></returns>
        public List<RobotsItem> GetRobotItems()
        {
            // A new empty list is returned on every call, so this module reports no robots through
            // this method.
            List<RobotsItem> item = new List<RobotsItem>();

            return item;

        }

        /// <summary>
        /// Процедура для сохранения данных по паттернам 
        /// в случае переименования паттерна но его есть в файле
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        void ChangeNamePattern(string oldName, string newName)
        {
            // Only the first robot whose strategy name matches is updated, because of the break
            // after its models are handled.
            foreach (RobotsItem robot in ((TerminalZenravo.MainWindow)_main).DataRobotsRobotSolution.ModulsItemList)
            {
                if (robot.Stratetgy.NameStratetgy == 
                    ((StrategyParams)strategyParams).NameRobot)
                {
                    for (int i = 0; i < robot.BaseRobotModelList.Count; i++)
                    {
                        foreach (DralaTec.Model.ParamOptimization item in
                            robot.BaseRobotModelList[i].ParamOptimizationsRobot)
                        {
                            // In each model only the first optimization parameter with a non-empty
                            // string list is examined; the break stops at it whether or not the
                            // old name was found.
                            if (item.ListString.Count > 0)
                            {
                                // the new name replaces the old one only in a list that holds it
                                if (item.ListString.Remove(oldName))
                                    item.ListString.Add(newName);

                                // With ListString ["A","B"], renaming A to C gives ["B","C"]: the
                                // new name goes to the end, not to the old position.
                                break;
                            }
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Процедура для сохранения данных по паттернам 
        /// в случае удаления паттерна, но она удаляется с сохранением данных
        /// </summary>
        /// <param name="name"></param>
        void RemovePattern(string name)
        {
            // Mirrors ChangeNamePattern: the first matching robot is handled, and the loop then
            // stops.
            foreach (RobotsItem robot in ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList)
            {
                if (robot.Stratetgy.NameStratetgy == 
                    ((StrategyParams)strategyParams).NameRobot)
                {
                    for (int i = 0; i < robot.BaseRobotModelList.Count; i++)
                    {
                        foreach (DralaTec.Model.ParamOptimization item in 
                            robot.BaseRobotModelList[i].ParamOptimizationsRobot)
                        {
                            if (item.ListString.Count > 0)
                            {
                                // List.Remove drops only the first occurrence, so a name listed
                                // twice leaves one copy behind.
                                item.ListString.Remove(name);

                                // As in the rename handler, later parameters in the same model are
                                // not checked.
                                break;
                            }
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Возвращает копию робота для тестов
        /// </summary>
        public List<RobotsItem> GetRobotItemsForTest()
        {
            // The list holds the module's robotItem field, the same value the registration and
            // Save paths use.
            List<RobotsItem> robotItemList = new List<RobotsItem>();
            robotItemList.Add((RobotsItem)robotItem);
            return robotItemList;
        }
        /// <summary>
        /// Процедура удаления
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Роботы для тестов (нужна только работа робота)
        /// </summary>
        /// <returns></returns>
        public Script GetScriptForTest()
        {
            // Each call builds a fresh strategy, so test runs do not share script state with one
            // another.
            return new CandlePatternStrategy();
        }

        /// <summary>
        /// Returns the name assigned in the constructor.
        /// </summary>
        public string Name
        {
            get
            {
                return (string)_name;
            }
        }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
            get
            {
                return (string)_description;
            }
        }


        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title
        {
            get
            {
                return (string)_title;
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ModLevelCandle()
        {
            // Every object field except _main gets its value here, so Execute and the menu can
            // cast them without null checks.
            _dataModulLevelCandle = new ModulLevelCandle.Data.DataModulLevelCandle();

            // Execute appends this title to the strategy folder name, and the error message shows
            // it too.
            _title = "(Основные уровни свечного анализа)\n";
            _name = "ModulLevelCandle";
            _description = "Расчет уровней с учетом свечного анализа \nАвтор SampleAuthor";
            _history = new History();
            strategyParams = new StrategyParams();
            robotItem = new RobotsItem();
            instanceLogic = new InstanceLogicModCandleLevel();
        }

        /// <summary>
        /// Shared DataModulLevelCandle instance; the pattern loader, both windows and the static
        /// pattern list all read it.
        /// </summary>
        object _dataModulLevelCandle;
    }
}
