namespace DralaTec.Model
{
    /// <summary>
    /// Price thresholds for switching a robot on and off. Every value is an int, so prices are held
    /// as whole numbers.
    /// </summary>
    public class ActivationDeactivationModel
    {
        /// <summary>
        ///     Значение цены при котором робот будет активирован
        /// </summary>
        public int LimitValueActivation { get; set; }

        /// <summary>
        ///     Значение цены при котором робот будет дезактивирован
        /// </summary>
        public int LimitValueDeactivation { get; set; }


        /// <summary>
        ///     Значение цены , при котором робот не будет больше активирован
        /// </summary>
        public int StopLimitValueActivation { get; set; }

        /// <summary>
        ///     Значение цены , при котором робот не будет больше дективирован
        /// </summary>
        public int StopLimitValueDeactivation { get; set; }


        /// <summary>
        ///     Доверительный интервал для расчета активации робота OnHistory[0]
        /// </summary>
        public int TrellingValueActivation { get; set; }

        /// <summary>
        ///     Доверительный интервал для расчета ДЕактивации робота
        /// </summary>
        public int TrellingValueDeactivation { get; set; }
    }
}
