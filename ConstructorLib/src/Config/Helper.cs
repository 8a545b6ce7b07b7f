/*
 * Holds shared configuration for the block constructor: integer-backed enums for block kinds, data
 * types, categories, loop kinds and input controls, and static lists of type choices, zoom labels
 * and indicator line names. The static constructor fills the zoom labels and the indicator table
 * once, before first use. GetListProp builds the combo-box property for list operations.
 * RowFromItem unwraps a row control from a list item, and CodePrepare wraps generated statements
 * in a compilable class.
 */
using ConstructorLib.Logic;
using ConstructorLib.View.Contorols;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConstructorLib.Config
{
    public static class Helper
    {
        /// <summary>
        /// Kinds of undoable user action. Empty is 0, so a field of this type that was never set
        /// reads as no action.
        /// </summary>
        public enum UndoLastAction
        {
            Empty,
            BlockCreation,
            BlockDrag,
            RowCreation,
            RowDrag,
            BlockChanging,
            BlockDelete,
            RowDelete
        }


        public enum ClickObj
        {
            unknown,
            block,
            row
        }

        public enum CopyMode
        {
            Copy,
            Cut
        }

        /// <summary>
        /// Block kinds are stored as plain ints, as in BlockInfo.BlockType, so each member's
        /// numeric position matters. Inserting or reordering distinct members changes the meaning
        /// of saved blocks and of literals such as 13 and 15 in GetListProp.
        /// </summary>
        public enum BlockType
        {
            Common,
            DeclareVar,
            DeclareClass,
            ClassObj,
            Var,
            Loop,
            Function,
            Value,
            CreateParamOpt,
            ParamOptObj,
            Enum,
            CreateIndicator,
            IndicatorObj,
            List,
            FinInfo,
            Candles,
            Method,
            Class,
            // Виды блоков, которых нет выше
            PositionBlock,
            User,
            ClassComponent,
            ClassMethod,
            SimpleCommand,
            If,
            ClassComponentAssignment,
            CSharpCommand,
            Comment,
            Strategy,
            Usual,
            MethodArgAndAdditionList,
            MethodArgAndIndicatorList,
            AdditionClass,
            FieldAccess,
            Directions,
            ForMap,
            BracketGroup,
            Compare,
            OperatorIf,
            CompareEnd,
            MathFunction,
            MathOperator,
            listCall,
            indot,
            finInfoClass,
            FIELD,
            /// <summary>
            /// CONSTRUCTOR is the last distinct kind, and every member after it is an alias that
            /// shares another member's value. A new distinct kind must go right after this one. A
            /// member without an initializer placed after an alias takes that alias's value plus
            /// one and collides: after GetPosition it would equal User.
            /// </summary>
            CONSTRUCTOR,
            // Те же виды блоков под другими именами
            CommonBlock = Common,
            DeclareVarFromList = CreateParamOpt,
            ClassVarDeclaration = CreateParamOpt,
            CreateVarFromText = Value,
            EditableValue = Value,
            Values = Value,
            Const = Value,
            ClassInformation = ClassObj,
            classType = ClassObj,
            VARIABLE_PROPERTY = ClassObj,
            ClassVar = ParamOptObj,
            CandlesBlock = Candles,
            CandleBlueprint = Candles,
            DeclareMethod = Method,
            FunctionDeclaration = Method,
            MethodSignatureBlock = Method,
            DeclareClassUser = Class,
            ClassCreate = Class,
            /// <summary>
            /// Variable, UserVariableDeclaration and the next three names all have DeclareVar's
            /// value. Enum.ToString or Enum.GetName on that value returns just one of the names, so
            /// code that compares names instead of values may not match.
            /// </summary>
            Variable = DeclareVar,
            UserVariableDeclaration = DeclareVar,
            VarDeclaringBlock = DeclareVar,
            declareVar = DeclareVar,
            VARIABLE_CREATION = DeclareVar,
            UserVariable = Var,
            variable = Var,
            VarSettingBlock = Var,
            ListVariable = List,
            listGeneral = List,
            ArrayDeclaringBlock = List,
            For = Loop,
            WorkingCycle = Loop,
            /// <summary>
            /// ifControl aliases Loop here, whereas in LoopType the If alias points to IfWhile.
            /// </summary>
            ifControl = Loop,
            WorkingFunction = Function,
            action = Function,
            FUNCTION_INVOCATIONS = Function,
            Indicator = IndicatorObj,
            indicator = IndicatorObj,
            IndicatorDeclaration = CreateIndicator,
            dsCreateCall = CreateIndicator,
            VARIABLE_CREATION_NUGET = CreateIndicator,
            finInfoCall = FinInfo,
            method = Method,
            CLASS_CREATION = DeclareClass,
            Comments = Comment,
            GetPosition = PositionBlock
        }



        /// <summary>
        /// Data types are kept as ints in Argument.DataType and in BlockBaseInformation.DataType
        /// and ValueDataType, so the same ordering rule applies: new distinct types must not shift
        /// existing values.
        /// </summary>
        public enum DataType
        {
            None,
            Int,
            Double,
            String,
            Bool,
            Var,
            DateTime,
            List,
            Func,
            Class,
            ListString,
            Enum,
            Interface,
            UserChartPropModel,
            RangeBarCol,
            Color,
            TimeSpan,
            // Типы, которых нет выше
            Instrument,
            LambadaList,
            lmdEnum,
            lmdMathObject,
            lmdString,
            _repeats,
            _candle,
            _candleSeries,
            /// <summary>
            /// lmdClass (25) is the last distinct type, and every member after it is an alias. For
            /// example, INT, Integer and Int are all 1, and Str, TEXT and _str are all 3.
            /// </summary>
            lmdClass,
            // Те же типы под другими именами
            INT = Int,
            Integer = Int,
            Str = String,
            TEXT = String,
            _str = String,
            NUMERIC = Double,
            _boolean = Bool,
            ENUM = Enum,
            EnumHelp = Enum,
            ClassObj = Class,
            ListLineParam = UserChartPropModel,
            ListRangeBar = RangeBarCol,
            LIST_TYPE = List,
            Time = TimeSpan,
            color = Color,
            Boolean = Bool
        }



        /// <summary>
        /// Categories are held as ints in BlockInfo.Category. Hidden is 0, so a block whose
        /// category was never set falls in Hidden.
        /// </summary>
        public enum CategoryType
        {
            Hidden,
            Indicator,
            UserParam,
            MathFunction,
            ServiceParam,
            UserCategory,
            TradeOperations,
            Script,
            EnumCategory,
            Position,
            Candles,
            LogicOperations,
            Drawning,
            SavedCode,
            Generic,
            Function,
            JournalTrade,
            VarAction,
            LoopConstr,
            /// <summary>
            /// Draw is the only alias here and equals Drawning (12).
            /// </summary>
            Draw = Drawning
        }

        /// <summary>
        /// Loop kinds are stored as ints in BlockBaseInformation.LoopType, and None (0) is what an
        /// unset block holds. For and VarInc equal ForPlus (1), VarDec equals ForMinus, If equals
        /// IfWhile, and ElseBlock equals Else.
        /// </summary>
        public enum LoopType
        {
            None,
            ForPlus,
            ForMinus,
            While,
            IfWhile,
            Else,
            ForEach,
            If = IfWhile,
            VarInc = ForPlus,
            For = ForPlus,
            VarDec = ForMinus,
            ElseBlock = Else
        }



        /// <summary>
        /// Control kinds are stored as ints in the PropertyInputType of Argument and BlockProperty.
        /// GetBaseProps uses 0 (TextBox), while GetListProp and ClassInfo use ComboBox (2).
        /// DropDown, TrueFalseList and ListOfSimilarBlockOverloads all share ComboBox's value and
        /// select the same control.
        /// </summary>
        public enum InputTypes
        {
            TextBox,
            CheckBox,
            ComboBox,
            DigitBox,
            Numberpicker,
            TimePicker,
            DatePicker,
            ColorDialog,
            Hidden,
            InputTimeframe,
            TextBoxWithDescription,
            TEXT = TextBox,
            DropDown = ComboBox,
            ListOfSimilarBlockOverloads = ComboBox,
            TrueFalseList = ComboBox,
            InputInt = DigitBox,
            NUMERIC = DigitBox,
            COMBO_TO_NUD = Numberpicker,
            COLOR = ColorDialog
        }

        /// <summary>
        /// blocks is 0 and props is 1. InPlaceArg aliases blocks, while Manual and Name both alias
        /// props.
        /// </summary>
        public enum ArgInputType
        {
            blocks,
            props,
            InPlaceArg = blocks,
            Manual = props,
            Name = props
        }

        /// <summary>
        /// Nothing in this class assigns DataTypeName, so it stays null until some caller sets it.
        /// </summary>
        public static Dictionary<string, string> DataTypeName { get; set; }
        /// <summary>
        /// Static field initializers run before the static constructor body, which is why
        /// IndicatorLines already exists when the constructor calls Add on it.
        /// </summary>
        public static Dictionary<string, List<IndicatorDropDown>> IndicatorLines { get; set; } = new Dictionary<string, List<IndicatorDropDown>>();
        /// <summary>
        /// TypeList and ReturnTypeList are single, shared, mutable lists in which Name holds the C#
        /// type text and DisplayName the label. ReturnTypeList has six entries: TypeList's four
        /// plus bool and void.
        /// </summary>
        public static List<BaseDropDownList> TypeList { get; set; } = new List<BaseDropDownList> { new BaseDropDownList { Name = "int", DisplayName = "Целое число" }, new BaseDropDownList { Name = "double", DisplayName = "Дробное число" }, new BaseDropDownList {Name = "string", DisplayName = "Строка" }, new BaseDropDownList { Name = "List<double>", DisplayName = "Список дробных чисел" } };
        public static List<BaseDropDownList> ReturnTypeList { get; set; } = new List<BaseDropDownList> { new BaseDropDownList { Name = "int", DisplayName = "Целое число" }, new BaseDropDownList { Name = "bool", DisplayName = "Булевое значение" }, new BaseDropDownList { Name = "double", DisplayName = "Дробное число" }, new BaseDropDownList {Name = "string", DisplayName = "Строка"}, new BaseDropDownList { Name = "List<double>", DisplayName = "Список дробных чисел" }, new BaseDropDownList { Name = "void", DisplayName = "Ничего" } };

        /// <summary>
        /// The zoom labels are assigned in the static constructor and gathered into Scales in
        /// ascending order, from 50 % to 200 %.
        /// </summary>
        public static string Scale50;
        public static string Scale75;
        public static string Scale100;
        public static string Scale150;
        public static string Scale200;
        public static List<string> Scales;

        static Helper()
        {
            Scale50 = "50 %";
            Scale75 = "75 %";
            Scale100 = "100 %";
            Scale150 = "150 %";
            Scale200 = "200 %";
            Scales = new List<string> { Scale50, Scale75, Scale100, Scale150, Scale200 };

            // Keys are indicator names, and each value lists that indicator's output lines in
            // order, with LineNum as the zero-based line index kept as a string; for example, Adx
            // maps ADX, DI+ and DI- to 0, 1 and 2. Dictionary.Add throws on a duplicate key.
            // Inside a static constructor that surfaces as TypeInitializationException and leaves
            // Helper unusable, so each key must be added only once.
            IndicatorLines.Add("Ac", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "AC", LineNum = "0" } });
            IndicatorLines.Add("Ad", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "AD", LineNum = "0" } });
            IndicatorLines.Add("Adx", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "ADX", LineNum = "0" }, new IndicatorDropDown { Name = "DI+", LineNum = "1" }, new IndicatorDropDown { Name = "DI-", LineNum = "2" } });
            IndicatorLines.Add("Adx2", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "ADX", LineNum = "0" }, new IndicatorDropDown { Name = "DI+", LineNum = "1" }, new IndicatorDropDown { Name = "DI-", LineNum = "2" } });
            IndicatorLines.Add("Ama", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "AMA", LineNum = "0" } });
            IndicatorLines.Add("Alligator", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "челюсти", LineNum = "0" }, new IndicatorDropDown { Name = "зубы", LineNum = "1" }, new IndicatorDropDown { Name = "губы", LineNum = "2" } });
            IndicatorLines.Add("Ao", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "AO", LineNum = "0" } });
            IndicatorLines.Add("Atr", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "ATR", LineNum = "0" } });
            IndicatorLines.Add("BollinderBands", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "средняя линия", LineNum = "0" }, new IndicatorDropDown { Name = "верхняя линия", LineNum = "1" }, new IndicatorDropDown { Name = "нижняя линия", LineNum = "2" } });
            IndicatorLines.Add("Cci", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "CCI", LineNum = "0" } });

            IndicatorLines.Add("ChaikinOscillator", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "осцилятор Чайкина", LineNum = "0" } });
            IndicatorLines.Add("CumulVolume", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "накопленный объем", LineNum = "0" } });
            IndicatorLines.Add("DiPlus", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "DI+", LineNum = "0" } });
            IndicatorLines.Add("Fractals", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "верхний фрактал (линия)", LineNum = "0" }, new IndicatorDropDown { Name = "нижний фрактал (линия)", LineNum = "1" }, new IndicatorDropDown { Name = "верхний фрактал (точки)", LineNum = "2" }, new IndicatorDropDown { Name = "нижний фрактал (точки)", LineNum = "3" } });
            IndicatorLines.Add("FractalsDotted", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "верхний фрактал (линия)", LineNum = "0" }, new IndicatorDropDown { Name = "нижний фрактал (линия)", LineNum = "1" } });
            IndicatorLines.Add("Ichimoku", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "Tenkan", LineNum = "0" }, new IndicatorDropDown { Name = "Kijun", LineNum = "1" }, new IndicatorDropDown { Name = "Senkou Span1", LineNum = "2" }, new IndicatorDropDown { Name = "Senkou Span2", LineNum = "3" } });
            IndicatorLines.Add("Macd", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "Macd", LineNum = "0" }, new IndicatorDropDown { Name = "Сигнальная линия", LineNum = "1" }, new IndicatorDropDown { Name = "Macd гистограмма", LineNum = "2" } });
            IndicatorLines.Add("Momentum", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "Momentum", LineNum = "0" } });
            IndicatorLines.Add("MovingAvarage", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "скользящая средняя", LineNum = "0" } });
            IndicatorLines.Add("Osma", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "MACD", LineNum = "0" }, new IndicatorDropDown { Name = "сигнальная линия", LineNum = "1" }, new IndicatorDropDown { Name = "Osma гистограмма", LineNum = "2" } });
            IndicatorLines.Add("ParabolicSar", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "SAR", LineNum = "0" }, new IndicatorDropDown { Name = "Предыдущее значение SAR", LineNum = "1" } });
            IndicatorLines.Add("Pivot", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "верхний пивот (линия)", LineNum = "0" }, new IndicatorDropDown { Name = "нижний пивот (линия)", LineNum = "1" }, new IndicatorDropDown { Name = "верхний пивот (точка)", LineNum = "2" }, new IndicatorDropDown { Name = "нижний пивот (точка)", LineNum = "3" } });
            IndicatorLines.Add("PriceChannel", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "верхний канал", LineNum = "0" }, new IndicatorDropDown { Name = "нижний канал", LineNum = "1" } });
            IndicatorLines.Add("Rsi", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "RSI", LineNum = "0" } });
            IndicatorLines.Add("Stochastic", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "%K", LineNum = "0" }, new IndicatorDropDown { Name = "%D", LineNum = "1" } });
            IndicatorLines.Add("Trix", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "TRIX", LineNum = "0" } });
            IndicatorLines.Add("VolBuySell", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "объем покупок", LineNum = "0" }, new IndicatorDropDown { Name = "объем продаж", LineNum = "1" } });
            IndicatorLines.Add("Volume", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "объем", LineNum = "0" } });
            IndicatorLines.Add("Vwap", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "VWAP", LineNum = "0" } });
            IndicatorLines.Add("WilliamsPercentsR", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "% Range", LineNum = "0" } });
            IndicatorLines.Add("Envelopes", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "Средний канал", LineNum = "0" }, new IndicatorDropDown { Name = "Верхний канал", LineNum = "1" }, new IndicatorDropDown { Name = "Нижний канал", LineNum = "2" } });
            IndicatorLines.Add("ChaikinVolatility", new List<IndicatorDropDown> { new IndicatorDropDown { Name = "Линия", LineNum = "0" }, new IndicatorDropDown { Name = "Другая линия", LineNum = "1" } });
        }

    /// <summary>
    /// Returns a new combo-box property for choosing a list operation, with index 0 selected and
    /// key listProp. By position in BlockType, 13 is List and 15 is Candles; those two get only
    /// Индекс and Количество, and every other block type gets all eight operations. For example,
    /// GetListProp(13) yields two choices, while GetListProp(4, "prices") yields eight choices with
    /// ValStr "Индекс prices" and key "listProp_prices".
    /// </summary>
    public static BlockProperty GetListProp(int blockType, string listVarName = null)
        {
            var ListProp = new BlockProperty();
            if (blockType == 13 || blockType == 15)
            {
                ListProp = new BlockProperty()
                {
                    PropertyInputType = (int)Helper.InputTypes.ComboBox,
                    InputCollection = new List<string> { "Индекс", "Количество" },
                    PropertyDisplayName = "Значение списка",
                    ValSelectedIndex = 0,
                    ValStr = "Индекс",
                    PropertyKey = "listProp"
                };
            }
            else
            {
                ListProp = new BlockProperty()
                {
                    PropertyInputType = (int)Helper.InputTypes.ComboBox,
                    InputCollection = new List<string> { "Индекс", "Количество", "Список", "Значение по индексу", "Добавить объект", "Вставить объект по индексу", "Удалить объект", "Удалить объект по индексу" },
                    PropertyDisplayName = "Значение списка",
                    ValSelectedIndex = 0,
                    ValStr = "Индекс",
                    PropertyKey = "listProp"
                };
            }
            // Any non-null name rewrites ValStr and the key, even an empty string, which gives the
            // key "listProp_". Passing a name keeps the properties of different list variables
            // under distinct keys.
            if (listVarName != null)
            {
                ListProp.ValStr = $"Индекс {listVarName}";
                ListProp.PropertyKey = "listProp_" + listVarName;
            }

            return ListProp;
        }

        /// <summary>
        /// Returns the row control held as a ListBoxItem's content, or null otherwise. Both checks
        /// compare exact runtime types, so a subclass of ListBoxItem or of UcRowConstructor yields
        /// null. A null itemObj, or a ListBoxItem with null Content, throws NullReferenceException
        /// at GetType.
        /// </summary>
        public static UcRowConstructor RowFromItem(object itemObj)
        {
            if (itemObj.GetType().Equals(typeof(ListBoxItem)))
            {
                var l = (ListBoxItem)itemObj;
                if (l.Content.GetType().Equals(typeof(UcRowConstructor)))
                    return (UcRowConstructor)l.Content;
                return null;
            }

            return null;
        }

        /// <summary>
        /// Wraps the given statements in a fixed C# source template: using directives, namespace
        /// ForCompile, and class CompileClass deriving from Script, whose Execute override takes
        /// the code as its body. The code must therefore be valid method-body statements, and the
        /// override compiles only if Script declares an overridable parameterless Execute. Lines
        /// are joined with CRLF. For "int a = 1;" the result ends with that statement inside
        /// Execute, followed by the closing braces of the method, class and namespace.
        /// </summary>
        public static string CodePrepare(string code)
        {
            return "using System;" +
                   "\r\nusing System.Collections.Generic;" +
                   "\r\nusing System.Drawing;" +
                   "\r\nusing System.Linq;" +
                   "\r\nusing System.Text;" +
                   "\r\nusing System.Threading.Tasks;" +
                   "\r\nusing DralaTec;" +
                   "\r\nusing DralaTec.Indicators;" +
                   "\r\nusing DralaTec.Model;" +
                   "\r\n\r\nnamespace ForCompile" +
                   "\r\n{" +
                   "\r\n    public class CompileClass : Script" +
                   "\r\n    {" +
                   "\r\npublic override void Execute()" +
                   "\r\n        {" +
                   "\r\n" + code + "\r\n" +
                   "        }" +
                   "\r\n    }" +
                   "\r\n}";
        }
    }
}
