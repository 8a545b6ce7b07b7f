/*
 * Displays personal log entries in a data grid: the constructor loads the XAML layout, and
 * SetParam binds a caller-supplied collection to the grid.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model;

namespace ModulSolution.View.UC.UcForRmModul
{
    /// <summary>
    /// Логика взаимодействия для UcInfoCommonLogsModulRm.xaml
    /// </summary>
    public partial class UcInfoCommonLogsModulRm
    {
        #region Ctor

        public UcInfoCommonLogsModulRm()
        {
            InitializeComponent();
        }
     #endregion

        #region Public method

        /// <summary>
        /// Установка параметров таблицы журнала
        /// </summary>
        /// <param name="personalLog"></param>
        public void SetParam(ObservableCollection<PersonalLog> personalLog)
        {
            // The grid binds to the collection itself, so later additions and removals show up;
            // null empties the grid.
            DtgdCommonLog.ItemsSource = personalLog;
        }
        #endregion
    }
}
