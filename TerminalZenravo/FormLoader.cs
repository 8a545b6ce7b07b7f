using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace TerminalZenravo
{
    /// <summary>
    /// Общие действия страниц настроек
    /// </summary>
    public static class FormLoader
    {
        /// <summary>
        /// Права на страницы окна настроек: в программе нет ограничений доступа
        /// </summary>
        public static void ApplyAccess(string title, UserControl control)
        {
        }

        /// <summary>
        /// Страница включается, пока показана, и выключается, когда ее убрали
        /// </summary>
        public static void AddLoadedAndUnloadedEvents(UserControl control, bool isEnabled)
        {
            control.Loaded += (s, e) => control.IsEnabled = isEnabled;
            control.Unloaded += (s, e) => control.IsEnabled = !isEnabled;
        }

        /// <summary>
        /// Убирает страницу из панели, в которой она показана; возвращает эту панель
        /// </summary>
        public static Panel CloseForm(DependencyObject parent, UserControl control, Type panelType)
        {
            var panel = parent as Panel;
            if (panel != null && panelType.IsInstanceOfType(panel))
                panel.Children.Remove(control);
            return panel;
        }

        public static void MessageBox(string text)
        {
            System.Windows.MessageBox.Show(text);
        }

        public static string CheckingLoadFile(string path)
        {
            return File.Exists(path) ? path : "";
        }

        public static string CheckingLoadDirectory(string path)
        {
            return Directory.Exists(path) ? path : "";
        }

        /// <summary>
        /// Файл из поля, "" - в поле не файл
        /// </summary>
        public static string CheckingSaveFile(TextBox box)
        {
            return File.Exists(box.Text) ? box.Text : "";
        }

        /// <summary>
        /// Папка из поля (папка файла, если в поле файл), "" - такой папки нет
        /// </summary>
        public static string CheckingSaveDirectory(TextBox box)
        {
            var path = File.Exists(box.Text) ? Path.GetDirectoryName(box.Text) : box.Text;
            return Directory.Exists(path) ? path : "";
        }

        public static void FindFolderPathFromVisual(TextBox box)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = CheckingSaveDirectory(box) })
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    box.Text = dialog.SelectedPath;
        }

        public static void OpenFileDialog(TextBox box, string filter)
        {
            var dialog = new OpenFileDialog { Filter = filter };
            if (dialog.ShowDialog() == true)
                box.Text = dialog.FileName;
        }
    }
}
