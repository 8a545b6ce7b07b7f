using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ModulEldaTro.Models;
using ModulSolution.Model;
using DralaTec.Model;

namespace ModulEldaTro.Config
{
    /// <summary>
    /// Реализует класс доступа к хранилищу конфигурации
    /// </summary>
    public class History
    {
        #region Methods

        #region Сеттеры
        #region РОБОТЫ КОПИИ СДЕЛОК - список текущих копий сделок
        /// <summary>
        /// сохраняет прараметры группы счетов
        /// </summary>
        /// <param name="stratParams">сформированный список групп счетов</param>
        /// <param name="path">путь к файлу</param>
        /// <param name="name">название файла</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveAccountGroupModel(ObservableCollection<AccountGroupModel> stratParams, string path, string name)
        {
            // ToList copies the collection into a new list, so the list written is a snapshot
            // taken at this moment. A null collection throws ArgumentNullException here, before
            // anything is written.
            XmlHistory.SetXmlData(XmlHistory.FileAccountGroup, stratParams.ToList(), path, name);
        }

        /// <summary>
        /// сохраняет актуальный список параметров роботов открытия копий сделок
        /// </summary>
        /// <param name="stratParams">список параметров робота</param>
        /// <param name="path">путь к файлу</param>
        /// <param name="name">название файла</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveBaseRobotModel(ObservableCollection<BaseRobotModel> stratParams, string path, string name)
        {
            // The robot list is copied before writing, the same way as the account groups. A null
            // argument throws before the save begins.
            XmlHistory.SetXmlData(XmlHistory.FileRobotsCopyDeal, stratParams.ToList(), path, name);
        }

        #endregion РОБОТЫ КОПИИ СДЕЛОК - список текущих копий сделок

        #region СТРАТЕГИИ ОТКРЫТИЯ
        /// <summary>
        /// сохраняет параметры стратегии установки/сброса позиций
        /// </summary>
        /// <param name="stratParams">параметры стратегии</param>
        /// <param name="path">путь к файлу</param>
        /// <param name="name">название файла</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveStrategyParamSetResetPostion(StratetgyItem stratParams, string path, string name)
        {
            // The file name passed here is always the empty string, whatever name holds.
            // LoadParamStratetgySetResetPostion passes the same empty name, so the two stay paired
            // on the same storage entry.
            XmlHistory.SetXmlData(XmlHistory.FileStrategyParamSetResetPostion, stratParams, path, "");
        }

        /// <summary>
        /// сохраняет актуальный список параметров роботов установки/сброса позиций
        /// </summary>
        /// <param name="stratParams">список параметров робота</param>
        /// <param name="path">путь к файлу</param>
        /// <param name="name">название файла</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveSetResetPostion(ObservableCollection<BaseRobotModel> stratParams, string path, string name)
        {
            // The set/reset robots use their own file key, FileSetResetPostion, so this save and
            // the copy-deal robots save never overwrite each other even with the same path and
            // name.
            XmlHistory.SetXmlData(XmlHistory.FileSetResetPostion, stratParams.ToList(), path, name);
        }
        #endregion СТРАТЕГИИ ОТКРЫТИЯ
        #endregion Сеттеры

        #region Геттеры
        #region РОБОТЫ КОПИИ СДЕЛОК - список текущих копий сделок
        /// <summary>
        /// загружает прараметры группы счетов
        /// </summary>
        /// <param name="path">путь к файлу</param>
        /// <param name="name">название файла</param>
        /// <returns>сформированный список групп счетов</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<AccountGroupModel> LoadAccountGroupModel(string path, string name)
        {
            // The cast is a direct cast, not "as". If the stored data comes back as another type,
            // it throws InvalidCastException instead of returning null. A null result passes the
            // cast as null, so callers must handle a missing list.
            return (ObservableCollection<AccountGroupModel>)XmlHistory.GetXmlData(XmlHistory.FileAccountGroup, path, name);
        }

        /// <summary>
        /// загружает актуальный список параметров роботов открытия копий сделок
        /// </summary>
        /// <param name="path">путь к файлу</param>
        /// <param name="name">название файла</param>
        /// <returns>список параметров робота</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<BaseRobotModel> LoadBaseRobotModel(string path, string name)
        {
            // Reads the copy-deal robots file key. It must match the key used in
            // SaveBaseRobotModel, or the load reads a different file than the save wrote.
            return (ObservableCollection<BaseRobotModel>)XmlHistory.GetXmlData(XmlHistory.FileRobotsCopyDeal, path, name);
        }
        #endregion РОБОТЫ КОПИИ СДЕЛОК - список текущих копий сделок

        #region СТРАТЕГИИ ОТКРЫТИЯ
        /// <summary>
        /// загружает актуальный список параметров роботов установки/сброса позиций
        /// </summary>
        /// <param name="path">путь к файлу</param>
        /// <param name="name">название файла</param>
        /// <returns>список параметров робота</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<BaseRobotModel> LoadSetResetPostion(string path, string name)
        {
            // The same cast rules apply: a wrong type throws, and null passes through unchanged.
            return (ObservableCollection<BaseRobotModel>)XmlHistory.GetXmlData(XmlHistory.FileSetResetPostion, path, name);
        }

        /// <summary>
        /// загружает параметры стратегии установки/сброса позиций
        /// </summary>
        /// <param name="path">путь к файлу</param>
        /// <returns>параметры стратегии</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StratetgyItem LoadParamStratetgySetResetPostion(string path)
        {
            // The empty name matches the one used by SaveStrategyParamSetResetPostion. A null
            // result comes back as null, and any other type throws InvalidCastException.
            return (StratetgyItem)XmlHistory.GetXmlData(XmlHistory.FileStrategyParamSetResetPostion, path, "");
        }
        #endregion СТРАТЕГИИ ОТКРЫТИЯ 
        #endregion Геттеры
        #endregion Methods
    }
}
