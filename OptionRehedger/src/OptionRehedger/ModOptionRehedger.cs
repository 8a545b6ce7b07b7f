/*
 * Registers a trading-strategy module with the host main window. It fills one robot item's
 * strategy with the module's name, description, author and assembly version, loads that item's
 * saved robot models from disk, and adds the item to the host's module list and strategy folders.
 * Execute must run first, because it stores the main-window reference that the menu handler, Save
 * and the pattern handlers all cast and use. Save writes deep copies of the models with
 * first-initialization deals removed, while the pattern handlers edit option string lists in place
 * on the live models.
 */
namespace OptionRehedger
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Reflection;
    using ModulSolution.Model;
    using ModulSolution.Logic;
    using System.Windows.Media;
    using DralaTec;
    using Adapter.Config;
    using System.Collections.ObjectModel;
    using OptionRehedger.Logic;
    using OptionRehedger.Config;
    using OptionRehedger.View;
    using TerminalZenravo;
    using DralaTec.Model.OrderAndStopOrderModels;
    using System.ComponentModel;
    using System.Windows.Threading;
    using System.Security.Cryptography.X509Certificates;
    using ModulSolution.Model.Interface;
    using OptionRehedger.UserControls;
    using DralaTec.Logic;
    using DralaTec.Model;

    /// <summary>
    /// Every piece of state is held in an object-typed field and cast back at each use, so a wrong
    /// type only surfaces as an InvalidCastException at the point of use.
    /// </summary>
    class ModOptionRehedger : IPlugin
    {
        /// <summary>
        /// Assigned only in Execute, so it stays null until Execute has run.
        /// </summary>
        object _main;

        object _title;
        public string Name
        {
            get
            {
                // The constructor stores a string here, so the cast yields "ModuleName".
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

        object _name;

        object _description;

        /// <summary>
        /// Used as a raw prefix that Load joins with "StrategyModels\\" directly, so it needs a
        /// trailing separator. For example, "Data\\" gives
        /// "Data\\StrategyModels\\ModuleTitle.RobotStrategy".
        /// </summary>
        public string PathSave { get; set; }

        object strategyParams;

        object _history;

        object robotItem;

        object instanceLogic;

        /// <summary>
        /// Creates the parameter, history, robot and logic objects without touching the host, so it
        /// can run before any main window exists.
        /// </summary>
        public ModOptionRehedger()
        {
            _title = "ModuleTitle";

            _name = "ModuleName";

            _description = "ModuleDescription";

            strategyParams = new StrategyParams();

            _history = new OptionRehedger.Config.History();

            robotItem = new RobotsItem();

            instanceLogic = new InstanceLogicModGridOrders();
        }

        public MenuItem GetMenu()
        {
            MenuItem menuItem = new MenuItem();

            menuItem.Header = this._title;

            menuItem.Foreground = new SolidColorBrush(Colors.Black);

            menuItem.Click += new RoutedEventHandler(MenuItem_Click);

            return menuItem;
        }

        /// <summary>
        /// The order matters: the parameters are filled, SetParamRobot copies them onto the
        /// strategy, Load reads the models, and then the item is registered. Any exception along
        /// the way is swallowed and shown as a message box with the title.
        /// </summary>
        public void Execute(object mainContainer)
        {
            try
            {
                ((StrategyParams)strategyParams).IsModul = true;

                ((StrategyParams)strategyParams).NameRobot = Title;

                ((StrategyParams)strategyParams).Desription = (string)_description;

                ((StrategyParams)strategyParams).IsModul = true;

                ((StrategyParams)strategyParams).Author = "Иван Иванов";

                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

                AssemblyName assemblyName = assembly.GetName();

                Version version = assemblyName.Version;

                ((StrategyParams)strategyParams).Version = version.ToString();

                // A container that is not a MainWindow throws here and ends in the catch block
                // below.
                this._main = (MainWindow)mainContainer;

                // This must follow the parameter assignments above, since it copies them,
                // including the strategy name that Save and the pattern handlers match on.
                this.SetParamRobot((RobotsItem)robotItem);

                this.Load();

                this.AddRobotItemToModulsRobotList();

                // The robot window opens right away only when the host's window list already
                // contains this title. Otherwise the menu click opens it.
                if (((MainWindow)_main).GetWindow().Contains(Title))
                {
                    
                    OptionRehedger.View.RobotWindow robotWindow = new OptionRehedger.View.RobotWindow((RobotsItem)robotItem, ((MainWindow)_main).AllTerminal, PathSave, ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (OptionRehedger.Config.History)this._history);

                    ((MainWindow)_main).AddDockPanelModuls(robotWindow);

                }

                // The folder name is a fixed prefix joined directly to NameRobot with no separator
                // between them.
                ModulSolution.Model.StratetgyListFolder stratetgyListFolder = new ModulSolution.Model.StratetgyListFolder() { Name = "ПАТТЕРН ПОБЕДИТЕЛЬ" + ((StrategyParams)strategyParams).NameRobot };

                stratetgyListFolder.StratetgyItems = new ObservableCollection<ModulSolution.Model.StratetgyItem>() { ((RobotsItem)robotItem).Stratetgy };

                ((MainWindow)_main).DataRobotsRobotSolution.StratetgyModulsFolderList.Add(stratetgyListFolder);

                // Each call to Execute attaches one more resolver handler.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            }
            catch
            {
                MessageBox.Show("Error: " + this._title);
            }
        }
        /// <summary>
        /// Copies the filled parameters and the logic instance onto the shared strategy. Both
        /// Execute and the menu click call it before a window is built.
        /// </summary>
        private void SetParamRobot(RobotsItem robot)
        {
            robot.Stratetgy.IsModul = true;

            //Важно Тип стратегии 
            robot.Stratetgy.TypeStratetgy = ConfigTermins.TypeStratetgyScript;

            //Важно Обязательная для загрузки в МР
            robot.Stratetgy.NameStratetgy = ((StrategyParams)strategyParams).NameRobot;

            robot.Stratetgy.Description = ((StrategyParams)strategyParams).Desription;

            robot.Stratetgy.Author = ((StrategyParams)strategyParams).Author;

            robot.Stratetgy.Version = ((StrategyParams)strategyParams).Version;

            robot.Stratetgy.InstanceModLogic = (InstanceLogic)instanceLogic;
        }

        /// <summary>
        /// Resolves a requested assembly only by an exact full-name match among the assemblies
        /// already loaded, which compares version, culture and key token together. It returns null
        /// when nothing matches, and the runtime then reports the load failure as usual.
        /// </summary>
        Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            //Позволяет подгрузить дефолтный сборку
            Assembly[] curAssemblies = System.AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < curAssemblies.Length; i++)
            {
                if (curAssemblies[i].FullName == args.Name)
                {
                    return curAssemblies[i];
                }
            }
            return null;
        }

        private void MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A new window is built only when the host's check for this title returns true.
            if (((MainWindow)_main).CheckOpenDocumentBool(Title))
            {
                this.SetParamRobot((RobotsItem)robotItem);

                OptionRehedger.View.RobotWindow robotWindow = new OptionRehedger.View.RobotWindow((RobotsItem)robotItem, ((MainWindow)_main).AllTerminal, PathSave, ((MainWindow)_main).DataRobotsRobotSolution.Logic, ((MainWindow)_main).dispatcher, (OptionRehedger.Config.History)this._history);

                ((MainWindow)_main).AddDockPanelModuls(robotWindow);
               
            }
            // Marks the click handled so it does not bubble up to parent menu items.
            e.Handled = true;

        }        
        /// <summary>
        /// Adds the parameter control on every call, and Execute calls this once per run.
        /// </summary>
        private void AddRobotItemToModulsRobotList()
        {
            ((RobotsItem)robotItem).Stratetgy.GetControlsList.Add(new OptionRehedger.UserControls.GetModGridOrdersRobotParamUc());
            ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Add((RobotsItem)robotItem);
        }

        /// <summary>
        /// The model file name is NameRobot plus "Param", which gives "ModuleTitleParam" with the
        /// constructor defaults.
        /// </summary>
        public void Load()
        {
            ((RobotsItem)robotItem).Stratetgy.Path = PathSave + "StrategyModels" + "\\" + ((StrategyParams)strategyParams).NameRobot + ".RobotStrategy";

            ((RobotsItem)robotItem).BaseRobotModelList = ((OptionRehedger.Config.History)_history).LoadBaseRobotModel(PathSave, ((StrategyParams)strategyParams).NameRobot + "Param");

            ((RobotsItem)robotItem).Stratetgy.IsModul = true;

            // Each loaded model is registered with its own new script instance, so no script state
            // is shared between models.
            foreach (var item in ((RobotsItem)robotItem).BaseRobotModelList)
            {
                ((MainWindow)_main).DataRobotsRobotSolution.Logic.AddEvenForModuls(item, ((RobotsItem)robotItem).Stratetgy, new LogikOptionRehedger());
            }
        }


        /// <summary>
        /// Every item in the host's module list whose strategy name matches is written out, not
        /// just this class's own item.
        /// </summary>
        public void Save()
        {

            for (int j = 0; j < ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList.Count; j++)
            {

                // This local shadows the robotItem field for the rest of the loop body.
                RobotsItem robotItem = ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList[j];

                if (robotItem.Stratetgy.NameStratetgy == ((StrategyParams)strategyParams).NameRobot)
                {

                    RobotsItem robotModulItem = new RobotsItem();

                    // Working on a deep copy keeps the trade removal below from changing the live
                    // models. If the clone is not an ObservableCollection, `as` yields null and
                    // nothing is saved.
                    robotModulItem.BaseRobotModelList = ConfigTermins.DeepClone(robotItem.BaseRobotModelList) as ObservableCollection<BaseRobotModel>;

                    if (robotModulItem.BaseRobotModelList != null)
                    {
                        foreach (BaseRobotModel baseRobotModel in robotModulItem.BaseRobotModelList)
                        {

                            // Walking backward keeps RemoveAt from skipping entries. With
                            // [A(first), B(first), C], index 2 keeps C, then B and A are removed,
                            // whereas a forward pass would skip B.
                            for (int i = baseRobotModel.TradeList.Count - 1; i >= 0; i--)
                            {

                                if (baseRobotModel.TradeList[i].IsFirstInitializationDeal)
                                {

                                    baseRobotModel.TradeList.RemoveAt(i);
                                }
                            }
                        }

                        ((OptionRehedger.Config.History)_history).SaveBaseRobotModel(robotModulItem.BaseRobotModelList, PathSave, robotItem.Stratetgy.NameStratetgy + "Param");
                    }

                }

            }
        }

        /// <summary>
        /// Робот модуля попадает в список программы в Execute (AddRobotItemToModulsRobotList)
        /// </summary>
        public List<RobotsItem> GetRobotItems()
        {
            return new List<RobotsItem>();
        }

        /// <summary>
        /// Each call returns a new list holding the same shared robot instance.
        /// </summary>
        public List<RobotsItem> GetRobotItemsForTest()
        {
            List<RobotsItem> robots = new List<RobotsItem>();
            robots.Add((RobotsItem)robotItem);
            return robots;
        }

        public void Dispose()
        {
            return;
        }

        /// <summary>
        /// Each call returns a fresh script, separate from those created in Load.
        /// </summary>
        public Script GetScriptForTest()
        {
            return new LogikOptionRehedger();
        }

        /// <summary>
        /// Событие, если будет изменен Pattern в окне робота(имя, добавление, удаление), затем сохранить его
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        private void ChangeNamePattern(string oldName, string newName)
        {
            // Only the first item whose strategy name matches is edited, because of the return
            // below. In each of its models, only the first parameter with a non-empty string list
            // changes.
            foreach (RobotsItem item in ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList)
            {
                //Проверка, имя модуля робота, относиться к текущей стратегии (модули с одинаковыми стратегиями)
                if (item.Stratetgy.NameStratetgy == ((StrategyParams)strategyParams).NameRobot)
                {
                    for (int i = 0; i < item.BaseRobotModelList.Count; i++)
                    {
                        foreach (ParamOptimization par in item.BaseRobotModelList[i].ParamOptimizationsRobot)
                        {
                            if (par.ListString.Count > 0)
                            {
                                // Remove returns false when the old name is absent, but the new
                                // name is still appended. So ["A","B"] renamed from X to C becomes
                                // ["A","B","C"], and renaming A to D gives ["B","D"], moving the
                                // new name to the end.
                                par.ListString.Remove(oldName);

                                par.ListString.Add(newName);

                                // Stops after the first non-empty list in this model, so later
                                // parameters keep their old entries.
                                break;
                            }
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Follows the same lookup as ChangeNamePattern: it uses the first matching item only, and
        /// for each model clears the name from the first non-empty string list. Removing a name
        /// that is absent leaves the list unchanged.
        /// </summary>
        private void RemovePattern(string name)
        {
            foreach (RobotsItem item in ((MainWindow)_main).DataRobotsRobotSolution.ModulsItemList)
            {
                if (item.Stratetgy.NameStratetgy == ((StrategyParams)strategyParams).NameRobot)
                {
                    for (int i = 0; i < item.BaseRobotModelList.Count; i++)
                    {
                        foreach (ParamOptimization par in item.BaseRobotModelList[i].ParamOptimizationsRobot)
                        {
                            if (par.ListString.Count > 0)
                            {
                                par.ListString.Remove(name);

                                break;
                            }
                        }
                    }
                    return;
                }
            }
        }
    }
}
