using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Portfels;
using ModulSolution.Config;
using Xunit;

namespace Tests.ModulSolutionTests
{
    [Collection("ModulSolution")]
    public class ManagePortfelTests
    {
        [Fact]
        public void PortfolioSettingsChangedAreKeptAfterRestart()
        {
            // GetTempFileName creates the file. It is removed after loading, before the
            // assertions.
            var file = Path.GetTempFileName();
            // DataRobots.Portfels, as the main window keeps it (DataRobots itself doesn't load under Mono)
            var portfels = new ObservableCollection<PortfelRobotModel>();
            portfels.Add(new PortfelRobotModel { Name = "Портфель 1", ManagePortfel = new PortfelManageModel(), MoneyPortfel = new PortfelMoneyModel(), RiskPortfel = new RiskRobotModel() });
            var portfel = portfels[0];
            portfel.Account = "L01";
            portfel.ManagePortfel.CountInstrInPoz = 5;
            portfel.MoneyPortfel.PercentOfSumm = 20;
            // Values changed after construction must survive a save and load.
            new History().SavePorfelsParams(portfels, file);

            var read = new History().LoadPortfels(file).Single();
            File.Delete(file);

            Assert.Equal(("Портфель 1", "L01", 5, 20.0), (read.Name, read.Account, read.ManagePortfel.CountInstrInPoz, read.MoneyPortfel.PercentOfSumm));
        }
    }
}
