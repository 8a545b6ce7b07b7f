using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using HistoryStorage;
using HistoryStorage.Model;

namespace ModulSolution.View.HistoryTest
{
    /// <summary>
    /// Логика взаимодействия для ChangePeriodTest.xaml
    /// </summary>
    public partial class ChangePeriodTest
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ChangePeriodTest(PeriodTestModel modelPeriodTest)
        {
            // InitializeComponent builds the controls declared in the XAML; named fields such as
            // TxbxBarCount stay null until it runs, so any code touching them must come after it.
            this.InitializeComponent();
        }

        /// <summary>
        /// These handler names are referenced by Click, Checked and SelectionChanged attributes in
        /// the XAML; renaming one without the markup breaks the build.
        /// </summary>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void ChbxMostRecentPeriod_OnChecked(object sender, RoutedEventArgs e)
        {
        }

        private void ChbxAllPeriod_OnChecked(object sender, RoutedEventArgs e)
        {
        }

        private void ChbxVarPeriod_OnChecked(object sender, RoutedEventArgs e)
        {
        }

        private void ChbxBarCountPeriod_OnChecked(object sender, RoutedEventArgs e)
        {
        }

        private void CmbxTypePeriod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
