/*
 * Saves a list of robots with XmlSerializer and reads it back, checking plain fields and the
 * nested optimization parameters, trades and log entries. A second test checks that assigning a
 * new PartialExecutionOrders collection raises PropertyChanged carrying that property name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using Xunit;

public class RobotModelTests
{
    [Fact]
    public void RobotListIsSavedAndReadBackAsXml()
    {
        var robot = new BaseRobotModel { Name = "R1", Account = "A1", ClientCode = "C1", Instrument = "SiH4", Timeframe = 5, IsRun = true };
        robot.ParamOptimizationsRobot.Add(new ParamOptimization(3.0, 1, 10, 1, "Lot"));
        robot.TradeList.Add(new TradesOpen { Symbol = "SiH4", Operation = "B" });
        // The log entry is expected back in PersonalLogs after loading.
        robot.AddLog("started", new System.DateTime(2024, 1, 1));

        var serializer = new XmlSerializer(typeof(List<BaseRobotModel>));
        var writer = new StringWriter();
        serializer.Serialize(writer, new List<BaseRobotModel> { robot });
        var read = (List<BaseRobotModel>)serializer.Deserialize(new StringReader(writer.ToString()));

        var copy = read[0];
        Assert.Equal("R1", copy.Name);
        Assert.Equal("C1", copy.ClientCode);
        Assert.Equal(5, copy.Timeframe);
        Assert.True(copy.IsRun);
        Assert.Equal(3.0, copy.ParamOptimizationsRobot[0].Value);
        Assert.Equal("SiH4", copy.TradeList[0].Symbol);
        Assert.Equal("started", copy.PersonalLogs[0].Message);
    }

    [Fact]
    public void ReplacingThePartialFillsTellsTheBoundView()
    {
        var model = new PartOrderTradeModel();
        string changed = null;
        // changed starts as null, so if assigning the collection raises no event the assert fails;
        // the handler keeps the last property name raised.
        model.PropertyChanged += (s, e) => changed = e.PropertyName;
        model.PartialExecutionOrders = new ObservableCollection<PartialExecutionOrders>();

        Assert.Equal("PartialExecutionOrders", changed);
    }
}
