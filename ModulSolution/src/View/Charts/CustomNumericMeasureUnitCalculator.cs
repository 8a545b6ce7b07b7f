/*
 * Supplies a numeric axis measure unit to DevExpress charts through
 * INumericMeasureUnitsCalculator, ignoring every argument and returning zero for any input.
 */
using System.Collections.Generic;
using DevExpress.XtraCharts;

namespace ModulSolution.View.Charts
{
    class CustomNumericMeasureUnitCalculator : INumericMeasureUnitsCalculator
    {
        public double CalculateMeasureUnit(System.Collections.Generic.IEnumerable<DevExpress.XtraCharts.Series> series, double axisLength, int pixelsPerUnit, double visualMin, double visualMax, double wholeMin, double wholeMax)
        {
            return 0;
        }
    }
}
