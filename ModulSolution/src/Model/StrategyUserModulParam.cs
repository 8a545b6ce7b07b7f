namespace ModulSolution.Model
{
    /// <summary>
    /// Параметры юзера для модуля оптимизатора
    /// </summary>
    public class StrategyUserModulParam
    {
        /// <summary>
        /// Видимость индикатора для виртуальных контрактов
        /// </summary>
        private bool _isVisibleIndikatorForTest;

        /// <summary>
        /// Видимость индикатора для виртуальных контрактов
        /// </summary>
        public bool IsVisibleIndikatorForTest
        {
            get
            {
                // Always returns true and ignores the backing field, so assigning false has no
                // visible effect.
                return true;
            }

            set
            {
            }
        }
    }
}
