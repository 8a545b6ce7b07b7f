using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Adapter;
using BelbeNor.Models.Model;

namespace BelbeNor.Models.View
{
    /// <summary>
    /// Окно робота сценария: имя робота и его эксперт
    /// </summary>
    public class AddRobot : Window
    {
        public AddRobot(RobotAccount account, bool edit)
        {
            Title = edit ? "Редактирование робота" : "Новый робот";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var name = new TextBox { Text = account.Name, Width = 250, Margin = new Thickness(5) };
            var expert = new TextBox { Text = account.Expert?.ExpertName, Width = 250, Margin = new Thickness(5) };
            var ok = new Button { Content = "OK", Width = 80, Margin = new Thickness(5), IsDefault = true };
            ok.Click += (s, e) =>
            {
                account.Name = name.Text;
                if (account.Expert != null)
                    account.Expert.ExpertName = expert.Text;
                DialogResult = true;
            };
            Content = new StackPanel { Children = { new Label { Content = "Робот" }, name, new Label { Content = "Эксперт" }, expert, ok } };
        }
    }

    /// <summary>
    /// Окно загрузки истории терминала: выбор файлов истории
    /// </summary>
    public class LoadHistoryFiles : Window
    {
        public LoadHistoryFiles(AllTerminals terminal)
        {
            Title = "Загрузка истории";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var terminals = new ListBox { Width = 300, Height = 200, Margin = new Thickness(5),
                ItemsSource = terminal?.DataTermGlobal.Keys.ToList() };
            var ok = new Button { Content = "OK", Width = 80, Margin = new Thickness(5), IsDefault = true };
            ok.Click += (s, e) => DialogResult = true;
            Content = new StackPanel { Children = { terminals, ok } };
        }
    }

    /// <summary>
    /// Выбор сценариев из файлов сценариев источника (*.xml в папке источника)
    /// </summary>
    public class SettingsStaffScenaries : Window
    {
        private readonly ListBox _scenaries;

        public SettingsStaffScenaries(string link, List<CategoryHistoryModel> categories)
        {
            Title = "Сценарии " + link;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var serializer = new XmlSerializer(typeof(SettingsShelveModel));
            var files = Directory.Exists(link) ? Directory.GetFiles(link, "*.xml") : new string[0];
            _scenaries = new ListBox { Width = 300, Height = 200, Margin = new Thickness(5), SelectionMode = SelectionMode.Multiple,
                DisplayMemberPath = "NameScenario" };
            foreach (var file in files)
                using (var stream = File.OpenRead(file))
                    _scenaries.Items.Add(serializer.Deserialize(stream));
            var ok = new Button { Content = "OK", Width = 80, Margin = new Thickness(5), IsDefault = true };
            ok.Click += (s, e) => DialogResult = true;
            Content = new StackPanel { Children = { _scenaries, ok } };
        }

        /// <summary>
        /// Выбранные сценарии
        /// </summary>
        public List<SettingsShelveModel> GetScenariesList()
        {
            return _scenaries.SelectedItems.Cast<SettingsShelveModel>().ToList();
        }
    }
}
