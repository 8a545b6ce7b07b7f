/*
 * Adds a trading-terminal module with a menu whose entries open docked windows for copying deals,
 * setting or resetting positions, the EldaTro robot, account groups and a summary. Execute must
 * receive a MainWindow, and it reads PathSave, so PathSave should be set first. Execute fills the
 * strategy parameters, loads robot models and account groups from XML history files under
 * PathSave, and hooks each loaded model into the host's robot logic. It then adds the copy-deals
 * and set/reset robot items to the host's module list. Save finds those items again by strategy
 * name and writes deep copies without initialization trades.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModulSolution;
using DralaTec;
using DralaTec.Model;
using TerminalZenravo;
using System.Windows.Controls;
using System.Windows.Media;
using ModulSolution.Model;
using ModulSolution.Logic;
using ModulEldaTro.Config;
using ModulEldaTro.View;
using ModEldaTro.View;
using ModulEldaTro.Logic;
using System.Xml.Serialization;
using System.IO;
using Adapter.Config;
using DevExpress.Xpf.Docking;
using DralaTec.Model.OrderAndStopOrderModels;
using ModulEldaTro.DataProviderPivodDu;
using System.Reflection;
using System.Windows;

namespace ModulEldaTro
{
    /// <summary>
    /// Every field is typed object and cast at each use. The constructor sets each field to the
    /// concrete type that later casts expect, so a field set to another type would throw
    /// InvalidCastException at its first cast.
    /// </summary>
    class ModEldaTro : IPlugin
    {
        /// <summary>
        /// Stays null until Execute runs, so the menu handlers, Load and Save depend on Execute
        /// having stored the host window here.
        /// </summary>
        private object _main;
        private object _title;
        private object _name;
        private object _description;
        private object strategyParams;
        /// <summary>
        /// The same DataEldaTro instance is passed to the copy-deals and account-group windows, so
        /// their edits land in the object whose AccountGroupModels Save writes out.
        /// </summary>
        public object DataEldatro;
        private object _history;
        /// <summary>
        /// The set/reset and copy-deals items are appended to the host's module list.
        /// robotItemEldaTro is only renamed and is never appended.
        /// </summary>
        private object robotItemSetResetPostion;
        private object robotItemCopyDeals;
        private object robotItemEldaTro;

        public string Name
        {
            get { return (string)this._name; }
        }

        public Version Version
        {
            // Fixed plugin version, separate from the assembly version that Execute writes into
            // the strategy parameters.
            get { return new Version("1.0.0.4"); }
        }

        public string Description
        {
            get
            {
                return (string)this._description;
            }
        }

        public string Title
        {
            get
            {
                return (string)this._title;
            }
        }

        /// <summary>
        /// Stratetgy.Path is built by plain concatenation of this value and a file name, so no
        /// separator is inserted between them.
        /// </summary>
        string pathSave;

        /// <summary>
        /// Путь к папке к блоку 
        /// </summary>
        public string PathSave
        {
            get { return pathSave; }
            set { pathSave = value; }
        }

        /// <summary>
        /// Builds the module menu with five entries. Each entry's handler marks the click handled
        /// so it does not bubble to parent items.
        /// </summary>
        public MenuItem GetMenu()
        {
            MenuItem itemModulPrivDu = new MenuItem();
            // The header is the _title object; WPF's Header property accepts any object, and here
            // it holds the title string.
            itemModulPrivDu.Header = _title;
            itemModulPrivDu.Foreground = new SolidColorBrush(Colors.Black);

            MenuItem itemCopyDeals = new MenuItem();
            // The item created on the line above is replaced at once. The variable is reused for
            // all five entries.
            itemCopyDeals = new MenuItem();
            itemCopyDeals.Header = CfgModulEldaTro.NameSumMenuCopyDeals;
            itemCopyDeals.Foreground = new SolidColorBrush(Colors.Black);
            itemCopyDeals.Click += new RoutedEventHandler(MenuItemCopyDeals_Click);
            itemModulPrivDu.Items.Add(itemCopyDeals);

            itemCopyDeals = new MenuItem();
            itemCopyDeals.Header = CfgModulEldaTro.NameMenuEldaTro;
            itemCopyDeals.Foreground = new SolidColorBrush(Colors.Black);
            itemCopyDeals.Click += new RoutedEventHandler(MenuItemNameSumMenuEldaTro_Click);
            itemModulPrivDu.Items.Add(itemCopyDeals);

            itemCopyDeals = new MenuItem();
            itemCopyDeals.Header = CfgModulEldaTro.NameSumMenuSetResetPostion;
            itemCopyDeals.Foreground = new SolidColorBrush(Colors.Black);
            itemCopyDeals.Click += new RoutedEventHandler(MenuItemNameSumMenuSetResetPosition_Click);
            itemModulPrivDu.Items.Add(itemCopyDeals);

            itemCopyDeals = new MenuItem();
            itemCopyDeals.Header = CfgModulEldaTro.NameSumMenuGroupAccounts;
            itemCopyDeals.Foreground = new SolidColorBrush(Colors.Black);
            itemCopyDeals.Click += new RoutedEventHandler(MenuItemAccountGroup_Click);
            itemModulPrivDu.Items.Add(itemCopyDeals);

            itemCopyDeals = new MenuItem();
            itemCopyDeals.Header = CfgModulEldaTro.NameSumMenuSummonary;
            itemCopyDeals.Foreground = new SolidColorBrush(Colors.Black);
            itemCopyDeals.Click += new RoutedEventHandler(MenuItemSumMenuSummonar_Click);
            itemModulPrivDu.Items.Add(itemCopyDeals);
            return itemModulPrivDu;
        }

        /// <summary>
        /// The order matters: the strategy parameters are filled before SetParamRobot* copies
        /// Author and Version from them, and _main is stored before Load and the window openers
        /// cast it. Any exception, including a failed MainWindow cast, shows the message box and
        /// skips the remaining steps, including the AssemblyResolve hook.
        /// </summary>
        public void Execute(Object mainContainer)
        {
            try
            {
                ((StrategyParams)strategyParams).IsModul = true;
                ((StrategyParams)strategyParams).NameRobot = Title;
                ((StrategyParams)strategyParams).Desription = (string)_description;
                ((StrategyParams)strategyParams).IsModul = true;
                ((StrategyParams)strategyParams).Author = "ETS";
                ((StrategyParams)strategyParams).Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                _main = (MainWindow)mainContainer;

                SetParamRobotCopyDeals((RobotsItem)robotItemCopyDeals);
                SetParamRobotSetResetPostion((RobotsItem)robotItemSetResetPostion);
                Load();
                AddRobotItemToModulsRobotList();

                // Reopens a window only when its configured name appears in the host's GetWindow()
                // result. The account-groups window is not checked here.
                if (((MainWindow)_main).GetWindow().Contains(CfgModulEldaTro.NameMenuEldaTro))
                {
                    OpenMenuItemEldaTro();
                }

                if (((MainWindow)_main).GetWindow().Contains(CfgModulEldaTro.NameSumMenuCopyDeals))
                {
                    OpenMenuItemCopyDeals();
                }

                if (((MainWindow)_main).GetWindow().Contains(CfgModulEldaTro.NameSumMenuSetResetPostion))
                {
                    OpenMenuItemSetResetPostion();
                }

                if (((MainWindow)_main).GetWindow().Contains(CfgModulEldaTro.NameSumMenuSummonary))
                {
                    OpenMenuItemSumMenuSummonar();
                }

                // Added only after every earlier step succeeds, and each successful Execute call
                // adds one more handler.
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            }
            catch
            {
                MessageBox.Show("Не смогли открыть экземпляр модуля: " + _title);
            }
        }

        /// <summary>
        /// There is no test script, so the result is null.
        /// </summary>
        public DralaTec.Script GetScriptForTest()
        {
            return null;
        }

        private void SetParamRobotCopyDeals(RobotsItem robot)
        {
            // Only the name, author and version are set here; the strategy's other settings keep
            // their defaults.
            robot.Stratetgy.NameStratetgy = CfgModulEldaTro.NameSumMenuCopyDeals;
            robot.Stratetgy.Author = ((StrategyParams)strategyParams).Author;
            robot.Stratetgy.Version = ((StrategyParams)strategyParams).Version;
        }

        private void SetParamRobotSetResetPostion(RobotsItem robot)
        {
            // Reads a saved strategy from PathSave but copies only its ColumnDetails. The name,
            // author and version come from the config and the strategy parameters instead.
            StratetgyItem strategy = ((History)_history).LoadParamStratetgySetResetPostion(this.PathSave);
            robot.Stratetgy.ColumnDetails = strategy.ColumnDetails;

            robot.Stratetgy.NameStratetgy = CfgModulEldaTro.NameSumMenuSetResetPostion;
            robot.Stratetgy.Author = ((StrategyParams)strategyParams).Author;
            robot.Stratetgy.Version = ((StrategyParams)strategyParams).Version;
        }


        /// <summary>
        /// Satisfies a failed assembly load with an assembly already in the domain, but only when
        /// its FullName string equals the requested name exactly, so version, culture and key token
        /// must all match. With no match it returns null and the runtime reports the load as
        /// failed.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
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

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Opens or focuses nothing beyond what OpenMenuItemAccountGroup does; Handled stops the
        /// routed click from reaching the parent menu item.
        /// </summary>
        private void MenuItemAccountGroup_Click(object sender, RoutedEventArgs e)
        {
            OpenMenuItemAccountGroup();

            e.Handled = true;
        }

        private void OpenMenuItemAccountGroup()
        {
            AccountGroupsWin GroupsAccontsWindow;

            // A window is created and docked only when the host's CheckOpenDocumentBool returns
            // true for this name; otherwise the call does nothing.
            if (((MainWindow)_main).CheckOpenDocumentBool(CfgModulEldaTro.NameSumMenuGroupAccounts))
            {
                GroupsAccontsWindow = new AccountGroupsWin((MainWindow)_main, (DataEldaTro)DataEldatro);

                ((MainWindow)_main).AddDockPanelModuls(GroupsAccontsWindow);
            }
        }

        private void MenuItemCopyDeals_Click(object sender, RoutedEventArgs e)
        {
            OpenMenuItemCopyDeals();

            e.Handled = true;
        }

        private void OpenMenuItemCopyDeals()
        {
            RobotWindow MenuRobotWindow;

            if (((MainWindow)_main).CheckOpenDocumentBool(CfgModulEldaTro.NameSumMenuCopyDeals))
            {
                ((RobotsItem)robotItemCopyDeals).Stratetgy.NameStratetgy = CfgModulEldaTro.NameSumMenuCopyDeals;

                // Passes the same RobotsItem instance that sits in the host's module list, so
                // robot models changed through this window are the ones Save later clones and
                // writes.
                MenuRobotWindow = new RobotWindow((RobotsItem)robotItemCopyDeals, ((MainWindow)_main).AllTerminal, PathSave, ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (History)_history, (DataEldaTro)this.DataEldatro);

                ((MainWindow)_main).AddDockPanelModuls(MenuRobotWindow);
            }
        }

        private void MenuItemNameSumMenuSetResetPosition_Click(object sender, RoutedEventArgs e)
        {
            OpenMenuItemSetResetPostion();

            e.Handled = true;
        }

        private void OpenMenuItemSetResetPostion()
        {
            SetResetPostionWindow menuSetResetPosition;

            if (((MainWindow)_main).CheckOpenDocumentBool(CfgModulEldaTro.NameSumMenuSetResetPostion))
            {
                ((RobotsItem)robotItemSetResetPostion).Stratetgy.NameStratetgy = CfgModulEldaTro.NameSumMenuSetResetPostion;

                // Receives the shared robot item and history, but not DataEldaTro.
                menuSetResetPosition = new SetResetPostionWindow((RobotsItem)robotItemSetResetPostion, ((MainWindow)_main).AllTerminal, PathSave, ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (History)_history);

                ((MainWindow)_main).AddDockPanelModuls(menuSetResetPosition);
            }
        }

        private void MenuItemNameSumMenuEldaTro_Click(object sender, RoutedEventArgs e)
        {
            OpenMenuItemEldaTro();

            e.Handled = true;
        }

        private void OpenMenuItemEldaTro()
        {
            RobotWindowPrivod menuEldaTro;
            if (((MainWindow)_main).CheckOpenDocumentBool(CfgModulEldaTro.NameMenuEldaTro))
            {
                ((RobotsItem)robotItemEldaTro).Stratetgy.NameStratetgy = CfgModulEldaTro.NameMenuEldaTro;

                // Unlike the other windows, this one gets neither the robot item nor the history
                // object. Setting the name above only affects robotItemEldaTro, which is never
                // added to the module list.
                menuEldaTro = new RobotWindowPrivod(((MainWindow)_main).AllTerminal, PathSave, ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher);

                ((MainWindow)_main).AddDockPanelModuls(menuEldaTro);
            }
        }

        private void MenuItemSumMenuSummonar_Click(object sender, RoutedEventArgs e)
        {

            OpenMenuItemSumMenuSummonar();

            e.Handled = true;
        }

        private void OpenMenuItemSumMenuSummonar()
        {
            Summonary menuSummMenu;

            if (((MainWindow)_main).CheckOpenDocumentBool(CfgModulEldaTro.NameSumMenuSummonary))
            {
                // The summary window receives only the terminal collection.
                menuSummMenu = new Summonary(((MainWindow)_main).AllTerminal);

                ((MainWindow)_main).AddDockPanelModuls(menuSummMenu);
            }
        }

        /// <summary>
        /// Each call appends both items; nothing checks whether they are already present, so a
        /// second call leaves duplicates.
        /// </summary>
        private void AddRobotItemToModulsRobotList()
        {
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItemCopyDeals);
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItemSetResetPostion);
        }

        /// <summary>
        /// Загузка настроек из Config.History
        /// </summary>
        public void Load()
        {
            ((DataEldaTro)this.DataEldatro).AccountGroupModels = ((History)this._history).LoadAccountGroupModel(PathSave, (string)ModulEldaTro.Config.XmlHistory.FileAccountGroup);

            ((RobotsItem)robotItemCopyDeals).Stratetgy.Path = PathSave + ModulEldaTro.Config.XmlHistory.FileRobotsCopyDeal;

            ((RobotsItem)robotItemCopyDeals).BaseRobotModelList = ((History)this._history).LoadBaseRobotModel(PathSave, (string)ModulEldaTro.Config.XmlHistory.FileRobotsCopyDeal);

            // Every loaded model is registered with the host logic along with its own new
            // LogicCopyDeals instance; an empty list registers nothing.
            foreach (BaseRobotModel bmodelCopyDeals in ((RobotsItem)robotItemCopyDeals).BaseRobotModelList)
            {
                ((MainWindow)_main).DataRobotsRobotSolution.Logic.AddEvenForModuls(bmodelCopyDeals, ((RobotsItem)robotItemCopyDeals).Stratetgy, new LogicCopyDeals());
            }

            ((RobotsItem)robotItemSetResetPostion).Stratetgy.Path = PathSave + ModulEldaTro.Config.XmlHistory.FileSetResetPostion;

            ((RobotsItem)robotItemSetResetPostion).BaseRobotModelList = ((History)this._history).LoadSetResetPostion(PathSave, (string)ModulEldaTro.Config.XmlHistory.FileSetResetPostion);

            // Same registration as above, with a new LogicSetResetPosition per model.
            foreach (BaseRobotModel bmodelSetResetPostion in ((RobotsItem)robotItemSetResetPostion).BaseRobotModelList)
            {
                ((MainWindow)_main).DataRobotsRobotSolution.Logic.AddEvenForModuls(bmodelSetResetPostion, ((RobotsItem)robotItemSetResetPostion).Stratetgy, new LogicSetResetPosition());
            }
        }

        /// <summary>
        /// Сохранения даннных для их загрузки в будущем
        /// </summary>
        public void Save()
        {
            ((History)this._history).SaveAccountGroupModel(((DataEldaTro)DataEldatro).AccountGroupModels, PathSave, (string)ModulEldaTro.Config.XmlHistory.FileAccountGroup);

            ((History)this._history).SaveStrategyParamSetResetPostion(((RobotsItem)robotItemSetResetPostion).Stratetgy, PathSave, (string)ModulEldaTro.Config.XmlHistory.FileStrategyParamSetResetPostion);

            // Walks every item in the host's module list, not only this module's two. Only items
            // whose strategy name matches one of the two config names are written, and each match
            // overwrites the same file, so with duplicates the last one wins.
            for (int i = 0; i < ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Count; i++)
            {
                RobotsItem robotItemCopyDeal = ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList[i];
                if (robotItemCopyDeal.Stratetgy.NameStratetgy == CfgModulEldaTro.NameSumMenuCopyDeals)
                {
                    ModulSolution.Model.RobotsItem robotTest = new ModulSolution.Model.RobotsItem();
                    // The deep clone lets the trade removal below leave the live list untouched.
                    // If the clone is not an ObservableCollection<BaseRobotModel>, the as-cast
                    // gives null and nothing is written for this item.
                    robotTest.BaseRobotModelList = ConfigTermins.DeepClone(robotItemCopyDeal.BaseRobotModelList) as System.Collections.ObjectModel.ObservableCollection<DralaTec.Model.BaseRobotModel>;
                    if (robotTest.BaseRobotModelList != null)
                    {
                        foreach (BaseRobotModel bmodel in robotTest.BaseRobotModelList)
                        {
                            // Runs backwards so RemoveAt does not shift entries not yet visited.
                            // Example: with three trades where indexes 0 and 1 are flagged, j=2
                            // keeps its trade, j=1 and j=0 remove theirs, and only the original
                            // third trade remains.
                            for (int j = bmodel.TradeList.Count - 1; j >= 0; j--)
                            {
                                if (bmodel.TradeList[j].IsFirstInitializationDeal)
                                {
                                    bmodel.TradeList.RemoveAt(j);
                                }
                            }
                        }

                        ((History)this._history).SaveBaseRobotModel(robotTest.BaseRobotModelList, PathSave, (string)ModulEldaTro.Config.XmlHistory.FileRobotsCopyDeal);
                    }
                }
                // A separate if rather than else-if; an item matches both blocks only if the two
                // config names are equal.
                if (robotItemCopyDeal.Stratetgy.NameStratetgy == CfgModulEldaTro.NameSumMenuSetResetPostion)
                {
                    ModulSolution.Model.RobotsItem robotTest = new ModulSolution.Model.RobotsItem();
                    robotTest.BaseRobotModelList = ConfigTermins.DeepClone(robotItemCopyDeal.BaseRobotModelList) as System.Collections.ObjectModel.ObservableCollection<DralaTec.Model.BaseRobotModel>;
                    if (robotTest.BaseRobotModelList != null)
                    {
                        foreach (BaseRobotModel bmodel in robotTest.BaseRobotModelList)
                        {
                            for (int j = bmodel.TradeList.Count - 1; j >= 0; j--)
                            {
                                if (bmodel.TradeList[j].IsFirstInitializationDeal)
                                {
                                    bmodel.TradeList.RemoveAt(j);
                                }
                            }
                        }

                        ((History)this._history).SaveSetResetPostion(robotTest.BaseRobotModelList, PathSave, (string)ModulEldaTro.Config.XmlHistory.FileSetResetPostion);
                    }
                }
            }
        }

        /// <summary>
        /// Роботы модуля уже в списке модулей (AddRobotItemToModulsRobotList), программа их не добавляет
        /// </summary>
        public List<RobotsItem> GetRobotItems()
        {
            // Returns a new empty list on every call, so the host adds nothing through this path.
            return new List<RobotsItem>();
        }

        /// <summary>
        /// No robots are offered for testing.
        /// </summary>
        public List<RobotsItem> GetRobotItemsForTest()
        {
            return new List<RobotsItem>();
        }

        /// <summary>
        /// Вызывается при закрытии терминала
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Creates the concrete objects that the casts expect. PathSave and _main stay null until
        /// the host sets the path and calls Execute.
        /// </summary>
        public ModEldaTro()
        {
            _title = "EldaTro";
            _name = "ModulEldaTro";
            _description = "EldaTro module";
            strategyParams = new StrategyParams();
            DataEldatro = new DataEldaTro();
            _history = new History();
            robotItemSetResetPostion = new RobotsItem();
            robotItemCopyDeals = new RobotsItem();
            robotItemEldaTro = new RobotsItem();
        }
    }
}
