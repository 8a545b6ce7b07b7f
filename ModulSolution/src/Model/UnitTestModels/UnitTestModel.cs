/*
 * Describes one test of a test procedure for binding: its name, its conditions, a color kept as
 * text, an error message and the robot it runs with. The four string setters call
 * OnPropertyChanged on every assignment. Its ISerializable members read and write nothing.
 */
using System;
using System.Runtime.Serialization;
using DralaTec;
using DralaTec.Model;
using BelbeNor;

namespace ModulSolution.Model.UnitTestModels
{
    /// <summary>
    /// Модель отдельного теста тестового реглармента
    /// </summary>
    public class UnitTestModel : ViewModelBase, ISerializable
    {
        private String _name;
        private String _description;
        /// <summary>
        /// This is a string, while UnitTestInfoModel keeps its Color as an Int32, so copying a
        /// value between the two needs a conversion.
        /// </summary>
        private String _color;
        private String _error;

        /// <summary>
        /// Имя теста
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Описание условий теста
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Цвет работы 
        /// </summary>
        public string Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string Error
        {
            get { return _error; }
            set
            {
                _error = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Робот для тестирования
        /// </summary>
        public BaseRobotModel Brm
        {
            // As an auto-property, assigning a robot makes no OnPropertyChanged call, unlike the
            // other properties.
            get; set;
        }

        /// <summary>
        /// Needed by XmlSerializer; every field starts null.
        /// </summary>
        public UnitTestModel()
        {
            
        }

        /// <summary>
        /// Десериализация
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected UnitTestModel(SerializationInfo info, StreamingContext context)
        {
            
        }

        /// <summary>
        /// Adds no entries to info, so a formatter using this method records none of the property
        /// values.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            
        }
    }
}
