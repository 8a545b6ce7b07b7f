using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh
{
    /// <summary>
    /// Контекст базы истории с таблицей _AllSecurity (инструменты, история QSH которых загружалась).
    /// Таблица хранится в файле PathBase папки программы, а не в базе LocalDB: ее строк хватает
    /// одного файла, и загрузка QSH работает без сервера базы.
    /// </summary>
    public class DataClasses1 : IDisposable
    {
        public static string PathBase { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataBaseRobot.xml");

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(AllSecurityTable));

        public DataClasses1()
        {
            if (File.Exists(PathBase))
                using (var stream = File.OpenRead(PathBase))
                    _AllSecurity = (AllSecurityTable)Serializer.Deserialize(stream);
        }

        public AllSecurityTable _AllSecurity { get; } = new AllSecurityTable();

        /// <summary>
        /// Записать таблицу в файл
        /// </summary>
        public void SubmitChanges()
        {
            using (var stream = File.Create(PathBase))
                Serializer.Serialize(stream, _AllSecurity);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Строки таблицы _AllSecurity; новая строка получает следующий номер
    /// </summary>
    public class AllSecurityTable : List<AllSecurity>
    {
        public void InsertOnSubmit(AllSecurity security)
        {
            security.Id = Count + 1;
            Add(security);
        }
    }
}
