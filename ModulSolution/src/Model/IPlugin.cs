using System.Collections.Generic;

using System.Windows.Controls;
using DralaTec;



namespace ModulSolution.Model
{
/// <summary>
/// Описывает плагин (модуль)
/// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Имя/код модуля
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Путь к папке плагина
        /// </summary>
        string PathSave { get; set; }

        /// <summary>
        /// Starts the module inside the host. The container comes in as a plain object, so each
        /// module has to cast it to whatever type it expects. The interface declares its own
        /// Dispose and does not inherit IDisposable, so using blocks will not call it and the host
        /// has to invoke it explicitly.
        /// </summary>
        void Execute(object mainContainer);

        /// <summary>
        /// Получение робота для выполнения теста
        /// </summary>
        /// <returns></returns>
        Script GetScriptForTest();

        /// <summary>
        /// Освобождение ресурсов модуля
        /// </summary>
        void Dispose();

        /// <summary>
        /// Получение пункта меню с алгоритмами из данного плагина
        /// </summary>
        /// <returns></returns>
        MenuItem GetMenu();

        /// <summary>
        /// Сохранение модуля
        /// </summary>
        void Save();

        /// <summary>
        /// Получение списка роботов из данного плагина
        /// </summary>
        /// <returns></returns>
        List<RobotsItem> GetRobotItems();

        /// <summary>
        /// Получение списка роботов для теста
        /// </summary>
        /// <returns></returns>
        List<RobotsItem> GetRobotItemsForTest();
    }
}
