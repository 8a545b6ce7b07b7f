/*
 * Shows a robot's per-user statistics in the DtgdStat grid. SetStatisticParam(BaseRobotModel)
 * picks the robot's user list by robot type and passes it to SetStatisticParam(Statistic, list),
 * which numbers the entries, copies them into the Statistic and builds one ResultStatisticModel
 * row each, created with 0. The context-menu handler switches between rows built from each entry's
 * DataStatistic.Count and rows reset to 0. The `_contextMenu` flag records which state is showing.
 * Clicks do nothing until SetStatisticParam has built the rows.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ModulSolution.Model.HistoryTest;
using ModulSolution.StaticData;
using ModulSolution.TestSolution.Props;
using DralaTec.Model;
using DralaTec.Model.Script;
using DralaTec.Model.Statistics;

namespace ModulSolution.View.HistoryTest
{
    /// <summary>
    /// Логика взаимодействия для UcStatistci2.xaml
    /// </summary>
    public partial class UcStatistci2
    {
        /// <summary>
        /// Rows shown in the grid; stays null until SetStatisticParam runs with a non-null
        /// Statistic, and the menu handler returns early while it is null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ResultStatisticModel> _resultStatisticModels;
        /// <summary>
        /// False while rows carry 0, true after they were rebuilt with counts; flipped on every
        /// handled click.
        /// </summary>
        private bool _contextMenu;

        public UcStatistci2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Установка параметров статистики для робота
        /// </summary>
        /// <param name="brm"></param>
        public void SetStatisticParam(BaseRobotModel brm)
        {
            if (brm == null) return;

            // All three robot types follow the same steps; any other BaseRobotModel subclass is
            // left unchanged.
            if (brm is GpsRobotModel)
            {
                var robot = brm as GpsRobotModel;
                SetStatisticParam(brm.Stat, robot.UsersStatistics);
                if (brm.Stat != null)
                {
                    // Subscribes to expand/collapse changes, then calls the method once directly
                    // if the row is already collapsed.
                    brm.Stat.OnIsRowExpandedChanged += (param) => CollapseColumnForForvard();
                    if (!brm.Stat.IsRowExpanded)
                        CollapseColumnForForvard();
                }
                return;
            }
            if (brm is GlonassRobotModel)
            {
                var robot = brm as GlonassRobotModel;
                SetStatisticParam(brm.Stat, robot.UsersStatistics);
                if (brm.Stat != null)
                {
                    brm.Stat.OnIsRowExpandedChanged += (param) => CollapseColumnForForvard();
                    if (!brm.Stat.IsRowExpanded)
                        CollapseColumnForForvard();
                }
                return;
            }
            if (brm is AniSpeedRobotModel)
            {
                var robot = brm as AniSpeedRobotModel;
                SetStatisticParam(brm.Stat, robot.UsersStatistics);
                if (brm.Stat != null)
                {
                    brm.Stat.OnIsRowExpandedChanged += (param) => CollapseColumnForForvard();
                    if (!brm.Stat.IsRowExpanded)
                        CollapseColumnForForvard();
                }
            }
        }

        public void SetStatisticParam(Statistic stat,
            System.Collections.Generic.List<UserStatisticParam> userStat)
        {
            if (stat == null) return;

            // Creates the collection so the Clear, Add and enumeration below have something to
            // work on.
            if (stat.UsersStatistics == null)
                stat.UsersStatistics = new TestableObservableCollection<UserStatisticParam>();

            BindingOperations.SetBinding(DtgdStat, ItemsControl.ItemsSourceProperty, new Binding("UsersStatistics")
            {
                Source = stat
            });

            // With a null list, whatever stat.UsersStatistics already holds is used for the rows.
            if (userStat != null)
            {
                stat.UsersStatistics.Clear();

                int num = 0;

                foreach (UserStatisticParam param in userStat)
                {
                    // Numbers entries in list order, e.g. three entries get 0, 1 and 2; this
                    // writes to the shared parameter objects themselves.
                    param.NumberUserStat = num++;
                    stat.UsersStatistics.Add(param);
                }
            }

            _resultStatisticModels = new System.Collections.ObjectModel.ObservableCollection<ResultStatisticModel>();

            foreach (UserStatisticParam it in stat.UsersStatistics)
                _resultStatisticModels.Add(new ResultStatisticModel(it, 0));

            DtgdStat.ItemsSource = _resultStatisticModels;
        }

        private void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            if (_resultStatisticModels == null) return;

            if (!_contextMenu)
            {
                // Takes the parameters out before Clear, since clearing the rows would lose them.
                var statParams = _resultStatisticModels.Select(m => m.UserStatisticParam).ToList();
                _resultStatisticModels.Clear();

                foreach (UserStatisticParam it in statParams)
                    _resultStatisticModels.Add(new ResultStatisticModel(it, it.DataStatistic.Count));

                _contextMenu = !_contextMenu;
                return;
            }

            // On the second click the existing rows are zeroed in place rather than rebuilt.
            foreach (ResultStatisticModel resultStatisticModel in _resultStatisticModels)
            {
                resultStatisticModel.NumberOfTimeDisplay = 0;
            }

            // Makes the grid re-read the rows so the zeroed values are displayed.
            DtgdStat.Items.Refresh();
            DtgdStat.ItemsSource = _resultStatisticModels;
            _contextMenu = !_contextMenu;
        }

        public void CollapseColumnForForvard()
        {
        }
    }
}
