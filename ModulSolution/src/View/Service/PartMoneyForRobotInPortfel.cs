/*
 * A data row derived from ViewModelBase that describes how much money one robot gets within a
 * portfolio. It holds identity values (robot name, symbol, class code and GuidAddRobot), cost and
 * Go figures, trade sum, part of money, actual sum, quantity, leverage settings and the
 * IsCalculateFromGo/KoefGo pair. Every property is a plain get/set over a backing field. No
 * calculation happens here, and none of the setters calls anything from ViewModelBase.
 */
using System.Windows;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.RichEdit;
using DralaTec.Model;
using BelbeNor;
using ModulSolution.Model;
using System.Windows.Threading;
using Adapter;
using Adapter.FinInstrument;
using DevExpress.Data;

namespace ModulSolution.View.Service
{
    class PartMoneyForRobotInPortfel: ViewModelBase
    {
        /// <summary>
        /// These identity fields are typed object but exposed as string. The getters cast with
        /// (string), so a value set through the property comes back as the same string, and null
        /// stays null.
        /// </summary>
        private object _nameRobot;
        private object _symbol;
        private object _classCode;

        private double _fullCost;
        private double _go;

        private object _guidAddRobot;

        private double _summForTorg;
        private double _partFromMoney;
        private double _factSummForRobot;

        private int _quantity;

        /// <summary>
        /// IsUseLeverage and the two leverage values are stored separately; nothing in this class
        /// ties the flag to the values.
        /// </summary>
        private bool _isUseLeverage;
        private double _lavarageShort;
        private double _lavarageLong;


        bool _isCalculateFromGo;
        double _koefGo;

        public bool IsUseLeverage
        {
            get => _isUseLeverage;
            set => _isUseLeverage = value;
        }

        public double FullCost
        {
            get => _fullCost;
            set => _fullCost = value;
        }

        public double Go
        {
            get => _go;
            set => _go = value;
        }

        public string NameRobot
        {
            get => (string)_nameRobot;
            set => _nameRobot = value;
        }

        public string Symbol
        {
            get => (string)_symbol;
            set => _symbol = value;
        }

        public string ClassCode
        {
            get => (string)_classCode;
            set => _classCode = value;
        }

        public double SummForTorg
        {
            get => _summForTorg;
            set => _summForTorg = value;
        }

        public double PartFromMoney
        {
            get => _partFromMoney;
            set => _partFromMoney = value;
        }

        public double FactSummForRobot
        {
            get => _factSummForRobot;
            set => _factSummForRobot = value;
        }

        /// <summary>
        /// Quantity is the only whole-number figure; all the money and coefficient values are
        /// doubles.
        /// </summary>
        public int Quantity
        {
            get => _quantity;
            set => _quantity = value;
        }

        public string GuidAddRobot
        {
            get => (string)_guidAddRobot;
            set => _guidAddRobot = value;
        }

        public double LavarageShort
        {
            get => _lavarageShort;
            set => _lavarageShort = value;
        }

        public double LavarageLong
        {
            get => _lavarageLong;
            set => _lavarageLong = value;
        }

        public bool IsCalculateFromGo
        {
            get => _isCalculateFromGo;
            set => _isCalculateFromGo = value;
        }

        public double KoefGo
        {
            get => _koefGo;
            set => _koefGo = value;
        }
    }
}
