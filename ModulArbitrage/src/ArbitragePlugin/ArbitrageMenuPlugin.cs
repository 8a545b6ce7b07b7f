/*
 * Plugs an arbitrage module into a host main window. It builds a menu entry, and on Execute it
 * fills in strategy metadata, loads saved robot models from disk, registers each model with the
 * host's logic and adds its robot item to the host's module list. The module window opens from the
 * menu click, or straight away when the host's window list already contains the module name. Save
 * writes those models back to the same file after removing initialization deals. PathSave must be
 * set before Execute, and Execute must run before the menu click or Save, because those use the
 * window that Execute stores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ModulArbitrage.DataModulArbitrage;
using ModulArbitrage.Logic;
using ModulArbitrage.View;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec.Model;
using Config = ModulArbitrage.Config;

namespace ArbitragePlugin
{
    internal class ArbitrageMenuPlugin : IPlugin
    {
        /// <summary>
        /// Host main window, assigned only in Execute; AddWindow, AddModul, LoadRobot and Save all
        /// dereference it.
        /// </summary>
        private TerminalZenravo.MainWindow _mw;
        private string _title;
        private string _desription;
        /// <summary>
        /// Filled in Execute; AddEvenOrModifity copies its author and version onto the robot's
        /// strategy.
        /// </summary>
        private StrategyParams _strategyParams;
        public DataModArbitrage dataModArbitrage;
        private Config.History _history;
        /// <summary>
        /// The one robot item this plugin owns: LoadRobot fills it, AddModul puts this same
        /// instance into the host list, and AddWindow hands it to the window, so Save reaches it
        /// through that list.
        /// </summary>
        private RobotsItem _Robot;
        public string Name { get { return _name; } }
        private string _name;

        public ArbitrageMenuPlugin()
        {
            // Title, name and description come from the resource string table by index, once per
            // plugin instance.
            _title = StringLookup.ResourceStrings.pZ0Ujplrmx(142);
            _name = StringLookup.ResourceStrings.pZ0Ujplrmx(162);
            _desription = StringLookup.ResourceStrings.pZ0Ujplrmx(194);
            _strategyParams = new StrategyParams();
            dataModArbitrage = new DataModArbitrage();
            _history = new Config.History();
            _Robot = new RobotsItem();
        }

        public string GetDescription()
        {
            return _desription;
        }

        public string Title { get { return _title; } }
        public string PathSave { get; set; }
        /// <summary>
        /// Builds a top-level entry with one child item, whose click opens the module window.
        /// </summary>
        public MenuItem GetMenu()
        {
            MenuItem menu = new MenuItem();
            menu.Header = _title;
            menu.Foreground = new SolidColorBrush(Colors.Black);
            MenuItem item = new MenuItem();
            item = new MenuItem { Header = Config.CfgModulArbitrage.NameSumMenuArbitrage };
            item.Foreground = new SolidColorBrush(Colors.Black);

            item.Click += MenuItem_Click;
            menu.Items.Add(item);
            return menu;
        }

        /// <summary>
        /// Order matters: metadata is set first because AddEvenOrModifity copies it and LoadRobot
        /// builds its path from NameRobot. Any exception in these steps shows a message box
        /// instead.
        /// </summary>
        public void Execute(object parameter)
        {
            try
            {
                _strategyParams.IsModul = true;
                _mw = (TerminalZenravo.MainWindow)parameter;
                _strategyParams.NameRobot = Title;
                _strategyParams.Desription = _desription;
                _strategyParams.Author = StringLookup.ResourceStrings.pZ0Ujplrmx(0);
                _strategyParams.Version =
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                AddEvenOrModifity(_Robot);
                LoadRobot();
                AddModul();

                // Opens the window immediately only when the host's window list contains the
                // module name.
                if (_mw.GetWindow().Contains(Config.CfgModulArbitrage.NameSumMenuArbitrage))
                {
                    AddWindow();
                }

                // Registered only after every earlier step succeeds; each successful call adds
                // another subscription.
                AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            }
            catch
            {
                MessageBox.Show("Не удаестся загрузить модуль" + _title);
            }
        }

        /// <summary>
        /// No test script is provided.
        /// </summary>
        public DralaTec.Script GetScriptForTest()
        {
            return null;
        }

        private void AddEvenOrModifity(RobotsItem item)
        {
            item.Stratetgy.NameStratetgy = Config.CfgModulArbitrage.NameSumMenuArbitrage;
            item.Stratetgy.Author = _strategyParams.Author;
            item.Stratetgy.Version = _strategyParams.Version;
        }

        /// <summary>
        /// Answers a load request only with an assembly that is already loaded and whose full name
        /// matches exactly; a name differing only in version finds nothing, and null lets the load
        /// fail.
        /// </summary>
        private System.Reflection.Assembly OnAssemblyResolve(object source, System.ResolveEventArgs e)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
            {
                if (assemblies[i].FullName == e.Name)
                {
                    return assemblies[i];
                }
            }

            return null;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            AddWindow();
            // Marks the click as handled so it does not bubble up to the parent menu item.
            e.Handled = true;
        }

        private void AddWindow()
        {
            // A new window is created and docked only when this host check returns true.
            if (_mw.CheckOpenDocumentBool(Config.CfgModulArbitrage.NameSumMenuArbitrage))
            {
                _Robot.Stratetgy.NameStratetgy = Config.CfgModulArbitrage.NameSumMenuArbitrage;
                RobotWindow robwin = new RobotWindow(_Robot, _mw.AllTerminal, PathSave, _mw.DataRobotsRobotSolution.Logic, _mw.dispatcher, _history, dataModArbitrage);

                _mw.AddDockPanelModuls(robwin);
            }
        }

        private void AddModul()
        {
            _mw.DataRobotsRobotSolution.ModulsItemList.Add(_Robot);
        }

        public void LoadRobot()
        {
            _Robot.Stratetgy.Path = PathSave + StringLookup.ResourceStrings.pZ0Ujplrmx(74) +
                                    _strategyParams.NameRobot + StringLookup.ResourceStrings.pZ0Ujplrmx(124);
            // The model file name is built from the module name the same way Save builds it, so a
            // load reads what Save wrote.
            _Robot.BaseRobotModelList = _history.LoadBaseRobotModel(PathSave,
                                                                    StringLookup.ResourceStrings.pZ0Ujplrmx(136) +
                                                                    Config.CfgModulArbitrage.NameSumMenuArbitrage +
                                                                    StringLookup.ResourceStrings.pZ0Ujplrmx(124));
            foreach (var item in _Robot.BaseRobotModelList)
            {
                // Each loaded model is wired to the host logic with its own new LogicPairTrade
                // instance.
                _mw.DataRobotsRobotSolution.Logic.AddEvenForModuls(item, _Robot.Stratetgy, new LogicPairTrade());
            }
        }
        public void Save()
        {
            RobotsItem robot = null;
            for (int i = 0; i < _mw.DataRobotsRobotSolution.ModulsItemList.Count; i++)
            {
                var item = _mw.DataRobotsRobotSolution.ModulsItemList[i];
                if (item.Stratetgy.NameStratetgy == Config.CfgModulArbitrage.NameSumMenuArbitrage)
                {
                    robot = new RobotsItem();
                    // Works on a deep clone so that removing deals does not touch the live trade
                    // lists; a null clone or a failed cast skips the item.
                    robot.BaseRobotModelList = Adapter.Config.ConfigTermins.DeepClone(item.BaseRobotModelList) as ObservableCollection<BaseRobotModel>;
                    if (robot.BaseRobotModelList == null)
                    {
                        continue;
                    }

                    foreach (var robotModel in robot.BaseRobotModelList)
                    {
                        // Walks backwards so RemoveAt does not shift unvisited entries: with four
                        // trades where indices 2 and 1 are initialization deals, 2 is removed
                        // first and index 1 still refers to the same trade.
                        for (int j = robotModel.TradeList.Count - 1; j >= 0; j--)
                        {
                            if (robotModel.TradeList[j].IsFirstInitializationDeal)
                            {
                                robotModel.TradeList.RemoveAt(j);
                            }
                        }
                    }

                    // Every matching item writes to the same file name, so when several match, the
                    // last one written stays.
                    _history.SaveBaseRobotModel(robot.BaseRobotModelList, PathSave,
                        StringLookup.ResourceStrings.pZ0Ujplrmx(136) + Config.CfgModulArbitrage.NameSumMenuArbitrage +
                        StringLookup.ResourceStrings.pZ0Ujplrmx(124));
                }
            }
        }

        public List<RobotsItem> GetRobotItems()
        {
            // Returns a new empty list on each call.
            return new List<RobotsItem>();
        }

        public List<RobotsItem> GetRobotItemsForTest()
        {
            return new List<RobotsItem>();
        }

        public void Dispose()
        {

        }
    }
}
