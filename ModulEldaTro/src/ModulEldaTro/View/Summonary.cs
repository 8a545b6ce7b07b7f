/*
 * Shows a window whose grid lists the futures position table taken from the terminals adapter,
 * captioned from configuration.
 */
namespace ModulEldaTro.View
{
    /// <summary>
    /// Логика взаимодействия для Summonary.xaml
    /// </summary>
    public partial class Summonary
    {
        public Summonary(Adapter.AllTerminals absTerm)
        {
            InitializeComponent();
            Caption = ModulEldaTro.Config.CfgModulEldaTro.NameSumMenuSummonary;

            DtgdFitPos.ItemsSource = absTerm.GetTablePositionFutures();
        }
    }
}
