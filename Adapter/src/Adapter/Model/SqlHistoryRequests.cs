using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BelbeNor.CommonSettings.Storages;

namespace Adapter.Model
{
    /// <summary>
    /// Запросы к хранилищу истории в SQL Server
    /// </summary>
    public static class SqlHistoryRequests
    {
        /// <summary>
        /// Инструменты из таблицы инструментов; нет таблицы - пустой список
        /// </summary>
        public static List<SymbolIdStoragesDbModel> GetSecurityList(SqlConnection con)
        {
            var list = new List<SymbolIdStoragesDbModel>();
            // A missing table gives the same empty list as an empty table, and no query is sent.
            if (!IsTableExsist(con, ConstantsStorages.SYMBOLS_TABLE_NAME)) return list;

            // The table name goes into the text rather than a parameter because a SQL parameter
            // cannot stand for an identifier; the brackets quote it.
            var command = new SqlCommand(string.Format("SELECT [DbId], [Symbol], [ClassCode] FROM [dbo].[{0}]",
                ConstantsStorages.SYMBOLS_TABLE_NAME), con);
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Ordinals 0, 1 and 2 follow the SELECT column order, and GetInt32 or
                    // GetString throws on a NULL cell.
                    list.Add(new SymbolIdStoragesDbModel
                    {
                        SecId = reader.GetInt32(0),
                        Symbol = reader.GetString(1),
                        ClassCode = reader.GetString(2)
                    });
                }
            }

            return list;
        }

        public static bool IsTableExsist(SqlConnection con, string tableName)
        {
            // The count spans every schema visible to the connection, not only dbo.
            var command = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @name", con);
            command.Parameters.AddWithValue("@name", tableName);
            return (int)command.ExecuteScalar() > 0;
        }

        /// <summary>
        /// Обезличенные сделки инструмента с id в БД, от последней к первой
        /// </summary>
        public static List<Tick> GetTicksById(SqlConnection con, int id)
        {
            var list = new List<Tick>();
            var command = new SqlCommand(string.Format(
                "SELECT [datetime], [price] FROM [dbo].[{0}] WHERE [symbol] = @symbol ORDER BY [datetime] DESC",
                ConstantsStorages.ALLTRADES_TABLE_NAME), con);
            command.Parameters.AddWithValue("@symbol", id);
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The column holds DateTime ticks, so 621355968000000000 becomes 1970-01-01
                    // 00:00 with Kind Unspecified. With DESC order the newest tick is at index 0.
                    list.Add(new Tick { Time = new DateTime(reader.GetInt64(0)), Last = reader.GetDouble(1) });
                }
            }

            return list;
        }
    }
}
