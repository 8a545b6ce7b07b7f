namespace ModulSolution.View.HistoryTest
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using AdapterEtsMini;
    using ModulSolution.AdditionalClass;
    using ModulSolution.HelpClass.SortingClass;
    using ModulSolution.Model;
    using SelfStrategy;
    using BelbeNor;
    using Constants = AdapterEtsMini.Constants;

    /// <summary>
    /// Логика взаимодействия для AddNewStratetgyForTesting.xaml
    /// </summary>
    public partial class AddNewStratetgyForTesting : Window
    {
        #region Fields

        private List<StratetgyItem> _stratetgyItems;
        private DataRobots _dataRobots;
        private ObservableCollection<StratetgyListFolder> StratetgyFolderList;

        #endregion Fields

        #region Constructors

        public AddNewStratetgyForTesting(DataRobots dataRobots, List<StratetgyItem> stratetgyItems)
        {
            InitializeComponent();
            // The tree is built on Loaded rather than here, so the stored strategy list is read
            // when the window is first shown.
            Loaded += AddNewStratetgyForTesting_OnLoaded;

            _stratetgyItems = stratetgyItems;
            _dataRobots = dataRobots;
        }

        #endregion Constructors

        #region Methods

        private void AddNewStratetgyForTesting_OnLoaded(object sender, RoutedEventArgs e)
        {
            //Отображаем список стратегий
            StratetgyFolderList = new ObservableCollection<StratetgyListFolder>
            {
                new StratetgyListFolder
                {
                    // Single root node; every folder path is built beneath it.
                    Text = Constants.StrategyName,
                    IsExpanded = true,
                    Folders = new ObservableCollection<StratetgyListFolder>()
                }
            };

            //Стратетгии, которые будут отображаться вместе с именем
            foreach (var item in _stratetgyItems)
            {
                //Определяем принадлежность выбранных стратегий к папкам
                var folderItems = item.SourceFileName.Remove(item.SourceFileName.LastIndexOf("\\", StringComparison.Ordinal)).Split('\\');

                // Walks down the tree one path segment at a time, creating missing folders. For
                // "A\B\x.cs" the segments are "A" and "B", so A is found or created under the root
                // and B under A. A path without a backslash makes Remove throw, because
                // LastIndexOf returns -1.
                var folder = StratetgyFolderList[0];
                var listFolder = folder.Folders;
                foreach (var foldername in folderItems)
                {
                    //Если это следующие папки, те шаг рекурсии не первый
                    if (listFolder == null)
                    {
                        // Reached only when a found folder has a null Folders collection; the new
                        // collection is not attached, so deeper segments are not added to the
                        // tree.
                        listFolder = new ObservableCollection<StratetgyListFolder>();
                        continue;
                    }

                    // Folder names are compared by exact, case-sensitive text, so names that
                    // differ only in case become separate nodes.
                    var isFind = listFolder.Any(f => f.Text == foldername);
                    if (isFind)
                    {
                        //Если необходимые папки есть, то надо идти дальше
                        folder = listFolder.FirstOrDefault(f => f.Text == foldername);
                        listFolder = folder?.Folders;
                        // Reuses the existing node, so strategies from the same folder share one
                        // branch.
                        continue;
                    }

                    //Если папки нету, то необходимо ее созать и продолжить поиск 
                    listFolder.Add(new StratetgyListFolder
                    {
                        Text = foldername,
                        IsExpanded = true,
                        Folders = new ObservableCollection<StratetgyListFolder>()
                    });

                    //Вставляем ссылку на только что созданную папку
                    folder = listFolder.FirstOrDefault(f => f.Text == foldername);
                    listFolder = folder?.Folders;
                }

                //Стратегия - в список последней папки своего пути
                folder?.Stratetgies.Add(item);
            }

            // Built once per load; each strategy is placed into the Stratetgies list of the last
            // folder of its path.
            TrvFoldersStrategy.ItemsSource = StratetgyFolderList;
        }
 

        /// <summary>
        /// Показываем выбранную стратегию в списке стратегий
        /// </summary>
        /// <param name="parentContainer"></param>
        /// <param name="ThingToFind"></param>
        /// <returns></returns>
        private bool ShowSelectedThing(ItemsControl parentContainer, object ThingToFind)
        {
            //Loop through all children in the parent
            foreach (var child in parentContainer.Items)
            {
                //Get the current child container
                var currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                //If the child container is selected then return
                if (child.Equals(ThingToFind))
                {
                    //Make sure the item is visable
                    currentContainer.BringIntoView();
                    // Only containers that are already generated can be found; for a collapsed or
                    // virtualised branch the container is null and this line throws.
                    currentContainer.Focus();
                    return true;
                }

                //If the container has children then recall this function.
                if (currentContainer?.Items.Count > 0)
                {
                    //If the parent is epxanded and the search returns true then make sure we expand the parent so the item is shown
                    currentContainer.IsExpanded = true;
                    currentContainer.UpdateLayout();
                    // The branch is expanded before recursing so that its child containers can be
                    // generated, and it is collapsed again if the target is not inside it.
                    if (ShowSelectedThing(currentContainer, ThingToFind))
                        return true;
                    currentContainer.IsExpanded = false;
                }
            }
            // False means the item was not found in any branch that has generated containers.
            return false;
        }

        private void TrvFoldersStrategy_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            //Отображаем стратегии в папках
            var list = sender as TreeView;
            var folder = list?.SelectedItem as StratetgyListFolder;
            // Selecting a folder shows its strategies; a null list falls through to the
            // strategy-item case.
            DtgdStratetgies.ItemsSource = folder?.Stratetgies;

            if (DtgdStratetgies.ItemsSource != null) return;
            var st = list?.SelectedItem as StratetgyItem;
            if (st == null) return;
            foreach (var child in _stratetgyItems)
            {
                // Removing "\Name" leaves the strategy's directory, and the first item whose path
                // contains it is brought into view.
                var isContains = child.SourceFileName.Contains(st.SourceFileName.Replace("\\" + st.Name, ""));
                if (isContains)
                {
                    ShowSelectedThing(TrvFoldersStrategy, child);
                    break;
                }
            }
        }

        private void DtgdStratetgies_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var selectStrategy = sender as DataGrid;
            var item = selectStrategy?.SelectedItem as StratetgyItem;
            if (item == null)
                return;
            // Opens a separate, non-modal parameter window for each double-click.
            var view = new WindowStratetgyParam
            {
                GridParamConteiner =
                {
                    Background = System.Windows.Media.Brushes.LightGray,
                    Height = 700d,
                    Margin = new Thickness(5,5,0,5),
                    VerticalAlignment = VerticalAlignment.Top
                },                
                Owner = this,
                Title = item.Name
            };
            // The grid is passed by ref, so the method may replace the window's container with
            // another grid.
            item.CreateControlsForSetParametersWindow(ref view.GridParamConteiner);
            view.Show();

        }

        private void MnitTestStrategy_OnClick(object sender, RoutedEventArgs e)
        {
            // The context menu acts on the current grid selection and does nothing when no row is
            // selected.
            var item = DtgdStratetgies.SelectedItem as StratetgyItem;
            if (item == null)
                return;
            TestStratetgy(item);
        }

        private void TestStratetgy(StratetgyItem strategyParams)
        {
            var model = new RobotModel();
            model.ViewModel.AddStrategy(strategyParams);
            // The grid selection is read again here, so it must still match strategyParams.
            model.ViewModel.SelectStrategy = (StratetgyItem) DtgdStratetgies.SelectedItem;

            //Тут создание дополнительных окон
            model.CreateWindowForStrategyAndSecurity();

            //Здесь создаем саму историю. 
            model.PanelControl.ButHistoryStart(_dataRobots.ModelHistory, _dataRobots.PathHistory, _dataRobots.AssetForPeriod, _dataRobots.IdSignificantAsset);

            //Привязываем к панели управления окно
            model.PanelControl.WindowFeed = model.WindowFeed;
            model.PanelControl.OpenWindowFeed();


            //Открываем окно графика
            model.StrategyCharts.WindowStrategy.Title = Properties.Resources.TestStrategy + ": " + strategyParams.Name;
            // The analysis is built only after the chart window closes, when the test run has
            // finished.
            model.StrategyCharts.WindowStrategy.OnMyClosingFinishTesting += () =>
            {
                //После закрытия окна графика отображаем окно с анализом результатов
                var brm = model.CreateStatisticForHistory(_dataRobots.AssetForPeriod);

                //Добавляем испытание в список тестируемых испытаний
                var windowAnalize = new WindowAnalyzeTest(_dataRobots.ModelHistory, _dataRobots.PathHistory + "Logs\\", brm);
                windowAnalize.Title = Properties.Resources.TestStrategy + ": " + strategyParams.Name;
                // When the analysis window closes, the test is removed from the interrupted list
                // by its parameter id.
                windowAnalize.Closed += (s, e1) => { _dataRobots.ModelHistory.RemoveBrmFromListInterruptrd(model.Param.Id); };
                windowAnalize.Show();
            };
            model.StrategyCharts.WindowStrategy.Owner = Application.Current.MainWindow;
            model.StrategyCharts.WindowStrategy.Show();
            // Runs after Show so that the start period is set on a window that is already open.
            model.StrategyCharts.SetStartPeriod();
        }

        #endregion Methods
    }
}
