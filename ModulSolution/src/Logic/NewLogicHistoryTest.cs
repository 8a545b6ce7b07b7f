namespace ModulSolution.Logic
{
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.Windows.Threading;
    using Adapter;
    using HistoryStorage.Model;
    using Model;
    using Model.HistoryTest;
    using DralaTec;
    using DralaTec.Model;
    using BelbeNor.Models;

    public partial class NewLogicHistoryTest
    {
        private Dispatcher _mainDispatcher;
        private DataRobots _dataRobots;
        private bool _isModul;
        private RobotsItem _scriptReserv;

        /// <summary>
        /// Запоминает диспетчер окна, роботов программы и хранилища истории, на которых идет тест.
        /// </summary>
        public NewLogicHistoryTest(Dispatcher mainDispatcher, bool isModul, DataRobots dataRobots, Storages storages)
        {
            _mainDispatcher = mainDispatcher;
            _isModul = isModul;
            _dataRobots = dataRobots;
            if (storages != null)
                SetStorages(storages);
        }

        /// <summary>
        /// Стратегия, роботов которой тестируют.
        /// </summary>
        public RobotsItem ScriptReserv
        {
            get
            {
                return this._scriptReserv;
            }

            set
            {
                this._scriptReserv = value;
            }
        }

        /// <summary>
        /// Робот проходит по свечам своего инструмента на периоде теста; без терминала заявки исполняет
        /// тестовый сервер. Сделки и статистика теста остаются в таблицах робота.
        /// </summary>
        public void StartTestLogic(BackgroundWorker woker, PeriodTestModel perTest, BaseRobotModel robot, AllTerminals absterminal = null)
        {
            SetTablesForTest(robot);
            Run(new[] { robot }, perTest, absterminal, woker);
            robot.StatisticRobot = Statistic;
        }

        private void CheckMethod()
        {
        }

        private void SetTablesForTest(BaseRobotModel robot)
        {
            robot.Clear();
            robot.Status = RobotStates.Testing;
        }
    }
}
