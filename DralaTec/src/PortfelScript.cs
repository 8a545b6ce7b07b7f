/*
 * Holds the state a portfolio script works with: its script lists, the portfolio, a strategy
 * parameter description and chart column models. Derived classes override Execute and
 * GetAttributesPortfel to supply behaviour.
 */
using System.Collections.Generic;
using DralaTec.Model.Portfels;
using DralaTec.Model;
using DralaTec.ScanerModel;

namespace DralaTec
{
    /// <summary>
    /// Кастомизация робота для портфеля!!!
    /// </summary>
    
    public class PortfelScript
    {
        /// <summary>
        /// Лист нескольких скриптов работающих на одном портфеле.
        /// </summary>
        public List<Script> Scripts;
        public List<Script> RunScripts;
        PortfelRobotModel _portfel;
        private DescriptionParamStratetgiesModel _desParamStratetgy;
        private List<ScanerColChartModel> _chartPortfelModel;

        internal void PortfelRobotSet(PortfelRobotModel portfel, BaseRobotModel brm)
        {
        }

        internal void SetPortfel(PortfelRobotModel portfel)
        {
        }

        /// <summary>
        /// Has no body here, so calling it on a class that does not override it has no effect.
        /// </summary>
        public virtual void Execute() {}

        /// <summary>
        /// Можно не использовать и совместить с Execute
        /// </summary>
        public virtual void GetAttributesPortfel() { }

        /// <summary>
        /// Reads and writes the backing field directly, with no check, so null can be stored.
        /// </summary>
        public DescriptionParamStratetgiesModel DesParamStratetgy { get { return _desParamStratetgy; } set { _desParamStratetgy = value; } }

        public void SetInfo(string value)
        {
        }

        #region ParamOptimization

        public void ChangeParamOptimizationPortfel(ParamOptimization param)
        {
        }

        #endregion

        /// <summary>
        /// Hands out and stores the list reference itself, so a caller's changes to that list show
        /// up in this instance.
        /// </summary>
        public List<ScanerColChartModel> ChartPortfelModel { get => _chartPortfelModel; set => _chartPortfelModel = value; }
    }
}
