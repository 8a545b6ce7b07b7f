using System;
using System.Linq;
using Adapter;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.Model;
using BelbeNor.Config;
using BelbeNor.Table;
using TrConItem = Adapter.TransaqConnector.Model.TrConItem;
using Security = BelbeNor.Table.TableClass.Security;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using ModulRiskManager.Logic;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulRiskManagerTests
{
    // Новый робот риск-менеджера с параметрами логики по умолчанию (списки лимитов не заданы)
    public class RiskManagerWalkTests
    {
        /// <summary>
        /// The constructor sets no symbols or limits, so the robot keeps the logic's default
        /// parameters.
        /// </summary>
        readonly AllTerminals _all = new AllTerminals(null);
        readonly TestConnectorClass _server;
        readonly BaseRobotModel _robot = new BaseRobotModel { Name = "RM", Account = "A1", ClientCode = "C1", TypeRobot = ConfigTermins.TypeRobotRobot, FirstInitialization = false };

        public RiskManagerWalkTests()
        {
            var info = new TrConItem { TypeTerminal = AbstractTerminal.NameServerTest };
            info.AccountsPairs.Add(new AccountsPair { Account = "A1", ClientCode = "C1" });
            _server = (TestConnectorClass)_all.AddTerminal(info);
            _server.Connect();
            new LogicModuls(_all).AddEvenForModuls(_robot, null, new LogicModulRiskManager());
        }

        void Security(string symbol, int lotSize)
        {
            _server.AddSecurity(_server.GetTableCurrentParam(), new Security { Seccode = symbol, ClassCode = "TQBR", Bid = 99, Offer = 101, LastPrice = 99, IsTrade = true, LotSize = lotSize });
        }

        string Order(string symbol, double quantity, double price = 0)
        {
            return _server.TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder, IsMarketOrder = price > 0 ? ConfigTermins.Limit : ConfigTermins.Market,
                Account = "A1", ClientCode = "C1", Symbol = symbol, ClassCode = "TQBR", Operation = 'B', Quantity = quantity, Price = price
            }, null);
        }

        [Fact]
        public void PositionCountedInLots_OfAnInstrumentWithALargeLot_IsTakenWithoutError()
        {
            // The lot is 100, so every 100-share order is one lot.
            Security("VTBR", 100);
            // флажок окна робота "размер в лотах" снят: позиция счета переводится в лоты
            _robot.ParamOptimizationsRobot.Single(p => p.NameParam == NameParamLogicModulRisk.SizeLot).ValueBool = false;
            _robot.IsRun = true;

            // The orders go in after IsRun is set, so the logic sees every fill.
            for (var i = 0; i < 4; i++)
                Order("VTBR", 100);

            Assert.False(_robot.IsError);
            Assert.DoesNotContain(_robot.PersonalLogs, l => l.Message.Contains("LOT_ERROR"));
        }

        [Fact]
        public void RobotWithoutInstrumentLimits_StillCancelsOrdersOutsideTheTradingTime()
        {
            Security("SBER", 1);
            var now = _server.GetServerTime();
            _robot.TimeTradeModel.TimeOpenPozModelslist.Add(new TimeOpenPozModel
            {
                IsUse = true, TypeAction = CfgBelbeNor.TypeTimeActionOpen, TimeStart = now.AddHours(1), TimeEnd = now.AddHours(1).AddMinutes(1),
                IsTorgMonday = true, IsTorgTuesday = true, IsTorgWednesday = true, IsTorgThursday = true, IsTorgFriday = true, IsTorgSaturday = true, IsTorgSunday = true
            });
            // A limit buy at 60 under the offer of 101 waits, so the time window is what must
            // cancel it.
            var waiting = Order("SBER", 2, 60);
            _robot.IsRun = true;

            // смены таблиц терминала: заявка выставлена и снята
            for (var i = 0; i < 6; i++)
                _server.TransactionOrder(new ParamOfTransactionModel { TypeOrder = ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = Order("SBER", 1, 50) }, null);

            Assert.Equal(ConfigTermins.Cancel, _all.Orders.Single(o => o.Number == waiting).Status);
        }
    }
}
