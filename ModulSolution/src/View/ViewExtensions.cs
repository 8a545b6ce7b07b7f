using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ModulSolution.View
{
    /// <summary>
    /// Помощники представлений
    /// </summary>
    public static class ViewExtensions
    {
        /// <summary>
        /// Число строкой с запятой как разделителем дробной части
        /// </summary>
        public static string Formatter(this string value)
        {
            return value.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ",").Replace('.', ',');
        }

        /// <summary>
        /// Выполняет действие в потоке окна (сразу, если вызвано из него)
        /// </summary>
        public static void RunInUiThread(this DispatcherObject control, Action action)
        {
            if (control.Dispatcher.CheckAccess()) action();
            else control.Dispatcher.Invoke(action);
        }
    }

    /// <summary>
    /// Запись сообщений программы в файл ErrorLog.txt рядом с программой
    /// </summary>
    public static class LogingShelf
    {
        public static void CreateLogInformation(string text, bool isShow, Exception ex)
        {
            var message = ex == null ? text : text + " " + ex.Message;
            try
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt"),
                    DateTime.Now + " " + message + Environment.NewLine);
            }
            catch (IOException)
            {
            }

            if (isShow) MessageBox.Show(message);
        }
    }

    /// <summary>
    /// Значения для списков выбора
    /// </summary>
    public static class DataGridFactory
    {
        /// <summary>
        /// Номера 1..count (приоритеты)
        /// </summary>
        public static List<string> GetColumn(int count)
        {
            return Enumerable.Range(1, count).Select(i => i.ToString()).ToList();
        }
    }
}
