using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BelbeNor.Table;

namespace BelbeNor.CommonSettings.Storages
{
    /// <summary>
    /// Хранилище истории терминала в БД: его инструменты в таблице инструментов
    /// </summary>
    [Serializable]
    public class TerminalStorages
    {
        /// <summary>
        /// Сколько инструментов записано последним обновлением списка
        /// </summary>
        public static int cCountReadSecurity;

        /// <summary>
        /// Сколько инструментов было в обновляемом списке
        /// </summary>
        public static int cCountAllSecurity;

        /// <summary>
        /// Записывает в таблицу инструментов те из списка, которых в ней нет; нет таблицы - создаёт её
        /// </summary>
        public void RefreshSecurityList(List<ISecurity> securities, SqlConnection con)
        {
            cCountAllSecurity = securities.Count;
            cCountReadSecurity = 0;

            new SqlCommand(string.Format(@"IF OBJECT_ID('[dbo].[{0}]') IS NULL CREATE TABLE [dbo].[{0}]
(
    [DbId] INT NOT NULL PRIMARY KEY IDENTITY,
    [Symbol] NVARCHAR(50) NOT NULL,
    [ClassCode] NVARCHAR(50) NOT NULL,
    [DecimalsDeferentForClass] INT NOT NULL DEFAULT 0
)", ConstantsStorages.SYMBOLS_TABLE_NAME), con).ExecuteNonQuery();

            foreach (ISecurity security in securities)
            {
                var command = new SqlCommand(string.Format(
                    "IF NOT EXISTS (SELECT 1 FROM [dbo].[{0}] WHERE [Symbol] = @Symbol AND [ClassCode] = @ClassCode) " +
                    "INSERT INTO [dbo].[{0}] ([Symbol], [ClassCode]) VALUES (@Symbol, @ClassCode)",
                    ConstantsStorages.SYMBOLS_TABLE_NAME), con);
                command.Parameters.AddWithValue("@Symbol", security.Seccode ?? string.Empty);
                command.Parameters.AddWithValue("@ClassCode", security.ClassCode ?? string.Empty);
                command.ExecuteNonQuery();
                cCountReadSecurity++;
            }
        }
    }
}
