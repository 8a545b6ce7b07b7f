using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.BaseClass;

namespace DralaTec.Model
{
    /// <summary>
    /// Отчёт робота для окон анализа: выборка закрытых сделок, строка на сделку; ячейки: 0 - время
    /// выхода, 1 - инструмент, 2 - направление, 3 - объём, 4 - цена выхода, 5 - результат
    /// </summary>
    public class RobotReport
    {
        public RobotReport(IEnumerable<IStatisticDeal> deals)
        {
            Выборка = (deals ?? Enumerable.Empty<IStatisticDeal>())
                .Where(d => d.IsDealClose)
                .Select(d => new[]
                {
                    new ReportCell { DataTime = d.DateTimeExit, Value = d.DateTimeExit },
                    new ReportCell { DataTime = d.DateTimeExit, Value = d.Symbol },
                    new ReportCell { DataTime = d.DateTimeExit, Value = d.IsLong ? "Long" : "Short" },
                    new ReportCell { DataTime = d.DateTimeExit, Value = d.Quantity },
                    new ReportCell { DataTime = d.DateTimeExit, Value = d.PriceExit },
                    new ReportCell { DataTime = d.DateTimeExit, Value = d.ProfitLoss }
                })
                .ToList();
        }

        public List<ReportCell[]> Выборка { get; }
    }

    public class ReportCell
    {
        public DateTime DataTime { get; set; }
        public object Value { get; set; }
    }
}
