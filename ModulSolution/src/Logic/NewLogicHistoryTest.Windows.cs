using System;
using System.Runtime.CompilerServices;
using BelbeNor.Models.TimeFrameTransformModel;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Тест на истории в окне теста: бары теста для графика окна
    /// </summary>
    public partial class NewLogicHistoryTest
    {
        public delegate void RecivedQuotes(NewLogicHistoryTest logicTestHistory, CandleModel bar);

        /// <summary>
        /// Идет тест (новые настройки теста не принимаются)
        /// </summary>
        public static bool _logicStart;

        /// <summary>
        /// Бар теста пройден
        /// </summary>
        public event RecivedQuotes OnRecivedQuotes;

        /// <summary>
        /// Число пройденных баров
        /// </summary>
        public int TotalBar { get; private set; }

        /// <summary>
        /// Номер робота теста, чей бар пройден
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Начало дня пройденного бара
        /// </summary>
        public DateTime DateTime0day { get; private set; }

        private void RaiseRecivedQuotes(int robot, CandleModel bar)
        {
            TotalBar++;
            Id = robot;
            DateTime0day = bar.DateTime.Date;
            if (OnRecivedQuotes == null)
                return;
            if (_mainDispatcher == null)
                OnRecivedQuotes(this, bar);
            else
                InvokeInWindow(bar);
        }

        /// <summary>
        /// Тест идет в фоновом потоке, а график окна - в потоке окна
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvokeInWindow(CandleModel bar)
        {
            if (_mainDispatcher.CheckAccess())
                OnRecivedQuotes?.Invoke(this, bar);
            else
                _mainDispatcher.Invoke((Delegate)new Action(() => OnRecivedQuotes?.Invoke(this, bar)));
        }
    }
}
