using System.Collections.Generic;

namespace BelbeNor.Models.Structure
{
    /// <summary>
    /// Сценарий: инструмент и файл истории источника
    /// </summary>
    public class ScenariesInstruments
    {
        public string NameScenaries { get; set; }

        public string Symbol { get; set; }

        /// <summary>
        /// Источник и файл: "источник\файл"
        /// </summary>
        public string SourceDataPath { get; set; }
    }

    /// <summary>
    /// Библиотека сценариев хранилищ
    /// </summary>
    public class ScenariesContext
    {
        public List<ScenariesInstruments> ScenariesInstruments { get; } = new List<ScenariesInstruments>();
    }
}
