/*
 * Holds the editable settings for a forward-test run as a bindable, serializable object. Each
 * private field backs one public property. The setter stores the value and then calls
 * OnPropertyChanged with that property's name, so anything subscribed to the object hears about
 * every assignment. The fields form several groups: strategy and test identifiers, score metrics
 * each paired with a Weight value, additional metrics with their own weights, a final-result flag,
 * a script name and a list of UserParamModel entries. Persistence is left to ViewModelBase.
 * GetObjectData forwards to the base, and the deserialization constructor reads values back
 * through GetSerializable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using BelbeNor.CommonSettings.Testing;
using System.Xml.Serialization;

namespace BelbeNor.CommonSettings.Forvard
{
    /// <summary>
    /// Serializable marks the type for runtime serialization. KnownType adds
    /// List&lt;UserParamModel&gt; to the types DataContractSerializer accepts for this class,
    /// matching the declared type of UserParam.
    /// </summary>
    [Serializable]
    [KnownType(typeof(List<UserParamModel>))]
    public class ForvardSettingModel : ViewModelBase, ISerializable
    {

        /// <summary>
        /// Strategy name and directory are plain strings with no validation, so both stay null
        /// until a setter or deserialization assigns them.
        /// </summary>
        private string _nameStratetgy;
        private string _dirStratetgy;
        /// <summary>
        /// Each test count is an int stored next to a free-form type string. No code here ties the
        /// two together or limits the range, and both ints start at 0.
        /// </summary>
        private int _historyTest;
        private string _historyTestType;
        private int _realTest;
        private string _realTestType;

        /// <summary>
        /// CountResult starts at 0 and IsSaveTrades at false; neither is read anywhere in this
        /// class.
        /// </summary>
        private int _countResult;
        private bool _isSaveTrades;

        //Параметры очков:
        //------------------

        private double _koefSharp;
        /// <summary>
        /// Score metrics come in value/weight pairs, with each metric field (starting with
        /// _koefSharp above) followed by its Weight field. All are double except _deals, which is
        /// int, so a deals value such as 10.5 cannot be stored while its weight can.
        /// </summary>
        private double _koefSharpWeight;
        private double _yearProfitPercents;
        private double _yearProfitPercentsWeight;
        private int _deals;
        private double _dealsWeight;
        private double _profitDealPercents;
        private double _profitDealPercentsWeight;
        private double _drowDawn;
        private double _drowDawnWeight;
        private double _avgProfitLoss;
        private double _avgProfitLossWeight;
        private double _factorRecovery;
        private double _factorRecoveryWeight;
        private double _profitFactor;
        private double _profitFactorWeight;


        //Дополнительные параметры

        //1) Процент профитных тестов относительно всех тестов
        private double _profitTestsPercents;
        /// <summary>
        /// Each additional metric follows the same value/weight pairing as the score block. These
        /// four pairs exist only in this class and not in OptimizationSettingModel.
        /// </summary>
        private double _profitTestsPercentsWeight;

        //2) Коэффициент соотношения Тест/Реал Drawdawn (например DD реал в 2 раза выше Теста, то стратегию нужно отбросить).
        private double _koefDd;
        private double _koefDdWeight;

        //3) Средний коэффициент эффективности форвардного теста 
        //Как все тесты показали в среднем относительно бэктестов (Это коэффициент эффективности исходной стратегии, насколько тесты показали лучший результат чем бэктесты: например тесты сливают на 10% больше чем бэктесты или на 10% больше залили).

        private double _avgForvadreffectivity;
        private double _avgForvadreffectivityWeight;

        //4) Соотношения Profit/DrawDawn
        private double _ProfitDd;
        private double _ProfitDdWeight;

        //-------------------
        //Надо ли в финальный результат включать нормализованное значение MaxWeight 
        //в том случае если MaxWeight больше еденицы?
        private bool _isFinalResultNormaFromMaxweight;


        /// <summary>
        /// Like the other string fields, _nameScript starts null.
        /// </summary>
        private string _nameScript;

        //Параметры из скрипта.
        private List<UserParamModel> _userParam = new List<UserParamModel>();

        public string NameStratetgy
        {
            // The getter returns the stored field directly, so a never-assigned name comes back as
            // null.
            get => _nameStratetgy;
            set
            {
                // The value is stored before OnPropertyChanged runs, so a handler that reads
                // NameStratetgy already sees the new value. There is no equality check, so
                // assigning the same string again still raises a notification.
                _nameStratetgy = value;
                // Using nameof keeps the reported name tied to the property, so renaming the
                // property also renames what subscribers receive.
                OnPropertyChanged(nameof(NameStratetgy));

            }
        }

        public string DirStratetgy
        {
            get => _dirStratetgy;
            set
            {
                _dirStratetgy = value;
                OnPropertyChanged(nameof(DirStratetgy));

            }
        }

        public int HistoryTest
        {
            get => _historyTest;
            set
            {
                // Any int is accepted, including 0 and negatives; nothing clamps it here.
                _historyTest = value;
                OnPropertyChanged(nameof(HistoryTest));

            }
        }

        public string HistoryTestType
        {
            get => _historyTestType;
            set
            {
                _historyTestType = value;
                OnPropertyChanged(nameof(HistoryTestType));

            }
        }

        public int RealTest
        {
            get => _realTest;
            set
            {
                _realTest = value;
                OnPropertyChanged(nameof(RealTest));

            }
        }

        public string RealTestType
        {
            get => _realTestType;
            set
            {
                _realTestType = value;
                OnPropertyChanged(nameof(RealTestType));

            }
        }

        public int CountResult
        {
            get => _countResult;
            set
            {
                // CountResult takes any int as given, so 0 or a negative value is stored
                // unchanged.
                _countResult = value;
                OnPropertyChanged(nameof(CountResult));

            }
        }

        public bool IsSaveTrades
        {
            get => _isSaveTrades;
            set
            {
                _isSaveTrades = value;
                OnPropertyChanged(nameof(IsSaveTrades));
            }
        }

        public bool IsFinalResultNormaFromMaxweight
        {
            get => _isFinalResultNormaFromMaxweight;
            set
            {
                // This is only a stored switch, false by default; no calculation in this class
                // reads it.
                _isFinalResultNormaFromMaxweight = value;
                OnPropertyChanged(nameof(IsFinalResultNormaFromMaxweight));
            }
        }

        //Параметры очков:
        //---------------------------------------

        public double KoefSharp
        {
            get => _koefSharp;
            set
            {
                // Every score setter follows the same store-then-notify pattern without a range
                // check, so a negative weight such as -0.5 is kept exactly as given.
                _koefSharp = value;
                OnPropertyChanged(nameof(KoefSharp));

            }
        }

        public double KoefSharpWeight
        {
            get => _koefSharpWeight;
            set
            {
                _koefSharpWeight = value;
                OnPropertyChanged(nameof(KoefSharpWeight));

            }
        }

        public double YearProfitPercents
        {
            get => _yearProfitPercents;
            set
            {
                _yearProfitPercents = value;
                OnPropertyChanged(nameof(YearProfitPercents));

            }
        }

        public double YearProfitPercentsWeight
        {
            get => _yearProfitPercentsWeight;
            set
            {
                _yearProfitPercentsWeight = value;
                OnPropertyChanged(nameof(YearProfitPercentsWeight));

            }
        }

        public int Deals
        {
            get => _deals;
            set
            {
                // Deals is int while DealsWeight is double, so putting 12.7 into Deals needs an
                // explicit cast, which truncates it to 12.
                _deals = value;
                OnPropertyChanged(nameof(Deals));

            }
        }

        public double DealsWeight
        {
            get => _dealsWeight;
            set
            {
                _dealsWeight = value;
                OnPropertyChanged(nameof(DealsWeight));

            }
        }

        public double ProfitDealPercents
        {
            get => _profitDealPercents;
            set
            {
                _profitDealPercents = value;
                OnPropertyChanged(nameof(ProfitDealPercents));

            }
        }

        public double ProfitDealPercentsWeight
        {
            get => _profitDealPercentsWeight;
            set
            {
                _profitDealPercentsWeight = value;
                OnPropertyChanged(nameof(ProfitDealPercentsWeight));

            }
        }

        public double DrowDawn
        {
            get => _drowDawn;
            set
            {
                // The drawdown value is stored as given; this class fixes no sign convention for
                // it.
                _drowDawn = value;
                OnPropertyChanged(nameof(DrowDawn));

            }
        }

        public double DrowDawnWeight
        {
            get => _drowDawnWeight;
            set
            {
                _drowDawnWeight = value;
                OnPropertyChanged(nameof(DrowDawnWeight));

            }
        }

        public double AvgProfitLoss
        {
            get => _avgProfitLoss;
            set
            {
                _avgProfitLoss = value;
                OnPropertyChanged(nameof(AvgProfitLoss));

            }
        }

        public double AvgProfitLossWeight
        {
            get => _avgProfitLossWeight;
            set
            {
                _avgProfitLossWeight = value;
                OnPropertyChanged(nameof(AvgProfitLossWeight));

            }
        }

        public double FactorRecovery
        {
            get => _factorRecovery;
            set
            {
                _factorRecovery = value;
                OnPropertyChanged(nameof(FactorRecovery));

            }
        }

        public double FactorRecoveryWeight
        {
            get => _factorRecoveryWeight;
            set
            {
                _factorRecoveryWeight = value;
                OnPropertyChanged(nameof(FactorRecoveryWeight));

            }
        }

        public double ProfitFactor
        {
            get => _profitFactor;
            set
            {
                _profitFactor = value;
                OnPropertyChanged(nameof(ProfitFactor));

            }
        }

        public double ProfitFactorWeight
        {
            get => _profitFactorWeight;
            set
            {
                _profitFactorWeight = value;
                OnPropertyChanged(nameof(ProfitFactorWeight));

            }
        }

        //Дополнительные параметры
        //---------------------------------------

        public double ProfitTestsPercents
        {
            get => _profitTestsPercents;
            set
            {
                // ProfitTestsPercents accepts values outside 0 to 100; for example, 150.0 is
                // stored unchanged.
                _profitTestsPercents = value;
                OnPropertyChanged(nameof(ProfitTestsPercents));

            }
        }

        public double ProfitTestsPercentsWeight
        {
            get => _profitTestsPercentsWeight;
            set
            {
                _profitTestsPercentsWeight = value;
                OnPropertyChanged(nameof(ProfitTestsPercentsWeight));

            }
        }

        public double KoefDd
        {
            get => _koefDd;
            set
            {
                // KoefDd only stores the ratio threshold; no comparison of test and real drawdown
                // happens in this class.
                _koefDd = value;
                OnPropertyChanged(nameof(KoefDd));

            }
        }

        public double KoefDdWeight
        {
            get => _koefDdWeight;
            set
            {
                _koefDdWeight = value;
                OnPropertyChanged(nameof(KoefDdWeight));

            }
        }

        public double AvgForvadreffectivity
        {
            get => _avgForvadreffectivity;
            set
            {
                _avgForvadreffectivity = value;
                OnPropertyChanged(nameof(AvgForvadreffectivity));

            }
        }

        public double AvgForvadreffectivityWeight
        {
            get => _avgForvadreffectivityWeight;
            set
            {
                _avgForvadreffectivityWeight = value;
                OnPropertyChanged(nameof(AvgForvadreffectivityWeight));

            }
        }


        public double ProfitDd
        {
            get => _ProfitDd;
            set
            {
                // The properties map one to one onto _ProfitDd and _ProfitDdWeight, the only
                // fields here whose names start with a capital after the underscore.
                _ProfitDd = value;
                OnPropertyChanged(nameof(ProfitDd));

            }
        }

        public double ProfitDdWeight
        {
            get => _ProfitDdWeight;
            set
            {
                _ProfitDdWeight = value;
                OnPropertyChanged(nameof(ProfitDdWeight));

            }
        }

        public string NameScript
        {
            get => _nameScript;
            set
            {
                // Same pattern as the other setters: the script name is stored as is and a
                // notification follows.
                _nameScript = value;
                OnPropertyChanged(nameof(NameScript));

            }
        }

        public List<UserParamModel> UserParam
        {
            get => _userParam;
            set
            {
                // The setter swaps the whole list reference and then notifies. Adding or removing
                // items on the existing list does not pass through here, so those edits raise no
                // notification. Null is accepted and replaces the empty list created by the field
                // initializer.
                _userParam = value;
                OnPropertyChanged(nameof(UserParam));
            }
        }

        #region Конструктор

        /// <summary>
        /// Both constructors leave every field at its default, apart from the empty UserParam list
        /// set by the field initializer. A call written as new ForvardSettingModel() binds to the
        /// parameterless constructor below, because C# prefers the overload that needs no default
        /// arguments. A call such as new ForvardSettingModel(true) binds here.
        /// </summary>
        public ForvardSettingModel(bool isDefault = false)
        {
        }

        public ForvardSettingModel()
        {

        }

        /// <summary>
        /// Конструктор десериализации: все свойства, записанные GetObjectData (ViewModelBase)
        /// </summary>
        public ForvardSettingModel(SerializationInfo info, StreamingContext context)
        {
            // Field initializers run before this body, so _userParam already holds an empty list
            // when GetSerializable starts. What GetSerializable restores is decided by
            // ViewModelBase.
            GetSerializable(info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writing is delegated to ViewModelBase with the same info and context, so the set of
            // stored values is decided there. GetSerializable in the constructor above reads them
            // back.
            base.GetObjectData(info, context);
        }

        #endregion




    }




}
