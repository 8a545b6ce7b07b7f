using System;
using System.Collections.Generic;
using Adapter.TransaqConnector.Model.BaseTransaqCalss;

namespace Adapter.TransaqConnector.Model
{
    /// <summary>
    /// Инструмент коннектора: текущие параметры и справочные поля (Params)
    /// </summary>
    public class Security : CurrentParamModelTrCon
    {
        public Security()
        {
            DicValue = new Dictionary<string, object>();
        }

        public int Decimals
        {
            get { return Accuracy; }
            set { Accuracy = value; }
        }

        public Dictionary<string, object> Params => DicValue;

        /// <summary>
        /// Числовой параметр, 0 если его нет
        /// </summary>
        public long Long(string key)
        {
            object value;
            return Params.TryGetValue(key, out value) ? Convert.ToInt64(value) : 0;
        }
    }

    /// <summary>
    /// Базовый актив опциона
    /// </summary>
    public class Underlying
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Сообщение пользователю об ошибке коннектора
    /// </summary>
    public class ErrorMessages
    {
        public string Mess { get; set; }

        public void Show()
        {
            System.Windows.MessageBox.Show(Mess);
        }
    }

    internal static class TrConStringExtensions
    {
        /// <summary>
        /// Имя инструмента для дерева инструментов: код без пробелов по краям
        /// </summary>
        public static string CalcSecNameTrw(this string seccode)
        {
            return seccode?.Trim();
        }
    }
}
