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
    using DralaTec.Enums;
    using DralaTec.Model;
    using BelbeNor.Models;

    public class NewLogicHistoryTest
    {
        private Dispatcher _mainDispatcher;
        private DataRobots _dataRobots;
        private bool _isModul;
        private RobotsItem _scriptReserv;
        private LogicTestParam _logicTestParam;

        /// <summary>
        /// Constructor arguments are not stored; every field keeps its default.
        /// </summary>
        public NewLogicHistoryTest(Dispatcher mainDispatcher, bool isModul, DataRobots dataRobots, Storages storages)
        {
        }

        /// <summary>
        /// The setter never writes _scriptReserv, so the getter returns null.
        /// </summary>
        public RobotsItem ScriptReserv
        {
            get
            {
                return this._scriptReserv;
            }

            set
            {
            }
        }

        /// <summary>
        /// absterminal defaults to null when the caller omits it.
        /// </summary>
        public void StartTestLogic(BackgroundWorker woker, PeriodTestModel perTest, BaseRobotModel robot, AllTerminals absterminal = null)
        {
        }

        private void CheckMethod()
        {
        }

        private void SetTablesForTest(BaseRobotModel robot)
        {
        }
    }
}
