/*
 * Lets the user manage the pattern list in DataModulLevelCandle through a grid bound to
 * PatternModelsList. Delete asks for confirmation, removes the one selected pattern and, if it is
 * named, reports it through StataticDataPattern. Copy adds a deep clone with its name cleared. Add
 * and double-click open AddNewPattern on a new or the selected model, and only new named patterns
 * not marked DontShowInPatternsRobot are reported with Raise_AddPatterns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClassControlsAndStyle.Dialogs;
using DevExpress.Xpf.Docking;
using ModulLevelCandle.Data;
using ModulLevelCandle.Models;
using Adapter.Config;

namespace ModulLevelCandle.View
{
    /// <summary>
    /// Логика взаимодействия для WindowCreatePatterns.xaml
    /// </summary>
    public partial class WindowCreatePatterns : DocumentPanel
    {
        private DataModulLevelCandle _data;

        public WindowCreatePatterns(DataModulLevelCandle data)
        {

            //инициализируем окно
            InitializeComponent();

            _data = data;
            // The grid is bound to the list itself, so the handlers below change what it shows by
            // editing this collection.
            DtgdPatterns.ItemsSource = _data.PatternModelsList;
        }


        //Удаление паттерна
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation comes before the selection check, so the question is asked even when no
            // row or several rows are selected.
            if (new DialogOkCancel("Удалить выбранный паттерн?", "Подтвердите операцию").Result != MessageBoxResult.OK)
                return;

            if (DtgdPatterns.SelectedItems.Count != 1)
                return;

            var patterns = DtgdPatterns.SelectedItem as PatternModel;

            if (patterns == null) return;

            // Unnamed patterns, such as copies never named, are removed without raising the event.
            if (!string.IsNullOrEmpty(patterns.NamePattern))
                StataticDataPattern.Raise_RemovePatterns(patterns.NamePattern);

            _data.PatternModelsList.Remove(patterns);

           
        }

        //Копирование паттерна
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdPatterns.SelectedItems.Count != 1)
            {
                new DialogOkCancel("Необходимо выбрать паттерн для добавления.", "Подтвердите операцию");
                return;
            }

            var patterns = (PatternModel)ConfigTermins.DeepClone(DtgdPatterns.SelectedItem as PatternModel);

            // An empty name keeps the copy out of the removal event in BtnDelete_Click.
            patterns.NamePattern = "";

            _data.PatternModelsList.Add(patterns);
        }

        //Добавление паттерна
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {

            var patterns = new PatternModel();

            var addNewPattern = new AddNewPattern(patterns, _data);
            addNewPattern.ShowDialog();

            var result = addNewPattern.DialogResult;

            // DialogResult is nullable, so only an explicit true keeps the new pattern; a closed
            // or cancelled dialog discards it.
            if (result != true) return;

            _data.PatternModelsList.Add(patterns);

            if (patterns.DontShowInPatternsRobot) return;
            if (string.IsNullOrEmpty(patterns.NamePattern)) return;
            StataticDataPattern.Raise_AddPatterns(patterns.NamePattern);

        }

        //Редактирование паттерна по двойному клику
        private void DtgdPatterns_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dtgd = sender as DataGrid;

            if (dtgd == null || dtgd.SelectedItems.Count != 1)
                return;

            // The dialog gets the selected object itself, so edits change that listed object
            // directly.
            new AddNewPattern(dtgd.SelectedItem as PatternModel, _data).ShowDialog();
        }

    }
}
