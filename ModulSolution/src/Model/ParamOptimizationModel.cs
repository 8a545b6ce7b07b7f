/*
 * Describes one tunable parameter: its name, current value, Min–Max range, step and whether it
 * takes part in optimization. IsUse, NameOfParam, RangeFrom and RangeTo add no state of their own.
 * They read and write the same backing fields under other names, so setting RangeFrom changes Min
 * as well. Copy takes settings from another instance.
 */
namespace ModulSolution.Model
{
    public class ParamOptimizationModel : BelbeNor.ViewModelBase
    {
        public ParamOptimizationModel()
        {
        }

        private string _name;
        private double _value;
        private double _min;
        private double _max;
        private double _step;
        private bool _isOptimization;

        /// <summary>
        /// Copy does not touch CurValue or NameControl, so after a copy they keep this instance's
        /// values.
        /// </summary>
        public double CurValue { get; set; }
        public string NameControl { get; set; }
        public bool IsSystem { get; set; }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public double Min
        {
            get { return _min; }
            set { _min = value; }
        }

        public double Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public double Step
        {
            get { return _step; }
            set { _step = value; }
        }

        public bool IsOptimization
        {
            get { return _isOptimization; }
            set { _isOptimization = value; }
        }

        /// <summary>
        /// Имена колонок таблицы оптимизации окна теста: оптимизируется ли, имя и диапазон параметра
        /// </summary>
        public bool IsUse
        {
            get { return IsOptimization; }
            set { IsOptimization = value; }
        }

        /// <summary>
        /// Read-only alias that changes only through Name.
        /// </summary>
        public string NameOfParam => Name;

        public double RangeFrom
        {
            get { return Min; }
            set { Min = value; }
        }

        public double RangeTo
        {
            get { return Max; }
            set { Max = value; }
        }

        /// <summary>
        /// A null model throws NullReferenceException at the first assignment.
        /// </summary>
        public void Copy(ParamOptimizationModel model)
        {
            this.Name = model.Name;
            this.IsSystem = model.IsSystem;
            this.Step = model.Step;
            this.Value = model.Value;
            this.Max = model.Max;
            this.Min = model.Min;
            this.IsOptimization = model.IsOptimization;
        }
    }
}
