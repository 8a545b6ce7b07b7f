/*
 * Plugs an arbitrage robot into the host terminal. The constructor creates config-based texts,
 * strategy parameters, arbitrage data, history and a single robot item. GetMenu returns a menu
 * entry that opens the robot window. Execute must run before the window, load and save paths,
 * because it stores the host window that all of them cast and use. Execute fills the parameters,
 * stamps the robot, loads saved models from history.xml into the host's module logic, then
 * registers the robot and reopens its window if the host lists it. Save removes
 * first-initialization deals from a deep copy of the models and writes that copy back through the
 * same history object.
 */
using ModulArbitrage.Config;
using ModulArbitrage.DataModulArbitrage;
using ModulArbitrage.Logic;
using ModulArbitrage.View;
using ModulSolution.Logic;
using ModulSolution.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TerminalZenravo;

namespace ModulArbitrage
{
    partial class ModArbitrage : ModulSolution.Model.IPlugin
    {
        #region Declaration

        /// <summary>
        /// Host main window, null until Execute stores it; every member that opens windows, loads
        /// or saves casts it to MainWindow and dereferences it, so calling them before Execute
        /// throws.
        /// </summary>
        private object _main;
        private object _title;
        private object _name;
        private object _description;
        /// <summary>
        /// Holds a StrategyParams instance; Execute fills it before SetParamRobotCopyDeals and Load
        /// read its author, version and robot name.
        /// </summary>
        private object strategyParams;
        /// <summary>
        /// Created once in the constructor and passed to every robot window that
        /// OpenMenuItemRobotArbitrage builds.
        /// </summary>
        public object DataArbitrage;
        /// <summary>
        /// History instance that both Load and Save call with the same history.xml path built from
        /// PathSave.
        /// </summary>
        private object _history;

        /// <summary>
        /// Робот для арбитража
        /// </summary>
        private object robotItemArbitrage;

        public string Name
        {
            get
            {
                // Casts back the config file name that the constructor stored in the object field.
                return (string)_name;
            }
        }
        public string Description
        {
            get
            {
                return (string)_description;
            }
        }
        public string Title
        {
            get
            {
                return (string)_title;
            }
        }

        /// <summary>
        /// Has no default here, so it stays null unless assigned before Execute reaches Load.
        /// </summary>
        private string _pathSave;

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

        #endregion

        #region Methods
        /// <summary>
        /// Each call builds new items headed by the module title, with one child that opens the
        /// robot window on click.
        /// </summary>
        public MenuItem GetMenu()
        {
            //Родительский пункт меню
            MenuItem menuItemRobotSynchronization = new MenuItem();

            menuItemRobotSynchronization.Header = _title;
            menuItemRobotSynchronization.Foreground = new SolidColorBrush(Colors.Black);

            //Дочерний пункт меню
            MenuItem menuItemRobotArbitrage;
            menuItemRobotArbitrage = new MenuItem();
            menuItemRobotArbitrage.Header = ModulArbitrage.Config.CfgModulArbitrage.NameSumMenuArbitrage;
            menuItemRobotArbitrage.Foreground = new SolidColorBrush(Colors.Black);
            menuItemRobotArbitrage.Click += MenuItemRobotArbitrage_Click;
            menuItemRobotSynchronization.Items.Add(menuItemRobotArbitrage);
            return menuItemRobotSynchronization;
        }

        /// <summary>
        /// Выполнение работы подключаемого модуля
        /// </summary>
        /// <param name="mainContainer"></param>
        public void Execute(object mainContainer)
        {
            // Any exception in these steps skips the remaining ones and surfaces only as a message
            // box with code 101 and the module title.
            try
            {
                //Записываем настройки модуля в контейнер
                //Является ли данный модуль - подключаемым
                ((StrategyParams)strategyParams).IsModul = true;

                // Имя робота модуля Arbitrage
                ((StrategyParams)strategyParams).NameRobot = Title;

                //Описание робота модуля Arbitrage
                ((StrategyParams)strategyParams).Desription = (string)_description;

                // Автор модуля Arbitrage
                ((StrategyParams)strategyParams).Author = "IxteLor";

                //Взятия строки версии из файла AssemblyInfo
                ((StrategyParams)strategyParams).Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                //Главный контейнер для связи с основной программой
                _main = (MainWindow)mainContainer;

                //Задаем настройки для робота
                SetParamRobotCopyDeals((RobotsItem)robotItemArbitrage);

                //Загрузка данных модуля арбитража из файла
                Load();

                //Добавление робота в список роботов для терминала
                AddRobotItemToModulsRobotList();

                //Если окно робота есть в списке окон терминала
                if (((MainWindow)_main).GetWindow().Contains(ModulArbitrage.Config.CfgModulArbitrage.NameSumMenuArbitrage))
                {
                    //Открывает окно робота
                    OpenMenuItemRobotArbitrage();
                }

                // When the runtime cannot resolve an assembly, this handler returns an already
                // loaded one with the same full name; each Execute call adds another subscription.
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            }
            catch
            {
                MessageBox.Show("Код error:" + "101" + "Модуль" + "  " + Title);
            }
        }

        /// <summary>
        /// Для запуска в тесте
        /// </summary>
        public DralaTec.Script GetScriptForTest()
        {
            // Returns no script, so a caller that runs this module in a test gets null.
            return null;
        }

        #region Method

        /// <summary>
        /// Задаем настройки для робота
        /// </summary>
        private void SetParamRobotCopyDeals(RobotsItem robot)
        {
            //Имя робота копирования
            robot.Stratetgy.NameStratetgy = ModulArbitrage.Config.CfgModulArbitrage.NameSumMenuArbitrage;

            // Copies the author and version that Execute set just before, so this call must follow
            // those assignments.
            robot.Stratetgy.Author = ((StrategyParams)strategyParams).Author;

            robot.Stratetgy.Version = ((StrategyParams)strategyParams).Version;
        }

        /// <summary>
        /// Matches on the exact full name, so name, version, culture and public key token must all
        /// agree; with no match it returns null and resolution fails as it would without the
        /// handler.
        /// </summary>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            for (int i = 0; i < assemblies.Length; i++)
            {
                if (assemblies[i].FullName == args.Name)
                {
                    return assemblies[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Обработка нажатия кнопки основное меню Робот Арбитраж
        /// </summary>
        private void MenuItemRobotArbitrage_Click(object sender, RoutedEventArgs e)
        {
            //Открывает окно робота
            OpenMenuItemRobotArbitrage();

            // Marks the routed click as handled so it does not bubble up to the parent menu item.
            e.Handled = true;
        }

        /// <summary>
        /// Открывает основноу окно робота
        /// </summary>
        private void OpenMenuItemRobotArbitrage()
        {
            //Проверка документа в терминале
            if (((MainWindow)_main).CheckOpenDocumentBool(CfgModulArbitrage.NameSumMenuArbitrage))
            {
                ((RobotsItem)robotItemArbitrage).Stratetgy.NameStratetgy = CfgModulArbitrage.NameSumMenuArbitrage;

                // Runs only when CheckOpenDocumentBool returns true for the menu name. The new
                // window gets this module's robot, history and arbitrage data plus the host's
                // terminals, module logic and dispatcher, and is then docked into the host.
                RobotWindow window = new RobotWindow((RobotsItem)robotItemArbitrage, ((MainWindow)_main).AllTerminal,
                    PathSave, (LogicModuls)((MainWindow)_main).DataRobotsRobotSolution.Logic,
                    ((MainWindow)_main).dispatcher, (History)_history, (DataModArbitrage)DataArbitrage);

                ((MainWindow)_main).AddDockPanelModuls(window);
            }
        }

        /// <summary>
        /// Добавление робота в список роботов для терминала
        /// </summary>
        private void AddRobotItemToModulsRobotList()
        {
            //Передача робота в коллекцию роботов
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItemArbitrage);
        }

        /// <summary>
        /// Загрузка 
        /// </summary>
        public void Load()
        {
            ((RobotsItem)robotItemArbitrage).Stratetgy.Path = PathSave + @"\" + CfgModulArbitrage.NameSumMenuArbitrage + @"\" + ((StrategyParams)strategyParams).NameRobot + @"\";

            //Берем последнюю загруженную историю
            ((RobotsItem)robotItemArbitrage).BaseRobotModelList = ((History)_history).LoadBaseRobotModel(
               PathSave, PathSave + CfgModulArbitrage.NameSumMenuArbitrage + "\\" + "history.xml");

            // Each loaded model is registered with the host's module logic under this robot's
            // strategy and gets its own new LogicPairTrade instance.
            foreach (var item in ((RobotsItem)robotItemArbitrage).BaseRobotModelList)
            {
                //Добавление робота в движок стратегий терминала ---
                ((LogicModuls)((MainWindow)_main).DataRobotsRobotSolution.Logic).AddEvenForModuls(
                    item, ((RobotsItem)robotItemArbitrage).Stratetgy, new LogicPairTrade());
            }
        }
        /// <summary>
        /// Сохранение 
        /// </summary>
        public void Save()
        {
            //Ищем робота модуля по имени стратегии
            for (int i = 0; i < ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Count; i++)
            {
                // Scans every module robot in the host, and each one whose strategy name equals
                // the arbitrage menu name is written to the same file, so with several matches the
                // last write remains.
                RobotsItem itemForHistory =
                    ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList[i];

                if (itemForHistory.Stratetgy.NameStratetgy == CfgModulArbitrage.NameSumMenuArbitrage)
                {
                    RobotsItem item = new RobotsItem();

                    // The deep clone lets the removal below leave the live robot's trade lists
                    // untouched; if the result is null or not this collection type, the cast
                    // yields null and the robot is skipped.
                    item.BaseRobotModelList = Adapter.Config.ConfigTermins.DeepClone(
                        itemForHistory.BaseRobotModelList) as System.Collections.ObjectModel.ObservableCollection<DralaTec.Model.BaseRobotModel>;

                    if (item.BaseRobotModelList == null)
                        continue;

                    // update
                    foreach (var item_base in item.BaseRobotModelList)
                    {
                        // Walks backwards so RemoveAt never shifts items still to be checked: with
                        // four trades flagged at positions 1 and 2, index 3 stays, 2 and then 1
                        // are removed, leaving the former 0 and 3.
                        for (int k = item_base.TradeList.Count - 1; k >= 0; k--)
                        {
                            if (item_base.TradeList[k].IsFirstInitializationDeal)

                                item_base.TradeList.RemoveAt(k);
                        }
                    }

                    ((History)_history).SaveBaseRobotModel(item.BaseRobotModelList, PathSave, PathSave + CfgModulArbitrage.NameSumMenuArbitrage + "\\" + "history.xml");

                }
            }
        }

        /// <summary>
        /// Переопределение метода отдает в тестер линию 
        /// </summary>
        /// <returns></returns>
        public List<RobotsItem> GetRobotItemsForTest()
        {
            // Returns an empty list, so a tester gets no robots from this module.
            return new List<RobotsItem>();
        }

        /// <summary>
        /// Высвобождение ресурсов
        /// </summary>
        public void Dispose()
        {

        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Only creates objects; the host window is stored later by Execute.
        /// </summary>
        public ModArbitrage()
        {
            _title = ModulArbitrage.Config.CfgModulArbitrage.NameModul;
            _name = ModulArbitrage.Config.CfgModulArbitrage.FileName;
            _description = ModulArbitrage.Config.CfgModulArbitrage.Desription;
            strategyParams = new StrategyParams();
            DataArbitrage = new DataModArbitrage();
            _history = new History();

            //Робот для модуля
            robotItemArbitrage = new RobotsItem();
        }
        #endregion
    }
}
