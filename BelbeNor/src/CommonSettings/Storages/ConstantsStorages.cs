using System;
using System.IO;

namespace BelbeNor.CommonSettings.Storages
{
    /// <summary>
    /// Имена таблиц хранилища истории в БД
    /// </summary>
    public static class ConstantsStorages
    {
        /// <summary>
        /// Инструменты и их id в БД (таблица, которую читает LogicDataBaseHistory)
        /// </summary>
        public const string SYMBOLS_TABLE_NAME = "SymbolIdStoragesDbModel";
        public const string ALLTRADES_TABLE_NAME = "alltrades";
        public const string ORDER_LOG_TABLE_NAME = "orderslog";
    }

    /// <summary>
    /// Папки хранилища истории
    /// </summary>
    public static class DataStorage
    {
        public static string DefaultStoragesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Storages");
    }
}
