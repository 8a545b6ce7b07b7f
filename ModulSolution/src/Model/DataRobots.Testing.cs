using BelbeNor.Models;
using HistoryStorage.Model;

namespace ModulSolution.Model
{
    /// <summary>
    /// Тесты на истории: хранилища и период теста программы
    /// </summary>
    public partial class DataRobots
    {
        /// <summary>
        /// Хранилища истории программы, на свечах которых идут тесты
        /// </summary>
        public Storages Storages { get; set; }

        /// <summary>
        /// Период теста, выбранный последним
        /// </summary>
        public PeriodTestModel PeriodTest { get; set; }
    }
}
