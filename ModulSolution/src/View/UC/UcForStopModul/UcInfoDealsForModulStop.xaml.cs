using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BelbeNor.BaseClass;
using StyleAndControls.Utils;

namespace ModulSolution.View.UC.UcForStopModul
{
    /// <summary>
    /// Логика взаимодействия для UcInfoDealsForModulStop.xaml
    /// </summary>
    public partial class UcInfoDealsForModulStop
    {
        #region Ctor
        
        /// <summary>
        /// Builds the control from its XAML. It must run before DtgdPersonalDeals is touched,
        /// because until then the field is null.
        /// </summary>
        public UcInfoDealsForModulStop()
        {
            InitializeComponent();
        }
        #endregion
        
        #region Public methods
        /// <summary>
        /// Установка параметров таблице контроля состояний сделок
        /// </summary>
        /// <param name="dealses"></param>
        public void SetParam(ObservableCollection<IStatisticDeal> dealses)
        {
            
        }
        #endregion
    }
}
