/*
 * Displays deal statistics in a data grid: the constructor loads the XAML layout that creates
 * DtgdPersonalDeals, and SetParam binds a collection of IStatisticDeal to it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BelbeNor.BaseClass;
using StyleAndControls.Utils;

namespace ModulSolution.View.UC.UcForRmModul
{
    /// <summary>
    /// Логика взаимодействия для UcInfoDealsForModulRm.xaml
    /// </summary>
    public partial class UcInfoDealsForModulRm
    {
        #region Ctor

        public UcInfoDealsForModulRm()
        {
            InitializeComponent();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Установка параметров таблицы контроля состояний
        /// </summary>
        /// <param name="dealses"></param>
        public void SetParam(ObservableCollection<IStatisticDeal> dealses)
        {
            // The grid observes this ObservableCollection, so rows update when the caller later
            // adds or removes deals.
            DtgdPersonalDeals.ItemsSource = dealses;
        }

     #endregion
    }
}
