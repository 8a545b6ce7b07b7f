using System;
using System.Collections.Generic;

namespace ModulSolution.Model
{
    /// <summary>
    /// Выбранный инструмент (класс и код) терминала; инструменты равны при равных классе и коде
    /// </summary>
    public class GUIDSelected
    {
        public Guid Guid { get; set; }
        public string ClassCode { get; set; }
        public string SecCode { get; set; }

        public string GetInstrumentName
        {
            get { return ClassCode + " " + SecCode; }
        }

        public override bool Equals(object obj)
        {
            return obj is GUIDSelected other && other.ClassCode == ClassCode && other.SecCode == SecCode;
        }

        public override int GetHashCode()
        {
            return (ClassCode + " " + SecCode).GetHashCode();
        }
    }

    /// <summary>
    /// Роботы, уже работающие по инструментам в программе
    /// </summary>
    public class LogicAlert
    {
        public List<Guid> MainListInstrumentAlreadyInProgram { get; set; } = new List<Guid>();
    }
}
