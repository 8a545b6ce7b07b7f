/*
 * Plugs a portfolio rebalancing module into the host's main window. It builds a menu, adds two
 * robot items to the host's module list, and opens docked windows for balancing, a directory
 * catalog and money statistics, plus a modal manual transfer dialog. Execute must run first,
 * because it stores the main window in _main, which every window opener, Save and the statistics
 * handler cast back to MainWindow. Load and Save use the same file name, built from PathSave and
 * the balancing robot's name. Both also move the rebalance directory list and the statistic money
 * data between disk and static config.
 */
using DevExpress.Xpf.Docking;
using ModulRebalance.Config;
using ModulRebalance.Logic;
using ModulRebalance.View;
using ModulRebalance.View.StatisticMoney;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TerminalZenravo;
using static Adapter.Config.ConfigTermins;

namespace ModulRebalance
{
    /// <summary>
    /// Every field is held as object and cast where it is used, so a field given a different
    /// runtime type fails at the cast and not at the assignment.
    /// </summary>
    class ModRebalance : ModulSolution.Model.IPlugin
    {
        /// <summary>
        /// Stays null until Execute assigns it, so calling a window opener, Save or the statistics
        /// handler before Execute fails at the MainWindow cast.
        /// </summary>
        private object _main;
        private object _title;
        /// <summary>
        /// The menu titles also identify windows: Execute looks for them in the host's window list,
        /// and the window openers pass them to CheckOpenDocumentBool.
        /// </summary>
        private object _titleMenuRebalance;
        private object _titleMenuWallet;
        private object _titleMenuHandTransfer;
        private object _titleMenuStatisticMoney;
        private object _name;
        private object _description;
        /// <summary>
        /// There are two parameter sets and two robot items, one pair for balancing and one for
        /// statistics. They get the same description and version but different names, and Save uses
        /// the name to pick out only the balancing robot.
        /// </summary>
        private object strategyParams;
        private object strategyParamsStatisticMoney;
        private object _history;
        private object robotItem;
        private object robotItemStatisticMoney;
        /// <summary>
        /// Backs PathSave; Load, called from Execute, puts it in front of every file name, so the
        /// host has to set PathSave before Execute.
        /// </summary>
        string w;
        private object logicStatisticMoney;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModRebalance()
        {
            
            _title = "Script 'STAT PORTFEL'";
            _titleMenuRebalance = "Script 'STAT PORTFEL' Balancing";
            _titleMenuWallet = "Script 'STAT PORTFEL' Catalog";
            _titleMenuHandTransfer = "Script 'STAT PORTFEL' Manual Funds Transfer ";
            _titleMenuStatisticMoney = "Script 'STAT PORTFEL'_Balance";
            _name = "Script 'STAT PORTFEL'";
            _description = "Script 'STAT PORTFEL'";

            // Only created here; Execute fills in their fields before SetParamRobot or
            // SetParamStaisticMoney copies them into a robot item.
            strategyParams = new StrategyParams();

            logicStatisticMoney = new LogicStatisticMoney();
            _history = new History();
            strategyParamsStatisticMoney = new StrategyParams();
            // These instances live as long as the plugin. The same objects go into the host's
            // module list and into every window opened later, so all of them see one shared state.
            robotItem = new RobotsItem();
            robotItemStatisticMoney = new RobotsItem();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {

        }

        public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get => (string)_name; }

        public string Description { [MethodImpl(MethodImplOptions.NoInlining)] get => (string)_description; }

        public string Title { [MethodImpl(MethodImplOptions.NoInlining)] get => (string)_title; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Script GetScriptForTest() => null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<RobotsItem> GetRobotItemsForTest() => new List<RobotsItem>();

        /// <summary>
        /// Роботы модуля попадают в список программы в Execute (AddRobotItemToModulsRobotList)
        /// </summary>
        public List<RobotsItem> GetRobotItems() => new List<RobotsItem>();

        public string PathSave { [MethodImpl(MethodImplOptions.NoInlining)] get => w; [MethodImpl(MethodImplOptions.NoInlining)] set => w = value; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenuItem GetMenu()
        {
            MenuItem balanceTemp;
            // Four children are added in this order: catalog, balancing, manual transfer,
            // statistics. balanceTemp is reused for the second and fourth items, which works
            // because each item is added to table before the variable is reassigned.
            MenuItem table = new MenuItem { Header = _title, Foreground = new SolidColorBrush(Colors.Black) };
            MenuItem WalletTemp = new MenuItem { Header = _titleMenuWallet, Foreground = new SolidColorBrush(Colors.Black) };

            WalletTemp.Click += new RoutedEventHandler(MenuItemWallet_Click);
            table.Items.Add(WalletTemp);

            balanceTemp = new MenuItem { Header = _titleMenuRebalance, Foreground = new SolidColorBrush(Colors.Black) };
            balanceTemp.Click += new RoutedEventHandler(MenuItem_Click);
            table.Items.Add(balanceTemp);


            MenuItem HandTransfer = new MenuItem { Header = _titleMenuHandTransfer, Foreground = new SolidColorBrush(Colors.Black) };
            HandTransfer.Click += new RoutedEventHandler(MenuItemHadTransfer_Click);
            table.Items.Add(HandTransfer);

            balanceTemp = new MenuItem { Header = _titleMenuStatisticMoney, Foreground = new SolidColorBrush(Colors.Black) };
            balanceTemp.Click += new RoutedEventHandler(MenuItemStatisticMoney_Click);
            table.Items.Add(balanceTemp);

            return table;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Execute(object mainContainer)
        {
            // The order of steps matters. Parameters must be set before they are copied into the
            // robot items, _main before Load and the window openers, and Load must fill
            // BaseRobotModelList before the item joins the module list. Any exception is caught
            // and shown in a message box, and steps that already ran stay in effect.
            try
            {
                //записать в стратегию параметры
                ((StrategyParams)strategyParams).IsModul = true;
                ((StrategyParams)strategyParams).NameRobot = (string)_titleMenuRebalance;
                ((StrategyParams)strategyParams).Desription = (string)_description;
                ((StrategyParams)strategyParams).IsModul = true;
                ((StrategyParams)strategyParams).Author = "Лунатик";
                ((StrategyParams)strategyParams).Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                //записать в стратегию параметры статистики
                ((StrategyParams)strategyParamsStatisticMoney).IsModul = true;
                ((StrategyParams)strategyParamsStatisticMoney).NameRobot = (string)_titleMenuStatisticMoney;
                ((StrategyParams)strategyParamsStatisticMoney).Desription = (string)_description;
                ((StrategyParams)strategyParamsStatisticMoney).IsModul = true;
                ((StrategyParams)strategyParamsStatisticMoney).Author = "Лунатик";
                ((StrategyParams)strategyParamsStatisticMoney).Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                //Получить главное окно
                _main = (MainWindow)mainContainer;
                // Copies name, description, author and version into each robot's strategy; Save
                // later compares against the NameStratetgy set here.
                SetParamRobot((RobotsItem)robotItem);
                SetParamStaisticMoney((RobotsItem)robotItemStatisticMoney);

                //Запуск загрузки модуля
                Load();

                //добавление элемента робота в таблицу роботов модуля
                AddRobotItemToModulsRobotList();

                //Открыть формы, которые были открыты ранее
                if (((MainWindow)_main).GetWindow().Contains((string)_titleMenuRebalance))
                    WinRobot();
                // Only these three titles are checked, so the manual transfer dialog is not
                // reopened at startup.
                if (((MainWindow)_main).GetWindow().Contains((string)_titleMenuWallet))
                    WinWallet();
                if (((MainWindow)_main).GetWindow().Contains((string)_titleMenuStatisticMoney))
                    WinStatisticMoney();

                // Subscribed after the windows are restored, so it only helps with assembly loads
                // that happen after this point.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

                ((RobotsItem)robotItemStatisticMoney).Stratetgy.OnExecute += new StratetgyItem.Execute(Stratetgy_OnExecute);
            }
            catch { MessageBox.Show(("Перезагрузите компьютер, что бы настроить трейдеру" + (string)_title)); }
        }

        /// <summary>
        /// Each time the statistics robot's strategy fires OnExecute, the statistic money logic
        /// runs over all terminals. _main is already set by then, because Execute subscribes this
        /// handler as its last step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Stratetgy_OnExecute()
        {
            ((LogicStatisticMoney)logicStatisticMoney).Execute(((MainWindow)_main).AllTerminal);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MenuItemHadTransfer_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the dialog is closed, and the dialog gets the host's full
            // terminal collection.
            WindowhandTransfer windowHandTransfer = new WindowhandTransfer(((MainWindow)_main).AllTerminal);
            windowHandTransfer.ShowDialog();
        }

        #region Технические методы

        /// <summary>
        /// WinRobot calls this again before it builds a window, so the robot always carries the
        /// values from the current parameter set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetParamRobot(RobotsItem robot)
        {
            robot.Stratetgy.Version = ((StrategyParams)strategyParams).Version;
            robot.Stratetgy.Description = ((StrategyParams)strategyParams).Desription;
            robot.Stratetgy.Author = ((StrategyParams)strategyParams).Author;
            robot.Stratetgy.NameStratetgy = ((StrategyParams)strategyParams).NameRobot;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetParamStaisticMoney(RobotsItem robot)
        {
            //записать в стратегию параметры

            robot.Stratetgy.Version = ((StrategyParams)strategyParamsStatisticMoney).Version;
            robot.Stratetgy.Description = ((StrategyParams)strategyParamsStatisticMoney).Desription;
            robot.Stratetgy.Author = ((StrategyParams)strategyParamsStatisticMoney).Author;
            robot.Stratetgy.NameStratetgy = ((StrategyParams)strategyParamsStatisticMoney).NameRobot;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly[] appAssemblies;
            int appAssembliesIndex;

            // Fetch all assemblies
            appAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            // Scans the assemblies already loaded and compares FullName exactly, so a request that
            // differs in version, culture or key finds no match.
            for (appAssembliesIndex = 0; appAssembliesIndex < appAssemblies.Length; appAssembliesIndex++)
            {
                // Compare against resolved assemblie's name
                if (appAssemblies[appAssembliesIndex].FullName == args.Name)

                    // MATCH:
                    return appAssemblies[appAssembliesIndex]; // The current resolved assemblie
            }
            // Returning null tells the runtime that this handler could not supply the assembly.
            return null;
        }
        #endregion

        #region События меню Windows

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            WinRobot();
            // Marks the routed Click as handled so it does not bubble further up the menu tree.
            e.Handled = true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WinRobot()
        {
            RobotWindow a = null;

            //Открыть окно выбранного робота для управления и настройками и проверить открыта таблица роботов или нет.
            if (((MainWindow)_main).CheckOpenDocumentBool((string)_titleMenuRebalance))
            {
                SetParamRobot((RobotsItem)robotItem);
                // The window gets the shared robotItem and _history together with the host's
                // terminals, dispatcher and robot logic.
                a = new RobotWindow((RobotsItem)robotItem, ((MainWindow)_main).AllTerminal, PathSave,
                    ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (History)_history);
                ((MainWindow)_main).AddDockPanelModuls(a);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MenuItemStatisticMoney_Click(object sender, RoutedEventArgs e)
        {
            WinStatisticMoney();
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WinStatisticMoney()
        {
            WindowStatisticMoney b = null;

            // Follows the same pattern as WinRobot, but also passes in the shared
            // LogicStatisticMoney instance, which the OnExecute handler drives as well.
            if (((MainWindow)_main).CheckOpenDocumentBool((string)_titleMenuStatisticMoney))
            {
                b = new WindowStatisticMoney((RobotsItem)robotItemStatisticMoney, ((MainWindow)_main).AllTerminal, PathSave,
                    ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (History)_history, (LogicStatisticMoney)logicStatisticMoney);
                // программа находит открытое окно и открывает его снова при запуске по заголовку
                b.Caption = _titleMenuStatisticMoney;
                ((MainWindow)_main).AddDockPanelModuls(b);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MenuItemWallet_Click(object sender, RoutedEventArgs e)
        {
            WinWallet();
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WinWallet()
        {
            RebalanceDirectories a = null;

            if (((MainWindow)_main).CheckOpenDocumentBool((string)_titleMenuWallet))
            {
                // The catalog edits the static directory list, which Load replaces from disk and
                // Save writes back.
                a = new RebalanceDirectories(((MainWindow)_main).AllTerminal, CfgBelbeNor.ListRebalanceDirectory);
                a.Caption = _titleMenuWallet;
                ((MainWindow)_main).AddDockPanelModuls(a);
            }
        }
        #endregion


        /// <summary>
        /// Each call appends both items without checking for entries already there, so a second
        /// Execute would list each item twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddRobotItemToModulsRobotList()
        {
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItem);
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItemStatisticMoney);
        }

        #region Функции загрузки и сохранения данных
        //Загрузка робота


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load()
        {
            ((RobotsItem)robotItem).Stratetgy.Path = PathSave + "NameModulsRebalance-" + ((StrategyParams)strategyParams).NameRobot + ".mhs";

            ((RobotsItem)robotItem).BaseRobotModelList = ((History)_history).LoadBaseRobotModel(PathSave, "NameModulsRebalance-" + ((StrategyParams)strategyParams).NameRobot + ".mhs");

            // Each saved model is registered with the host logic together with the balancing
            // strategy and its own new LogicRebalance instance. For example, a PathSave of
            // "D:\Save\" gives the path "D:\Save\NameModulsRebalance-Script 'STAT PORTFEL'
            // Balancing.mhs".
            foreach (var item in ((RobotsItem)robotItem).BaseRobotModelList)
            {

                    ((MainWindow)_main).DataRobotsRobotSolution.Logic.AddEvenForModuls(item, ((RobotsItem)robotItem).Stratetgy, new LogicRebalance());

            }

            // Both static values are overwritten with whatever History loads, replacing anything
            // set before.
            CfgBelbeNor.ListRebalanceDirectory = ((History)_history).LoadDictionary(PathSave);
            CfgModulRebalance.StatMoney = ((History)_history).LoadStatMoney(PathSave, XmlHistory.FileStatMoney);
        }

        //Сохранение робота
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save()
        {
            RobotsItem temp;
            // Only list entries whose strategy name equals the balancing robot's name are saved.
            // The statistics item has a different name, so its models are not written.
            for (int i = 0; i < ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Count; i++)
            {
                if (((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList[i].Stratetgy.NameStratetgy == ((StrategyParams)strategyParams).NameRobot)
                {
                    temp = ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList[i];

                    RobotsItem robotItemTemp;
                    robotItemTemp = new RobotsItem();
                    // Trades are removed from the list that DeepClone returns, not from temp's
                    // list. If that result is not an ObservableCollection<BaseRobotModel>, the as
                    // cast gives null and nothing is saved for this entry.
                    robotItemTemp.BaseRobotModelList = DeepClone(temp.BaseRobotModelList) as ObservableCollection<BaseRobotModel>;

                    if (robotItemTemp.BaseRobotModelList != null)
                    {
                        foreach (var item in robotItemTemp.BaseRobotModelList)
                        {
                            // Walks backwards so RemoveAt does not shift entries not yet visited.
                            // With two flagged trades A and B, j=1 removes B and then j=0 removes
                            // A; a forward loop would skip B.
                            for (int j = item.TradeList.Count - 1; j >= 0; j--)
                            {
                                // Trades marked IsFirstInitializationDeal are left out of the
                                // saved file.
                                if (item.TradeList[j].IsFirstInitializationDeal)
                                {
                                    item.TradeList.RemoveAt(j);
                                }
                            }
                        }
                        ((History)_history).SaveBaseRobotModel(robotItemTemp.BaseRobotModelList, PathSave, "NameModulsRebalance-" + temp.Stratetgy.NameStratetgy + ".mhs");
                    }
                }
            }
            ((History)_history).SaveDictionary(CfgBelbeNor.ListRebalanceDirectory, PathSave);
            ((History)_history).SaveStatMoney(CfgModulRebalance.StatMoney, PathSave);
        }
#endregion
    }
}
