using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.IbTws.Model;
using Adapter.Model;
using Adapter.Plaza2.Model;
using BelbeNor.Table;
using DralaTec.Model;
using ModulJallefenCo.Config;
using ModulJallefenCo.Models;
using ModulSolution.Logic;
using ModulVelvabexCo.Logic;
using Xunit;

namespace Tests.ModulVelvabexCoTests
{
    public class BracketOrderTests
    {
        [Fact]
        public void WithoutLicence_TheRobotStopsAtItsFirstStep_AndAdoptsNoTwsStopOrder()
        {
            var all = new AllTerminals(null);
            var server = (TestConnectorClass)all.AddTerminal(new QuikItem
            {
                TypeTerminal = AbstractTerminal.NameServerTest,
                AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair { Account = "U1", ClientCode = "U1" } }
            });
            server.Connect();
            var robot = new BaseRobotModel { Name = "B1", Account = "U1", ClientCode = "U1", Instrument = "AAPL", TypeClassCode = "SMART" };
            var modules = new LogicModuls(all);
            modules.AddEvenForModuls(robot, null, new LogicBracketOrder());
            robot.IsRun = true;
            // ручная стоп-лимит заявка TWS, которую робот взял бы в работу
            server.AddStop(server.GetTableStopOrders(), new StopOrderModelIbTws
            {
                Number = "7", Id = "7", Symbol = "AAPL", ClassCode = "SMART", ClientCode = "U1", Account = "U1",
                Status = ConfigTermins.Active, OrderType = "STP LMT", Operation = ConfigTermins.Buy, Price = 150, Quantity = 10
            });

            server.AddSecurity(server.GetTableCurrentParam(), new SecurityCGate { Seccode = "AAPL", ClassCode = "SMART", Bid = 150, Offer = 150.1, LastPrice = 150, MinStep = 0.01, LotSize = 1 });

            // No licence is present here. On the first quote the robot switches itself off and
            // logs why, and the TWS stop above is not taken into its trades.
            Assert.False(Cfg.IsLicense);
            Assert.False(robot.IsRun);
            Assert.StartsWith("Лицензия на модуль закончилась", robot.PersonalLogs.First().Message);
            Assert.Empty(robot.TradeList);
        }

        [Fact]
        public void TheTerminal_HandsTheModuleTheUserModulLogic_NotItsMainWindow()
        {
            // Two distinct objects let Assert.Same tell which argument was returned.
            object mainWindow = "main", userModulLogic = "user";

            Assert.Same(userModulLogic, TerminalZenravo.Logik.PluginLoader.GetContainer(typeof(LogicBracketOrder), mainWindow, userModulLogic));
        }

        [Fact]
        public void LicenceCode_IsSavedAndReadBack_FromTheStrategyFolder()
        {
            // A fresh random folder guarantees that loading returns null before the first save.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "m003_" + Path.GetRandomFileName())).FullName;
            var history = new HistoryVelvabex();
            Assert.Null(history.LoadLicenseCode(dir));

            history.SaveLicenseCode(new LicenseModel { CodeActivation = "QUJD" }, dir);

            Assert.Equal("QUJD", history.LoadLicenseCode(dir).CodeActivation);
        }
    }
}
