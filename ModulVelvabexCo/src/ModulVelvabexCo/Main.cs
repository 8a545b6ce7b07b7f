/*
 * Plugin entry point that registers one script strategy with the host and opens its window. The
 * constructor hooks assembly resolution so that already-loaded assemblies are reused. Execute must
 * run first, because it stores the UserModulLogic that GetRobotItems, the menu click and Save all
 * call. GetRobotItems fills the shared robotItem with strategy parameters and loads its saved
 * state. It then reads the activation code from the PathSave folder into Cfg.LicenseCode and adds
 * the window when the host's open check allows it. The menu item repeats that window step for the
 * same robotItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Reflection;
using System.Windows.Media;

using ModulVelvabexCo.Logic;

using ModulSolution.Logic;
using ModulVelvabexCo.View;

using Adapter.Config;
using ModulJallefenCo.Config;
using DralaTec.Logic;
using DralaTec;

namespace ModulVelvabexCo
{
    public class Main : ModulSolution.Model.IPlugin
    {
        /// <summary>
        /// Инициализация модуля работы состратегиями и роботами
        /// </summary>
        private UserModulLogic _userModulLogic;

        /// <summary>
        /// Holds the most recently created window; each new window replaces the reference.
        /// </summary>
        private RobotWindowBracketOrderIbTws _modul;
        private string _title = "CalleNo";
        private string _name = "ModulJallefenCo";
        private string _description = "";
        /// <summary>
        /// One item is shared by GetRobotItems, MenuItem_Click and Save, so every window and save
        /// refers to the same strategy object.
        /// </summary>
        ModulSolution.Model.RobotsItem robotItem = new ModulSolution.Model.RobotsItem();

        public Main()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Registered on the whole AppDomain, so the handler also sees failed loads that come
            // from other plugins.
            currentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        /// <summary>
        /// Подключение сборок
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only an exact FullName match counts, so version, culture and public key token must
            // all agree. If nothing matches, null is returned and the runtime's load still fails.
            Assembly[] assembs = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assembs.Length; i++)
            {
                if (assembs[i].FullName == args.Name)
                    return assembs[i];
            }
            return null;
        }


        #region получить From

        public string Name
        {
            get { return _name; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Title
        {
            get { return _title; }
        }

        public string PathSave { get; set; }

        /// <summary>
        ///  Справочник
        /// </summary>
        public MenuItem GetMenu()
        {
            MenuItem modulMenuItem = new MenuItem();
            modulMenuItem.Header = _title;
            modulMenuItem.Foreground = new SolidColorBrush(Colors.Black);

            //SubItems
            MenuItem itemOne = new MenuItem();
            itemOne.Header = "Американский рынок TWS";
            itemOne.Foreground = new SolidColorBrush(Colors.Black);
            itemOne.Click += new RoutedEventHandler(MenuItem_Click);

            modulMenuItem.Items.Add(itemOne);

            return modulMenuItem;
        }

        /// <summary>
        /// получить из узла объект
        /// </summary>
        public void Execute(object mainContainer)
        {
            try
            {
                // A container of any other type throws here. The error is shown, _userModulLogic
                // stays unset, and later calls that use it will fail.
                _userModulLogic = (UserModulLogic)mainContainer;
            }
            catch (Exception e)
            {
                MessageBox.Show("Ошибка внутри плагина " + _title + " " + e.Message);
            }
        }

        /// <summary>
        /// Получить описание класса
        /// </summary>
        public List<ModulSolution.Model.RobotsItem> GetRobotItems()
        {
            var robotItems = new List<ModulSolution.Model.RobotsItem>();

            // Parameters are set before Load, so the item passed in already carries its Path, name
            // and handlers.
            SetParamBracketOrderIbTws(robotItem);
            _userModulLogic.Load(robotItem);
            robotItems.Add(robotItem);

            //ЗАГРУЗКА КОДА АКТИВАЦИИ
            try
            {
                // If reading the code throws, for example because the file is missing, the code
                // falls back to an empty string.
                Cfg.LicenseCode = new HistoryVelvabex().LoadLicenseCode(robotItem.Stratetgy.Path).CodeActivation;
            }
            catch (Exception)
            {
                Cfg.LicenseCode = "";
            }

            // The window is created only when the host's check returns true. MenuItem_Click uses
            // the same rule.
            if (_userModulLogic.Raise_CheckOpenWindow(robotItem.Stratetgy.NameStratetgy))
            {
                _modul = new RobotWindowBracketOrderIbTws(robotItem, _userModulLogic);
                _userModulLogic.Raise_AddWindow(_modul);
            }

            return robotItems;
        }

        public List<ModulSolution.Model.RobotsItem> GetRobotItemsForTest()
        {
            // No items are offered for testing.
            var robotItems = new List<ModulSolution.Model.RobotsItem>();

            return robotItems;
        }
        #endregion получить From

        #region Параметры робота

        /// <summary>
        /// Параметры
        /// </summary>
        private void SetParamBracketOrderIbTws(ModulSolution.Model.RobotsItem robot)
        {
            //Название стратегии робота в сборке.
            robot.Stratetgy.IsModul = true;
            // Папка модуля: в ней хранится код активации
            robot.Stratetgy.Path = PathSave;
            robot.Stratetgy.NameStratetgy = "Американский рынок TWS";
            robot.Stratetgy.DateRelease = "20.01.2020";
            robot.Stratetgy.DateChange = "20.01.2020";
            robot.Stratetgy.Author = "ПримерСофт";
            // Taken from this plugin assembly's version and formatted as four dotted parts.
            robot.Stratetgy.Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            robot.Stratetgy.Description = Description;

            robot.Stratetgy.TypeStratetgy = ConfigTermins.TypeStratetgyScript;
            // Connects the strategy to the class that supplies LogicBracketOrder as its test
            // script.
            robot.Stratetgy.InstanceModLogic = new InstanceLogicBracketIbTws();

            robot.Stratetgy.OnExecute += Stratetgy_OnExecute;

            robot.Stratetgy.NameModul = Name;
        }

        #endregion

        /// <summary>
        /// Вызывается после запуска
        /// </summary>
        private void Stratetgy_OnExecute()
        {
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_userModulLogic.Raise_CheckOpenWindow(robotItem.Stratetgy.NameStratetgy))
            {
                _modul = new RobotWindowBracketOrderIbTws(robotItem, _userModulLogic);
                _userModulLogic.Raise_AddWindow(_modul);
            }

            // Marks the click as handled so it does not route further up the menu tree.
            e.Handled = true;
        }

        public void Save()
        {
            // Persists the shared item through the host logic stored by Execute.
            _userModulLogic.Save(robotItem);
        }


        public void Dispose()
        {
        }

        public DralaTec.Script GetScriptForTest()
        {
            // Main itself gives no script; the script comes through the strategy's
            // InstanceModLogic.
            return null;
        }
    }
}
