/*
 * Registers a risk-manager module with the host main window. Execute fills the strategy metadata,
 * copies it onto the module's robot item, and loads saved robot models from a folder under
 * PathSave. It registers each loaded model with the host logic through its own
 * LogicModulRiskManager, adds the item to the host's module list, and may open a dock window.
 * PathSave must be set before Execute, and Execute must run before a menu click or Save, because
 * both cast _main to MainWindow. Save writes the host's current models back to the same folder
 * layout, minus trades flagged IsFirstInitializationDeal.
 */
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulRiskManager.Config;
using ModulRiskManager.View;
using DralaTec;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TerminalZenravo;
using DralaTec.Model;
using ModulSolution.View;
using Adapter;
using Adapter.Config;
using ModulRiskManager.Logic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using BelbeNor.CommonSettings;

namespace ModulRiskManager
{
    class ModRiskManager : IPlugin
    {
        /// <summary>
        /// All state is held as object and cast at each use. _main stays null until Execute assigns
        /// it, so any member access through it throws before then.
        /// </summary>
        private object _main;
        private object _title = "ModuleRiskManager";
        private object _name = "ModuleRiskManager";
        private object _description = "Модуль стопов";
        private object strategyParams;
        private object _history;
        private object robotItem;
        public string Name => (string)_name;

        public Version Version => new Version(1, 0, 0, 0);

        public string Description => (string)_description;

        public string Title => (string)_title;

        private string _pathSave;
        public string PathSave {
            get { return _pathSave; }
            set { _pathSave = value; }
        }

        public ModRiskManager()
        {
            strategyParams = new StrategyParams();
            robotItem = new RobotsItem();
            _history = new History();
        }

        /// <summary>
        /// The Click handler is attached to the top-level item mi. MenuItem.Click is a bubbling
        /// routed event, so clicks on either child item also reach MenuItem_Click.
        /// </summary>
        public MenuItem GetMenu()
        {
            MenuItem mi = new MenuItem();
           mi.Header = _title;
           mi.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

            var MenuRobotSettings = new MenuItem();
            MenuRobotSettings = new MenuItem();
            MenuRobotSettings.Header = CfgModulRm.MenuRiskManager;
            mi.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            mi.Click += MenuItem_Click;
            mi.Items.Add(MenuRobotSettings);

            MenuRobotSettings = new MenuItem();
            MenuRobotSettings.Header = CfgModulRm.MenuInfoWindow;
            MenuRobotSettings.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            mi.Items.Add(MenuRobotSettings);
            return mi;
        }

        /// <summary>
        /// The order matters. Metadata is set before SetParamRobot copies it, _main is set before
        /// Load uses it, and the item is added to ModulsItemList after Load has filled its models.
        /// Any exception skips the remaining steps, including the AssemblyResolve hook, and only
        /// shows a message box.
        /// </summary>
        public void Execute(object mainContainer)
        {
            try
            {
                ((StrategyParams)strategyParams).IsModul = true;
                ((StrategyParams)strategyParams).NameRobot = CfgModulRm.MenuRiskManager;
                ((StrategyParams)strategyParams).Desription = (string)_description;
                ((StrategyParams)strategyParams).Author = "Author";
                ((StrategyParams)strategyParams).Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                _main = ((MainWindow)mainContainer);
                SetParamRobot((RobotsItem)robotItem);
                Load();
                AddRobotItemToModulsRobotList();
                // The window is opened here only when the host's GetWindow result contains the
                // module's menu name.
                if (((MainWindow)_main).GetWindow().Contains(CfgModulRm.MenuRiskManager))
                {
                    ((MainWindow)_main).AddDockPanelModuls(new RobotWindow((RobotsItem)robotItem, ((MainWindow)_main).AllTerminal, PathSave, ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (History)_history));
                }
                CfgModulRm.MainSetting = ((MainWindow)_main).AllTerminal.MainSettings;
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }
            catch
            {
                MessageBox.Show("Рисковый менеджер: " + _title);
            }
        }

        private void SetParamRobot(RobotsItem robot)
        {
            robot.Stratetgy.NameStratetgy = ((StrategyParams)strategyParams).NameRobot;
            robot.Stratetgy.Author = ((StrategyParams)strategyParams).Author;
            robot.Stratetgy.Version = ((StrategyParams)strategyParams).Version;
            robot.Stratetgy.Description = ((StrategyParams)strategyParams).Desription;
        }

        /// <summary>
        /// Matches the requested name against the FullName of every loaded assembly, exactly and
        /// case-sensitively. A request differing in any part of the full name, such as version,
        /// finds nothing. Returning null lets the runtime report the load failure as usual.
        /// </summary>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {           
            System.Reflection.Assembly[] ass = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < ass.Length; i++)
            {
                if (ass[i].FullName == args.Name)
                {
                    return ass[i];
                }
            }
            return null;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // A new RobotWindow is built only when CheckOpenDocumentBool returns true. Setting
            // Handled stops the routed Click from bubbling further.
            if (((MainWindow)_main).CheckOpenDocumentBool(CfgModulRm.MenuRiskManager))
            {
                SetParamRobot((RobotsItem)robotItem);
                ((MainWindow)_main).AddDockPanelModuls(new RobotWindow((RobotsItem)robotItem, ((MainWindow)_main).AllTerminal, PathSave, ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (History)_history));
            }
            e.Handled = true;
        }


        private void AddRobotItemToModulsRobotList()
        {
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItem);
        }

        /// <summary>
        /// With PathSave "Data", models are read from "Data\&lt;NameRobot&gt;\StratObrab\". Save
        /// writes them back to the same relative folder.
        /// </summary>
        public void Load()
        {
            ((RobotsItem)robotItem).Stratetgy.Path = PathSave + "\\" + ((StrategyParams)strategyParams).NameRobot + "\\StratObrab\\";
            ((RobotsItem)robotItem).BaseRobotModelList = ((History)_history).LoadBaseRobotModel(PathSave, "\\" + ((StrategyParams)strategyParams).NameRobot + "\\StratObrab\\");
            // Each model gets its own LogicModulRiskManager instance, so per-model logic state is
            // not shared.
            foreach (var obj in ((RobotsItem)robotItem).BaseRobotModelList)
            {
                ((MainWindow)_main).DataRobotsRobotSolution.Logic.AddEvenForModuls(obj, ((RobotsItem)robotItem).Stratetgy, new LogicModulRiskManager());
            }
        }

        /// <summary>
        /// Only module list entries whose strategy name equals this module's NameRobot are saved.
        /// Several matching entries would each write to the same folder in turn.
        /// </summary>
        public void Save()
        {
            foreach (var robot in ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList)
            {
                if (robot.Stratetgy.NameStratetgy == ((StrategyParams)strategyParams).NameRobot)
                {
                    // This local shadows the robotItem field. Working on a deep clone keeps the
                    // trade removal below from touching the live models the host is using.
                    RobotsItem robotItem = new RobotsItem(); 
                    robotItem.BaseRobotModelList = Adapter.Config.ConfigTermins.DeepClone(robot.BaseRobotModelList) as ObservableCollection<BaseRobotModel>;
                    // A failed clone, or one that is not an ObservableCollection<BaseRobotModel>,
                    // is skipped and nothing is written for that entry.
                    if (robotItem.BaseRobotModelList == null)
                        continue;
                    foreach (var item in robotItem.BaseRobotModelList)
                    {
                        // The loop walks backwards so that RemoveAt does not shift unvisited
                        // entries. With three trades it checks indices 2, 1 and then 0, and
                        // removing index 1 only moves the already-checked index 2.
                        int tradesOpenCount = item.TradeList.Count-1;
                        while (tradesOpenCount >= 0)
                        {
                            if(item.TradeList[tradesOpenCount].IsFirstInitializationDeal)
                                item.TradeList.RemoveAt(tradesOpenCount);
                            tradesOpenCount--;
                        }
                    }
                    ((History)_history).SaveBaseRobotModel(robotItem.BaseRobotModelList, PathSave, "\\" + robot.Stratetgy.NameStratetgy + "\\StratObrab\\");
                }
            }
        }

        /// <summary>
        /// Returns a fresh empty list on each call. The module's item reaches the host through
        /// ModulsItemList in Execute, not through this method.
        /// </summary>
        public List<RobotsItem> GetRobotItems()
        {
            return new List<RobotsItem>();
        }

        public List<RobotsItem> GetRobotItemsForTest()
        {
            return new List<RobotsItem>();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns null, so a caller must handle the absence of a test script.
        /// </summary>
        public Script GetScriptForTest()
        {
            return null;
        }
    }
}
