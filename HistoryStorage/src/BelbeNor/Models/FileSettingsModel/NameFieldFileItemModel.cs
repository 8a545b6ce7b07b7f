using System.Collections.Generic;
using BelbeNor.Models.ConfigStorages;

namespace BelbeNor.Models.FileSettingsModel
{
    /// <summary>
    /// Поле строки файла свечей: имя (тег поля) и его номер.
    /// </summary>
    public class NameFieldFileItemModel
    {
        public int Index { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Поля, из которых составляется строка файла
        /// </summary>
        public static List<NameFieldFileItemModel> GetListNameFieldFile()
        {
            var names = new List<object>
            {
                CfgStorages.FieldFileDateOrDateWithTime, CfgStorages.FieldFileTime, CfgStorages.FieldFileOpen,
                CfgStorages.FieldFileHigh, CfgStorages.FieldFileLow, CfgStorages.FieldFileClose,
                CfgStorages.FieldFileVolume, CfgStorages.FieldFileOpenInterest, CfgStorages.FieldFileSecutityName,
                CfgStorages.FieldFileOperation, CfgStorages.FieldFileCustomField
            };
            var list = new List<NameFieldFileItemModel>();
            for (int i = 0; i < names.Count; i++)
                list.Add(new NameFieldFileItemModel { Index = i, Name = names[i].ToString() });
            return list;
        }
    }
}
