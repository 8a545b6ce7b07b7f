/*
 * Plugs a candle-pattern trading robot into the terminal's plugin host. The constructor builds the
 * shared state. Execute receives the MainWindow, fills the strategy item, loads saved patterns and
 * robot models from pathSave, and registers the item in the terminal's module list and folder
 * list. It then reopens each module window whose key the terminal's window list contains. The
 * robot window, the pattern window and the pattern loading all share one DataModulLevelCandle
 * instance. Pattern renames and removals raised by StataticDataPattern are pushed into the stored
 * robot models, and Save writes models and patterns back under pathSave.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DralaTec;
using DralaTec.Model;
using ModulSolution.Model;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using ModulLevelCandle;
using ModulLevelCandle.Data;
using ModulLevelCandle.Config;
using ModulLevelCandle.View;
using System.Reflection;
using ModulSolution.Logic;
using ModulLevelCandle.UserControls;
using TerminalZenravo;
using Resources;
using App.Startup;
using CandlePatternAnalysis;
using CandlePatternTrading;

namespace StrategyPlugin
{
    /// <summary>
    /// Класс модуля торгового робота
    /// </summary>
    class RobotPlugin : IPlugin
    {
        /// <summary>
        /// Set only in Execute, so every member that reads it (menu handlers, LoadRobotModels,
        /// Save, the pattern event handlers) works only after Execute has assigned it.
        /// </summary>
        private MainWindow _terminal;
        private readonly string TITLE;
        private readonly string NAME;
        private readonly string DESCRIPTION;
        private StrategyParams _paramsRobot;
        private History history;
        /// <summary>
        /// The single robot item this plugin owns; Execute adds this same instance to the
        /// terminal's module list and to the strategy folder, and GetRobotItemsForTest returns it.
        /// </summary>
        private RobotsItem _robotsItem;
        private InstanceLogicModCandleLevel _instanceLogic;
        /// <summary>
        /// Null until PathSave is set; its value when Execute and Save run decides where patterns
        /// and robot models are read from and written to.
        /// </summary>
        private string pathSave;
        /// <summary>
        /// One shared data object handed to both module windows and filled by loadHistory, so both
        /// windows see the same pattern list.
        /// </summary>
        private DataModulLevelCandle dataModulCandleLevelSniffer;

        public RobotPlugin()
        {
            // Runs before any LocalizedStrings lookup in this constructor.
            Bootstrapper.Warmup();

            TITLE = LocalizedStrings.Messages.GetString(168);
            NAME = LocalizedStrings.Messages.GetString(210);
            DESCRIPTION = LocalizedStrings.Messages.GetString(246);
            _paramsRobot = new StrategyParams();
            history = new History();
            _robotsItem = new RobotsItem();
            _instanceLogic = new InstanceLogicModCandleLevel();
            dataModulCandleLevelSniffer = new DataModulLevelCandle();
        }

        public string Name { get { return NAME; } }
        public string GetDescription() { return DESCRIPTION; }
        public string Title { get { return TITLE; } }
        public string PathSave { get => pathSave; set => pathSave = value; }

        public MenuItem GetMenu()
        {
            MenuItem menu = new MenuItem();

            menu.Header = ResourceKeys.FifthKey;
            menu.Foreground = new SolidColorBrush(Colors.Black);

            MenuItem item = new MenuItem();

            item.Header = ResourceKeys.SixthKey;
            item.Foreground = new SolidColorBrush(Colors.Black);
            // Both menu handlers mark the routed event as handled so the click stops on its item
            // and does not travel further up the menu route.
            item.Click += OpenDocumentClick;
            menu.Items.Add(item);

            item = new MenuItem();

            item.Header = ResourceKeys.SeventhKey;
            item.Foreground = new SolidColorBrush(Colors.Black);
            item.Click += CreatePatternWindowClick;
            menu.Items.Add(item);

            return menu;
        }
        public void Execute(object obj)
        {
            try
            {
                // The parameters are filled before createStratetgyItemRobot, because it copies
                // Author, Version and Description from them, and NameRobot is later used to build
                // file names and to find this robot in the module list.
                _paramsRobot.IsModul = true;

                _paramsRobot.NameRobot = (string)ResourceKeys.SixthKey;
                _paramsRobot.Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                _paramsRobot.Desription = DESCRIPTION;
                _paramsRobot.Author = LocalizedStrings.Messages.GetString(0);

                _terminal = (MainWindow)obj;

                // The steps below run in a fixed order: loading and window creation need _terminal
                // and the filled strategy item, and AddControlRobotForRobotWindow puts _robotsItem
                // in the module list that the pattern handlers and Save search by name.
                createStratetgyItemRobot(_robotsItem);

                loadHistory();

                LoadRobotModels();

                AddControlRobotForRobotWindow();

                if (_terminal.GetWindow().Contains((string)ResourceKeys.SixthKey))
                {
                    OpenDocument();
                }

                if (_terminal.GetWindow().Contains((string)ResourceKeys.SeventhKey))
                {
                    CreatePatternWindow();
                }

                // Subscribed only after the item is in the module list, so a rename or removal
                // raised later can find it.
                StataticDataPattern.OnChangeNamePatterns += ChangeNamePattrens;

                StataticDataPattern.OnRemovePatterns += RemovePattrensByName;

                StratetgyListFolder stratetgyListFolder = new StratetgyListFolder();

                stratetgyListFolder.Name = String.Concat(LocalizedStrings.Messages.GetString(26), TITLE);

                stratetgyListFolder.StratetgyItemsList = new ObservableCollection<StratetgyItem>()
                {
                    _robotsItem.Stratetgy
                };

                _terminal.DataRobotsRobotSolution.StratetgyModulsFolderList.Add(stratetgyListFolder);

                // If any earlier step throws, the remaining steps, including this registration,
                // are skipped and only the message below is shown.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyHelperResolveEventHandler);
            }
            catch
            {
                MessageBox.Show(LocalizedStrings.Messages.GetString(46) + TITLE);
            }
        }

        /// <summary>
        /// Copies the name and metadata from _paramsRobot onto the item's strategy and attaches the
        /// shared logic instance; OpenDocument calls it again before each window is built.
        /// </summary>
        private void createStratetgyItemRobot(RobotsItem robotsItem)
        {
            StratetgyItem stratetgyItemRobot = robotsItem.Stratetgy;

            stratetgyItemRobot.NameStratetgy = (string)ResourceKeys.SixthKey;
            stratetgyItemRobot.Author = _paramsRobot.Author;
            stratetgyItemRobot.Version = _paramsRobot.Version;
            stratetgyItemRobot.Description = _paramsRobot.Desription;
            stratetgyItemRobot.InstanceModLogic = _instanceLogic;
            stratetgyItemRobot.TypeStratetgy = Adapter.Config.ConfigTermins.TypeStratetgyScript;
            stratetgyItemRobot.IsModul = true;
        }

        /// <summary>
        /// Answers an assembly lookup by returning an already loaded assembly whose full name
        /// matches the requested name exactly, or null so that resolution fails normally.
        /// </summary>
        private Assembly MyHelperResolveEventHandler(object sender, ResolveEventArgs args) 
        {
            Assembly[] list = AppDomain.CurrentDomain.GetAssemblies();

            for (int i = 0;i< list.Length;i++)
            {
                if(list[i].FullName == args.Name)
                {
                    return list[i];
                }
            }
            return null;
        }

        private void OpenDocumentClick(object sender, RoutedEventArgs routedEventArgs)
        {
            OpenDocument();
            routedEventArgs.Handled = true;
        }
        private void OpenDocument()
        {
            // A new robot window is created and docked only when the terminal's check for this key
            // returns true.
            if (_terminal.CheckOpenDocumentBool((string)ResourceKeys.SixthKey))
            {
                createStratetgyItemRobot(_robotsItem);

                _robotsItem.Stratetgy.NameStratetgy = (string)ResourceKeys.SixthKey;
                _robotsItem.Stratetgy.IsModul = true;

                // The window gets the shared _robotsItem, history and data object, so edits made
                // in it act on the same models that LoadRobotModels loaded and Save writes.
                RobotWindow robotWindow = new RobotWindow(_robotsItem, _terminal.AllTerminal, pathSave,
                    (LogicModuls)_terminal.DataRobotsRobotSolution.Logic,
                    _terminal.dispatcher, history, dataModulCandleLevelSniffer);

                _terminal.AddDockPanelModuls(robotWindow);
            }
        }
        private void CreatePatternWindowClick(object sender, RoutedEventArgs routedEventArgs)
        {
            CreatePatternWindow();
            routedEventArgs.Handled = true;
        }
        /// <summary>
        /// Запустить модуль патернов
        /// </summary>
        private void CreatePatternWindow()
        {
            // Same gate as OpenDocument, but keyed on the pattern module's key.
            if (_terminal.CheckOpenDocumentBool((string)ResourceKeys.SeventhKey))
            {
                WindowCreatePatterns windowCreatePatterns = new WindowCreatePatterns(dataModulCandleLevelSniffer);

                _terminal.AddDockPanelModuls(windowCreatePatterns);
            }
        }
        /// <summary>
        /// Загрузить историю
        /// </summary>
        private void loadHistory()
        {
            // The saved list is loaded first and CandlePatternLoader then works on the same data
            // object; the resulting list is published as StaticPatternList, which Save writes
            // back.
            dataModulCandleLevelSniffer.PatternModelsList = history.LoadPatternList(pathSave);

            new CandlePatternLoader().LoadPatterns(dataModulCandleLevelSniffer);

            StataticDataPattern.StaticPatternList = dataModulCandleLevelSniffer.PatternModelsList;
        }
        public List<RobotsItem> GetRobotItems()
        {
            // Always a new empty list; the robot item is exposed only through
            // GetRobotItemsForTest.
            return new List<RobotsItem>();
        }
        public List<RobotsItem> GetRobotItemsForTest()
        {
            return new List<RobotsItem>() { _robotsItem };
        }
        /// <summary>  
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.  
        /// </summary>  
        public void Dispose()
        {
        }

        public Script GetScriptForTest()
        {
            // Returns a new strategy instance on each call.
            return new CandlePatternStrategy();
        }

        private void ChangeNamePattrens(string nameOld, string nameNew)
        {
            // Only the first module item whose strategy name equals NameRobot is changed; the
            // method returns after it.
            foreach (RobotsItem item in _terminal.DataRobotsRobotSolution.ModulsItemList)
            {
                if(item.Stratetgy.NameStratetgy == _paramsRobot.NameRobot)
                {
                    for (int i = 0; i < item.BaseRobotModelList.Count; i++)
                    {
                        foreach (ParamOptimization paramOptimization in item.BaseRobotModelList[i].ParamOptimizationsRobot)
                        {
                            // Only the first parameter that has a non-empty string list is changed
                            // in each model; later parameters are left as they are. The new name
                            // replaces the old one only in a list that holds it.
                            if (paramOptimization.ListString.Count > 0)
                            {
                                if (paramOptimization.ListString.Remove(nameOld))
                                    paramOptimization.ListString.Add(nameNew);

                                break;
                            }
                        }
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Mirrors ChangeNamePattrens: in the first item named NameRobot, each model's first
        /// parameter with a non-empty string list loses nameOld, and later parameters are left as
        /// they are.
        /// </summary>
        private void RemovePattrensByName(string nameOld)
        {
            foreach (RobotsItem item in _terminal.DataRobotsRobotSolution.ModulsItemList)
            {
                if (item.Stratetgy.NameStratetgy == _paramsRobot.NameRobot)
                {
                    for (int i = 0; i < item.BaseRobotModelList.Count; i++)
                    {
                        foreach (ParamOptimization paramOptimization in item.BaseRobotModelList[i].ParamOptimizationsRobot)
                        {
                            if (paramOptimization.ListString.Count > 0)
                            {
                                paramOptimization.ListString.Remove(nameOld);

                                break;
                            }
                        }
                    }

                    return;
                }
            }
        }
        private void AddControlRobotForRobotWindow()
        {
            // The two parameter controls are added before the item joins the terminal's module
            // list.
            _robotsItem.Stratetgy.GetControlsList.Add(new GetModCandlePatternParamUc());

            _robotsItem.Stratetgy.GetControlsList.Add(new GetModCandleRobotParamUc());

            _terminal.DataRobotsRobotSolution.ModulsItemList.Add(_robotsItem);
        }
        /// <summary>
        /// Needs _terminal, so it works only after Execute has assigned it.
        /// </summary>
        public void LoadRobotModels()
        {
            // The strategy path and the model file name both end in the same localized piece and
            // embed NameRobot, so Save, which builds its name from the strategy name, writes back
            // to the file loaded here while the two names stay equal.
            _robotsItem.Stratetgy.Path = String.Concat(pathSave, LocalizedStrings.Messages.GetString(94),
                _paramsRobot.NameRobot, LocalizedStrings.Messages.GetString(150));

            _robotsItem.BaseRobotModelList = history.LoadBaseRobotModel(pathSave,
                String.Concat(LocalizedStrings.Messages.GetString(162), _paramsRobot.NameRobot, LocalizedStrings.Messages.GetString(150)));

            _robotsItem.Stratetgy.IsModul = true;

            // Each loaded model is registered with the terminal logic together with its own new
            // CandlePatternStrategy instance.
            foreach (BaseRobotModel baseRobotModel in _robotsItem.BaseRobotModelList)
            {
                ((LogicModuls)_terminal.DataRobotsRobotSolution.Logic).AddEvenForModuls(baseRobotModel, _robotsItem.Stratetgy,
                    new CandlePatternStrategy());
            }
        }

        public void Save()
        {
            for (int index = 0; index < _terminal.DataRobotsRobotSolution.ModulsItemList.Count; ++index)
            {
                RobotsItem robotsItem = _terminal.DataRobotsRobotSolution.ModulsItemList[index];

                // Only items whose strategy name matches NameRobot are saved.
                if (robotsItem.Stratetgy.NameStratetgy == _paramsRobot.NameRobot)
                {
                    RobotsItem robotsItemBase = new RobotsItem();

                    // The models are deep-cloned so that trades pruned below are dropped only from
                    // the saved copy, not from the live models; if the clone is not an
                    // ObservableCollection of BaseRobotModel, the cast gives null and the item is
                    // skipped.
                    robotsItemBase.BaseRobotModelList = Adapter.Config.ConfigTermins.DeepClone(robotsItem.BaseRobotModelList)
                        as ObservableCollection<BaseRobotModel>;

                    if(robotsItemBase.BaseRobotModelList is null)
                    {
                        continue;
                    }

                    foreach (BaseRobotModel baseRobotModel in robotsItemBase.BaseRobotModelList)
                    {
                        // Walks backwards so that RemoveAt does not shift entries not yet visited;
                        // for example, [A(initial), B, C(initial)] checks C, then B, then A and
                        // leaves [B].
                        for (int indexDeal = baseRobotModel.TradeList.Count - 1; indexDeal >= 0; indexDeal--)
                        {
                            if (baseRobotModel.TradeList[indexDeal].IsFirstInitializationDeal)
                            {
                                baseRobotModel.TradeList.RemoveAt(indexDeal);
                            }
                        }
                    }

                    history.SaveBaseRobotModel(robotsItemBase.BaseRobotModelList, pathSave,
                        String.Concat(LocalizedStrings.Messages.GetString(162), robotsItem.Stratetgy.NameStratetgy, LocalizedStrings.Messages.GetString(150)));
                }
            }

            // Runs after the model loop even when no item matched, writing the static pattern list
            // under pathSave.
            history.SavePatternList(StataticDataPattern.StaticPatternList, pathSave);
        }
    }
}
