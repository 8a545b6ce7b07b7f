/*
 * Document panel for editing the robot data's list of download tasks. The grid shows that list
 * directly, and the add, copy and delete buttons change it through its IList interface, so every
 * edit lands in the shared collection. Add and copy first open the AddDownLoader dialog and change
 * the list only when it returns true. A left click on a row opens the same dialog prefilled with
 * that row's symbol.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using DevExpress.Xpf.Docking;
using ModulSolution.Model;

namespace ModulSolution.View.DownLoader
{
    /// <summary>
    /// Логика взаимодействия для DownLoaderView.xaml
    /// </summary>
    public partial class DownLoaderView : DocumentPanel
    {
        public DownLoaderView(AllTerminals allTerminals, DataRobots dataRobots)
        {
            InitializeComponent();

            // The handlers below reach this same collection again through ItemsSource; if it does
            // not implement IList, they return without changing anything.
            DtgdDownLoader.ItemsSource = dataRobots.DownLoaderModel;
        }

        #region Методы

        /// <summary>
        /// The row is added only when the dialog is saved; a blank model is appended.
        /// </summary>
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            var window = new AddDownLoader();
            if (window.ShowDialog() != true) return;

            var downLoaderModels = DtgdDownLoader.ItemsSource as IList;
            if (downLoaderModels == null) return;

            downLoaderModels.Add(new DownLoaderModel
            {

            });
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            // The dialog runs first; the copy follows only when it is saved.
            var window = new AddDownLoader();
            if (window.ShowDialog() != true) return;

            // When several rows are selected, only the first one is used as the template.
            if (DtgdDownLoader.SelectedIndex < 0 || DtgdDownLoader.SelectedItems.Count <= 0) return;
            var report = (DownLoaderModel) DtgdDownLoader.SelectedItems[0];
            if (report == null) return;

            var downLoaderModels = DtgdDownLoader.ItemsSource as IList;
            if (downLoaderModels == null) return;

            // Settings are carried over, but both dates restart at the current time, the subscribe
            // and repeat flags are cleared and the status text is reset, so the copy starts as a
            // fresh task.
            var item = new DownLoaderModel
            {
                Period = report.Period,
                LocalDirectory = report.LocalDirectory,
                ServerDirectory = report.ServerDirectory,
                TimeFrame = report.TimeFrame,
                IntervalMinute = report.IntervalMinute,
                DateFrom = DateTime.Now,
                DateBefore = DateTime.Now,
                IdTerminalServer = report.IdTerminalServer,
                IdTerminalLocal = report.IdTerminalLocal,
                Subscribe = false,
                IsRepeat = false,
                Message = "Готов к загрузке",
                Repeat = report.Repeat
            };

            downLoaderModels.Add(item);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdDownLoader.SelectedIndex < 0 || DtgdDownLoader.SelectedItems.Count <= 0) return;

            var downLoaderModels = DtgdDownLoader.ItemsSource as IList;
            if (downLoaderModels == null) return;

            // Each pass removes the grid's current SelectedItem, and the loop ends only once the
            // grid has dropped the removed rows from its selection.
            while (DtgdDownLoader.SelectedItems.Count > 0)
                downLoaderModels.Remove((DownLoaderModel) DtgdDownLoader.SelectedItem);
        }

        private void DtgdDownLoader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Maps the clicked element to its enclosing row; clicks on headers or empty space give
            // null and do nothing.
            var item = ItemsControl.ContainerFromElement(DtgdDownLoader, e.OriginalSource as DependencyObject) as DataGridRow;

            if (item != null)
            {
                var window = new AddDownLoader();
                window.TrwSymbols.Text = ((DownLoaderModel) item.Item).Symbol;
                // The dialog result is not read here, so this dialog changes no data.
                window.ShowDialog();
            }
        }

        #endregion
    }
}
