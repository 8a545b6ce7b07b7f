/*
 * Registers a trading module titled "Стопы" with the host main window and connects it to stored
 * robot data. Execute fills the strategy parameters and copies them onto the single robot item. It
 * then loads saved robot models under PathSave, attaches a LogicModulStops handler to each model,
 * and adds the robot to the host's module list. A RobotWindow dock panel opens either during
 * Execute or later from the menu item. Save deep-clones the stored models of robots whose strategy
 * name matches, drops their first-initialization trades, and writes them back. Execute must run
 * before the menu click or Save, since both use the host window stored only there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Docking;
using ModulSolution.Logic;
using Adapter.Config;
using ModulSolution.Model;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ModulStops;
using ModulStops.Config;
using ModulStops.Logic;
using ModulStops.View;
using DralaTec.Model;
using TerminalZenravo;

namespace ModulStops
{
    class ModStops: IPlugin
    {
        /// <summary>
        /// Host window passed to Execute; it stays null until then, so the menu handler and Save
        /// rely on Execute having run.
        /// </summary>
        private object _main;
        #region Параметры робота. Они нужны для заполнения в хранилище
        private object _title;
        private object _name;
        private object _description;
        /// <summary>
        /// Created in the constructor, filled in Execute, then copied onto the robot's strategy by
        /// SetParamRobot.
        /// </summary>
        private object strategyParams;
        private object _history;
        /// <summary>
        /// The one robot this module registers; Load fills its model list and Execute adds it to
        /// the host's module list.
        /// </summary>
        private object robotItem;
        /// <summary>
        /// Backing field for PathSave; Load and Save build their storage paths from it.
        /// </summary>
        private string r;

        public string Name
        {
            get { return (string)_name; }
        }

        public Version Version
        {
            // Fixed plugin version, separate from the assembly version that Execute writes into
            // the strategy parameters.
            get { return new Version(1, 0, 0, 0); }
        }

        public string Description
        {
            get { return (string)_description; }
        }

        public string Title
        {
            get { return (string)_title; }
        }
        #endregion

        /// <summary>
        /// Путь сохранения робота в хранилище
        /// </summary>
        public string PathSave { get => r; set => r = value; }

        /// <summary>
        /// Вывод меню робота в терминале
        /// </summary>
        /// <returns></returns>
        public System.Windows.Controls.MenuItem GetMenu()
            {
                // The click handler casts _main, so the returned item only works after Execute has
                // stored the host window.
                MenuItem returnMenu = new MenuItem();
                returnMenu.Header = _title;
                returnMenu.Foreground = new SolidColorBrush(Colors.Black);
                returnMenu.Click += MenuItem_Click;
                return returnMenu;
            }

        public void Execute(object mainContainer)
        {
            RobotWindow _newTable;

            // Any failure from the casts, loading or window creation lands in the catch block,
            // which only shows the title. If the failure comes earlier, the assembly resolve
            // handler is never subscribed.
            try
            {

                ((StrategyParams)strategyParams).IsModul = true;
                ((StrategyParams)strategyParams).NameRobot = Title;
                ((StrategyParams)strategyParams).Desription = (string)_description;
                ((StrategyParams)strategyParams).Author = "Author";
                ((StrategyParams)strategyParams).Version = MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().Version.ToString();

                _main = (MainWindow)mainContainer;
                // Runs after the parameters are filled so the robot's strategy gets the final
                // name, version and description; Save later matches robots by this name.
                SetParamRobot((RobotsItem)robotItem);
                // Load must follow SetParamRobot and precede the list insertion, so the registered
                // item already holds its loaded models.
                Load();
                AddRobotItemToModulsRobotList();

                // At startup a dock panel is created only when the host's window collection
                // already contains this module's title.
                if (((MainWindow)_main).GetWindow().Contains(Title))
                {
                    _newTable = new RobotWindow((RobotsItem)robotItem, ((MainWindow)_main).AllTerminal, PathSave,
                        ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (History)_history);

                    ((MainWindow)_main).AddDockPanelModuls(_newTable);
                }
                //Перехватываем событие подгрузки dll  
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);


            }
            catch
            {
                
                MessageBox.Show("Error -> " + _title);
            }

        }
        private void SetParamRobot(RobotsItem robot)
        {
            robot.Stratetgy.Author = ((StrategyParams)strategyParams).Author;
            robot.Stratetgy.NameStratetgy = ((StrategyParams)strategyParams).NameRobot;
            robot.Stratetgy.Version = ((StrategyParams)strategyParams).Version;
            robot.Stratetgy.Description = ((StrategyParams)strategyParams).Desription;
        }
        /// <summary>
        /// Загружает dll если она не в комплекте. 
        /// Но это не обязательно. Всё желательно упаковать в один dll файл
        /// A method to load Dll
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Answers a resolve request only with an assembly already loaded in the domain whose
            // full name matches exactly. Otherwise it returns null and the runtime continues its
            // normal failure.
            Assembly[] allAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            for (int i = 0; i < allAssemblies.Length; i++)
            {
                if (allAssemblies[i].FullName == args.Name)
                {
                    return allAssemblies[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Событие на вывод меню
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // A new panel is built only when the host's check for this title returns true. The
            // strategy parameters are reapplied before the window receives the robot.
            if (((MainWindow)_main).CheckOpenDocumentBool(Title))
            {
                SetParamRobot((RobotsItem)robotItem);

                RobotWindow _newTable;
                _newTable = new RobotWindow((RobotsItem)robotItem, ((MainWindow)_main).AllTerminal, PathSave,
    ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (History)_history);

                ((MainWindow)_main).AddDockPanelModuls(_newTable);
            }

            // Marks the routed click as handled so it does not bubble further up the menu tree.
            e.Handled = true;
        }

        /// <summary>
        /// Добавляет робота в общий список роботов (это не шапка. А настоящий список роботов в памяти)
        /// </summary>
        private void AddRobotItemToModulsRobotList()
        {
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItem);
        }
        /// <summary>
        /// Загружаетм параметры робота 
        /// </summary>
        public void Load()
        {

            #region При загрузке робота загружаем робота
            ((RobotsItem)robotItem).BaseRobotModelList = ((History)_history).LoadBaseRobotModel(PathSave,
            "\\" + ((StrategyParams)strategyParams).NameRobot + "\\" + "BaseRobotModel");
            #endregion
            #region Указываем прародители файла с роботом
            ((RobotsItem)robotItem).Stratetgy.Path = PathSave + "//" + ((StrategyParams)strategyParams).NameRobot + "\\" + "BaseRobotModel";
            #endregion


            #region Загружаем параметры торговли для роботов. 
            #region Это параметры экспертного советника
            // Each loaded model gets its own LogicModulStops instance, registered with the host's
            // logic together with the shared strategy.
            foreach (var baseRobotModel in ((RobotsItem)robotItem).BaseRobotModelList)
            {
                ((MainWindow)_main).DataRobotsRobotSolution.Logic.AddEvenForModuls(baseRobotModel,
                    ((RobotsItem)robotItem).Stratetgy, new LogicModulStops());
            }
            #endregion

        }


        #endregion

        /// <summary>
        /// Сохраняем параметры робота
        /// </summary>
        public void Save()
        {
            // Walks the host's whole module list, but only saves entries whose strategy name
            // equals this module's robot name.
            for (int i = 0; i < ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Count; i++)
            {
                RobotsItem t = ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList[i];
                if (t.Stratetgy.NameStratetgy == ((StrategyParams)strategyParams).NameRobot)
                {
                    RobotsItem saveRobot = new RobotsItem();
                    // Works on a deep copy so the removal below leaves the live models untouched.
                    // If the clone is null or not an ObservableCollection, `as` yields null and
                    // the entry is skipped.
                    saveRobot.BaseRobotModelList = ConfigTermins.DeepClone(t.BaseRobotModelList) as ObservableCollection<BaseRobotModel>;
                    if (saveRobot.BaseRobotModelList == null)
                    {
                        continue;
                    }

                    foreach (var item in saveRobot.BaseRobotModelList)
                    {
                        #region Удаляем первичные позиции
                        // Iterates backwards so RemoveAt never shifts an index not yet visited.
                        // With flags at indices 1 and 2 of three trades, j=2 and then j=1 are
                        // removed and index 0 stays.
                        for (int j = item.TradeList.Count - 1; j >= 0; j--)
                        {
                            if (item.TradeList[j].IsFirstInitializationDeal == true)
                            {
                                item.TradeList.RemoveAt(j);
                            }
                        }
                        #endregion
                    }

                    ((History)_history).SaveBaseRobotModel(saveRobot.BaseRobotModelList, PathSave,
                        "\\" + t.Stratetgy.NameStratetgy + "\\" + "BaseRobotModel");
                }
            }
        }



        /// <summary>
        /// Не нужно уже, так как я получаю роботов с хранилища
        /// </summary>
        /// <returns></returns>
        public List<RobotsItem> GetRobotItems()
        {
            // Returns a new empty list on every call; robots reach the host through Load instead.
            return new List<RobotsItem>();
        }

        public List<RobotsItem> GetRobotItemsForTest()
        {
            return new List<RobotsItem>();
        }

        #region Конструкторы

        public void Dispose()
        {

        }


        /// <summary>
        /// Creates the parameter, history and robot objects here, so the casts in Execute and Load
        /// find non-null instances.
        /// </summary>
        public ModStops()
        {
            #region Параметры
            _title = "Стопы";
            _name = "Стопы"; _description = "Стопы";
            #endregion
            strategyParams = new StrategyParams();
            _history = new History();
            robotItem = new RobotsItem();
        }

#endregion



        /// <summary>
        /// Always returns null; no test script is provided.
        /// </summary>
        public DralaTec.Script GetScriptForTest()
        {
            return null;
        }
    }
}
