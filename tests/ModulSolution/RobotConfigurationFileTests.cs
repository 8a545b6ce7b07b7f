/*
 * Tests reading of the robot settings file that copying a robot uses. Read serializes a list to
 * JSON with type names and encrypts it with a Cipher keyed by the user name. It writes the result
 * at the path the private GetRobot expects and calls GetRobot through reflection. It unwraps the
 * reflection exception so tests see the real one. One test checks that saved types load back and
 * that a type outside those the program writes is refused. The other checks that CopyRobot fills a
 * bare target robot from the saved file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Statistics;
using ModulSolution.Logic;
using Newtonsoft.Json;
using Xunit;

namespace Tests.ModulSolutionTests
{
    // Файл настроек роботов (Configurations.settings), который читает копирование робота
    [Collection("ModulSolution")]
    public class RobotConfigurationFileTests : IDisposable
    {
        /// <summary>
        /// The folder is created when each test instance is built and removed with its contents in
        /// Dispose.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rc_" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Only LogicModuls is supplied; the other constructor arguments are null.
        /// </summary>
        private readonly UserModulLogic _logic = new UserModulLogic(null, new LogicModuls(), null, null);

        public void Dispose() => Directory.Delete(_dir, true);

        // Файл пишется так же, как его пишет SaveRobot: JSON с именами типов, шифр с ключом пользователя;
        // GetRobot соединяет папку и имя через "\": на Linux это файл в папке теста; папка - та, что CopyRobot
        // строит для робота с TypeRobot = _dir + "/robot"
        private object Read(object list)
        {
            var json = JsonConvert.SerializeObject(list, Formatting.None, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects });
            var output = new MemoryStream();
            new Cipher { CipherKey = _logic.GetUserName() }.Encrypt(new MemoryStream(Encoding.UTF8.GetBytes(json)), output);
            File.WriteAllBytes(_dir + @"/robot\Configurations\Configurations.settings", output.ToArray());
            var getRobot = typeof(UserModulLogic).GetMethod("GetRobot", BindingFlags.Instance | BindingFlags.NonPublic);
            // Without the unwrap, Assert.Throws would see TargetInvocationException instead of the
            // JsonSerializationException it expects.
            try { return getRobot.Invoke(_logic, new object[] { _dir + @"/robot\Configurations", "Configurations.settings" }); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        [Fact]
        public void SavedRobots_LoadBack_ButATypeTheProgramDoesNotWriteIsRefused()
        {
            // Части робота из DralaTec и кортеж (доска робота) читаются, как записаны
            var robots = (IList)Read(new List<object>
            {
                new RobotBlockSettingModel { Block = { new RobotBlockModel { TypeBlock = TypeRobotBlock.DefaultSettingStopMarket, IsActive = true } } },
                Tuple.Create("TQBR", "Т+ Акции")
            });
            var block = Assert.Single(Assert.IsType<RobotBlockSettingModel>(robots[0]).Block);
            Assert.Equal(TypeRobotBlock.DefaultSettingStopMarket, block.TypeBlock);
            Assert.True(block.IsActive);
            Assert.Equal("Т+ Акции", Assert.IsType<Tuple<string, string>>(robots[1]).Item2);

            // UriBuilder is not a type the program writes, so reading the file must fail with
            // JsonSerializationException.
            Assert.Throws<JsonSerializationException>(() => Read(new List<object> { new UriBuilder("http", "localhost") }));
        }

        [Fact]
        public void AWholeNewRobot_SavedAndCopied_KeepsItsSettings()
        {
            // Новый робот целиком: время торговли, его правило, условие риска и сделка переживают запись и копирование
            var robot = new BaseRobotModel { GuidRobotItem = Guid.NewGuid(), TypeRobot = _dir + "/robot", ParamsMeaning = { new AccountType() } };
            robot.TimeTradeModel.IgnorTimeExchange = true;
            // Indexing [1] needs a new robot to start with at least two time windows; otherwise
            // this line throws.
            robot.TimeTradeModel.TimeOpenPozModelslist[1].IsTorgMonday = true;
            robot.RiskRobotModel.Conditions.Add(new RiskModel { Name = "Просадка", Pause = 30 });
            robot.Statistic.TradeDealsList.Add(new StatisticDeals { Symbol = "SBER" });
            Read(new List<object> { robot });

            // The target carries only the guid and the TypeRobot that leads to the test folder, so
            // every other asserted setting has to come from the file.
            var target = new BaseRobotModel { GuidRobotItem = robot.GuidRobotItem, TypeRobot = robot.TypeRobot };
            var copy = _logic.CopyRobot(target);
            Assert.Single(target.ParamsMeaning);
            Assert.True(copy.TimeTradeModel.IgnorTimeExchange);
            Assert.True(copy.TimeTradeModel.TimeOpenPozModelslist[1].IsTorgMonday);
            var risk = Assert.Single(copy.RiskRobotModel.Conditions);
            Assert.Equal("Просадка", risk.Name);
            Assert.Equal(30, risk.Pause);
            Assert.Equal("SBER", Assert.Single(copy.Statistic.TradeDealsList).Symbol);
        }
    }
}
