/*
 * Extension and helper methods that keep a constructor block's on-screen form in step with its
 * BlockInfo. BlockUpdateTitle rebuilds the title text from the block type, its properties and its
 * constructor arguments; ChangeBlockColorByType picks a background brush; and ScaleBlock resizes
 * fonts. BlockAddArgStpl and BlockAdditionAddArgStpl rebuild the argument slot panel, creating
 * each slot through CreateArg. Each slot is then filled either with caller-supplied blocks or,
 * when the tab allows recalculation, with default blocks from FillArgIfNeeded. Titles and colours
 * are chosen by comparing BlockInformation.BlockType against Helper.BlockType values, so an
 * unmatched type falls through to the default title.
 */
using ConstructorLib.Config;
using ConstructorLib.View.Contorols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Declared static, which lets BlockUpdateTitle and BlockAddArgStpl be called as extension
    /// methods on ConstBlock.
    /// </summary>
    public static class BlockVisual
    {
        #region Методы построения блоков

        /// <summary>
        /// Обновляет отображаемый заголовок блока в соответствии с его текущими свойствами и аргументами
        /// </summary>
        /// <param name="block"></param>
        public static void BlockUpdateTitle(this ConstBlock block)
        {
            //блок метода пользователя
            if(block.BlockInformation.BlockType == (int)Helper.BlockType.Method)
            {
                // User method block: builds a signature-like title such as "Метод: calc (int a,
                // int b)" from method_name, param_count and the per-index var_type_i and
                // var_name_i properties.
                StringBuilder postfix = new StringBuilder();
                postfix.Append("Метод: ");
                string methodName = BlockLanguage.GetProp(block, "method_name").ValStr;
                // param_count must hold an integer string, since int.Parse throws otherwise; a
                // value of 0 skips the loop and yields "Метод: name ()".
                int paramCount = int.Parse(BlockLanguage.GetProp(block, "param_count").ValStr);

                postfix.Append(methodName + " ");
                postfix.Append("(");
                for (int i = 0; i < paramCount; i++)
                {
                    string varName = "";
                    string varType = "";

                    // A missing var_name_i or var_type_i property, or a type with nothing
                    // selected, leaves that part as an empty string instead of failing.
                    if (BlockLanguage.GetProp(block, string.Format("var_name_{0}", i)) != null)
                        varName = BlockLanguage.GetProp(block, string.Format("var_name_{0}", i)).ValStr;

                    if (BlockLanguage.GetProp(block, string.Format("var_type_{0}", i)) != null &&
                        BlockLanguage.GetProp(block, string.Format("var_type_{0}", i)).SelectedItem != null)
                        varType = (BlockLanguage.GetProp(block, string.Format("var_type_{0}", i)).SelectedItem as BaseDropDownList).DisplayName;

                    postfix.Append(varType + " " + varName + ", ");
                }
                // Each parameter was written with a trailing ", ", so the last two characters are
                // dropped; two parameters give "int a, int b, " trimmed to "int a, int b". The
                // guard keeps the "(" intact when there are none.
                if (paramCount > 0)
                    postfix.Remove(postfix.Length - 2, 2);
                postfix.Append(")");
                block.Title = postfix.ToString();
                return;
            }

            //внутренний класс индикаторов
            if(block.BlockInformation.BlockType == (int)Helper.BlockType.Class)
            {            
                var CI = block.BlockInformation.ClassInfo;

                //обработка класса повторений
                if (block.BlockInformation.BlockBaseInfo.DataType == (int)Helper.DataType._repeats)
                {
                    // A repeats class shows one moment: the calendar date from the "date" property
                    // combined with the time of day from the "time" property, formatted by
                    // DateTime's default string conversion for the current culture.
                    BlockProperty timePerEx = BlockLanguage.GetProp(block, "time");             
                    BlockProperty dateTime = BlockLanguage.GetProp(block, "date");

                    DateTime dt = dateTime.DateOnly;
                    DateTime dateNtime = dt.Date.Add(timePerEx.TimeOnly.TimeOfDay);
                    block.Title = string.Format("{0}", dateNtime);
                    return;
                }

                // Any other internal class shows its default title, or an empty string when none
                // is set.
                block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle ?? "";
                return;
            }

            //блок стратегия
            if (block.BlockInformation.BlockType == (int)Helper.BlockType.Strategy)
            {
                StringBuilder postfix = new StringBuilder();
                // Strategy blocks show their variable name, falling back to the default title when
                // the name is null or empty.
                string strategyName = (string.IsNullOrEmpty(block.BlockInformation.BlockBaseInfo.VarName)) ?
                    block.BlockInformation.BlockBaseInfo.DefaultTitle : block.BlockInformation.BlockBaseInfo.VarName;

                postfix.Append(strategyName);
                block.Title = postfix.ToString();
                return;
            }

            //обработка блоков values
            if (block.BlockInformation.BlockType == (int)Helper.BlockType.Values)
            {
                // Values blocks switch on ValueDataType rather than DataType; data types without a
                // case get an empty title.
                switch (block.BlockInformation.BlockBaseInfo.ValueDataType)
                {
                    case (int)Helper.DataType._repeats:
                        // Same date plus time-of-day composition as the repeats class branch
                        // above.
                        BlockProperty rep_timePerEx = BlockLanguage.GetProp(block, "time");
                        BlockProperty rep_dateTime = BlockLanguage.GetProp(block, "date");
                        DateTime dt = rep_dateTime.DateOnly;
                        DateTime dateNtime = dt.Date.Add(rep_timePerEx.TimeOnly.TimeOfDay);

                        block.Title = string.Format("{0}", dateNtime);
                        break;

                    case (int)Helper.DataType._boolean:
                        // Boolean values show the display name of the item currently selected in
                        // bool_prop.
                        BaseDropDownList dropListItemForBoolBlock = BlockLanguage.GetProp(block, "bool_prop").SelectedItem as BaseDropDownList;
                        block.Title = dropListItemForBoolBlock.DisplayName ?? "";
                        break;

                    case (int)Helper.DataType._candle:
                    case (int)Helper.DataType._candleSeries:
                        block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle;
                        break;

                    default:
                        block.Title = "";
                        break;
                }
                
                return;
            }

            //блоки var и subVar
            if (block.BlockInformation.BlockType == (int)Helper.BlockType.Var)
            {
                // String-typed variables are shown as a list: a VarName of "prices" gives "Список
                // prices".
                if (block.BlockInformation.BlockBaseInfo.DataType == (int)Helper.DataType._str)
                {
                    block.Title = "Список " + block.BlockInformation.BlockBaseInfo.VarName;
                    return;
                }

                block.Title = block.BlockInformation.BlockBaseInfo.VarName ?? "";
                return;
            }

            if(block.BlockInformation.BlockType == (int)Helper.BlockType.Usual)
            {
                // The bar block appends its bar_inc offset: empty or "0" gives "bar", "-2" gives
                // "bar-2", and "3" gives "bar+3". Any value containing a minus sign is used as is,
                // and anything else gets a plus prefix.
                if(block.BlockInformation.BlockBaseInfo.VarName.Equals("bar"))
                {
                    string postfix_s = null;
                    var barIncProp = BlockLanguage.GetProp(block, "bar_inc");
                    if(string.IsNullOrEmpty(barIncProp.ValStr) || (barIncProp.ValStr == "0"))
                        postfix_s = "";
                    else if(barIncProp.ValStr.Contains('-'))
                        postfix_s = barIncProp.ValStr;
                    else
                        postfix_s = "+" + barIncProp.ValStr;

                    block.Title = "bar" + postfix_s;
                    return;
                }
               
                // Usual blocks other than bar show their default title.
                block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle;
                return;
            }

            //блоки ADDITION
            if(block.BlockInformation.BlockType == (int)Helper.BlockType.MethodArgAndAdditionList)
            {   
                // Addition blocks render as an assignment call such as "x = Name(1,9:5:0)", built
                // from the constructor arguments in order.
                StringBuilder argStr = new StringBuilder();
                string blockDefTitle = block.BlockInformation.BlockBaseInfo.DefaultTitle;

                foreach (Argument arg in block.BlockInformation.ClassInfo.Constructor.Arguments)
                {
                    //в аргументы времени используем заранее оговоренное время в свойствах блока TimeSpan HHmmss
                    var argPropInputType = arg.PropertyInputType;
                    // Time-picker arguments take their value from the block property whose
                    // RelatedArg equals this argument. It is written as hour:minute:second without
                    // zero padding, so 09:05:00 reads 9:5:0.
                    if (argPropInputType.Equals((int)Helper.InputTypes.TimePicker))
                    {
                        foreach (var p in block.BlockInformation.BlockProps)
                        {
                            if ((p.RelatedArg != null) && p.RelatedArg.Equals(arg))
                            {
                                argStr.Append(p.TimeOnly.Hour + ":" + p.TimeOnly.Minute + ":" + p.TimeOnly.Second);

                                //проверяем - не послений ли это аргумент?
                                if (!arg.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                                    argStr.Append(",");
                            }
                        }
                    }
                    //для всех остальных аргументов берем подписанные через валтфоркод аргумент блока
                    else
                    {
                        //проверяем не последний ли аргумент блока?
                        if (arg.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                            argStr.Append(arg.ValStr ?? "");
                        else
                            argStr.Append(arg.ValStr + ",");
                    }
                }
                // A comma follows every argument except the one equal to the last constructor
                // argument, so the list needs no trimming before it is wrapped in parentheses.
                block.Title = block.BlockInformation.BlockBaseInfo.VarName + " = " + blockDefTitle + "(" + argStr.ToString() + ")";
                return;
            }

            //блоки INDICATOR
            if(block.BlockInformation.BlockType == (int)Helper.BlockType.MethodArgAndIndicatorList)
            {
                // Indicator blocks take the indicator name from the first constructor argument's
                // value, overwriting the default title read just before. Arguments [name, "14",
                // "close"] give "VarName = Индикатор name(14,close)". At least one argument must
                // exist, since index 0 is read.
                StringBuilder argStr = new StringBuilder();
                string blockDefTitle = block.BlockInformation.BlockBaseInfo.DefaultTitle;

                //берем индикатор по первому аргументу конструктора, что пришел ЗНАЧЕНЕМ
                blockDefTitle = block.BlockInformation.ClassInfo.Constructor.Arguments[0].ValStr;
      
                // The first argument only supplies the name, so the loop skips it and joins the
                // rest with commas.
                foreach (Argument arg in block.BlockInformation.ClassInfo.Constructor.Arguments)
                {
                    //первый аргумент пропускаем, т.к. он служебный
                    if (arg.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.First()))
                        continue;

                    //подписываем аргументы
                    if (arg.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                        argStr.Append(arg.ValStr ?? "");
                    else
                        argStr.Append(arg.ValStr + ",");
                }

                block.Title = block.BlockInformation.BlockBaseInfo.VarName + " = Индикатор " + blockDefTitle + "(" + argStr.ToString() + ")";
                return;
            }

            //блоки COMMON
            if(block.BlockInformation.BlockType == (int)Helper.BlockType.CommonBlock)
            {                
                // Common blocks show their default title; their arguments do not change it.
                block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle;

                foreach (var arg in block.BlockInformation.Arguments)
                {                    
                }

                return;
            }

            //блоки комментариев
            if (block.BlockInformation.BlockType == (int)Helper.BlockType.Comments)
            {
                block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle;
                return;
            }

            //блоки ADDITION CLASS
            if(block.BlockInformation.BlockType == (int)Helper.BlockType.AdditionClass)
            {
                // Addition class blocks show "Класс " followed by the class_name property value.
                BlockProperty p = BlockLanguage.GetProp(block, "class_name");
                block.Title = "Класс " + p.ValStr;
                return;
            }

            //блоки доступа к полям
            if (block.BlockInformation.BlockType == (int)Helper.BlockType.FieldAccess)
            {
                // Field access titles are dotted paths: the default title, the lineNum value, then
                // the display name of the field chosen in selectedField, for example
                // "Name.2.Close".
                block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle + "." +
                    BlockLanguage.GetProp(block, "lineNum").ValStr + "." +
                    (BlockLanguage.GetProp(block, "selectedField").SelectedItem as FieldDropDownList).DisplayName;
                return;
            }

            //блоки с селектом direction/forMap
            if (block.BlockInformation.BlockType == (int)Helper.BlockType.Directions ||
                block.BlockInformation.BlockType == (int)Helper.BlockType.ForMap)
            {
                // Direction and ForMap blocks keep whatever title they already have, skipping the
                // default-title assignment below.
                return;
            }

            // Any block type not handled above shows its default title.
            block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle;
        }

        /// <summary>
        /// Rebuilds a block's argument slots: each non-manual argument gets an ArgumentControl in
        /// StplForArgs, collapsed when IsShowStplInput is false. argsList, when given, is indexed
        /// by argument position, so entry i supplies the blocks for args[i] and replaces any
        /// default content. Manual arguments still use up an index.
        /// </summary>
        public static void BlockAddArgStpl(this ConstBlock block, Provider dataProvider,
            List<List<ConstBlock>> argsList = null)
        {
            // The creator is only needed to build the get_last_position default block.
            var blockCreator = new BlockCreator(dataProvider);
            // The panel is cleared and made visible before the null check, so a block without
            // arguments ends with an empty, visible panel.
            block.StplForArgs.Children.Clear();
            var args = block.BlockInformation.Arguments;

            block.StplForArgs.Visibility = Visibility.Visible;

            if (args == null)
                return;

            for (int i = 0; i < args.Count; i++)
            {
                // Manual arguments get no slot at all.
                if (args[i].UserInputType.Equals((int)Helper.ArgInputType.Manual))
                    continue;

                var argControl = CreateArg(dataProvider, args[i]);

                if(!args[i].IsShowStplInput)
                    argControl.Visibility = Visibility.Collapsed;

                block.StplForArgs.Children.Add(argControl);

                // A slot labelled "Позиция" starts with a get_last_position function block; this
                // default is removed again if argsList supplies content for the slot.
                if (!string.IsNullOrEmpty(args[i].BlockArgDisplayName) && args[i].BlockArgDisplayName.Equals("Позиция"))
                    argControl.customStpl.Children.Add(blockCreator.CreateFunctionFromCode("get_last_position"));

                // argsList needs an entry for every index reached here; a null entry falls back to
                // default filling, which only happens when the tab has recalculation enabled.
                if (argsList != null && argsList[i] != null)
                {
                    argControl.customStpl.Children.Clear();

                    foreach (var arg in argsList[i])
                    {
                        if (arg != null)
                            argControl.customStpl.Children.Add(arg);
                    }
                }
                else if (dataProvider.ConstTab.IsRecalcEnabled)
                    FillArgIfNeeded(args[i], block.BlockInformation, argControl.customStpl, dataProvider);
            }

            if (args.Count == 0)
                block.StplForArgs.Children.Clear();
        }

        /// <summary>
        /// Same slot-building steps as BlockAddArgStpl, but for a BlockAddition whose arguments
        /// come from a separate BlockInfo. args is not checked for null here, so
        /// blockInfo.Arguments must be set before the call.
        /// </summary>
        public static void BlockAdditionAddArgStpl(BlockAddition blockAdd, BlockInfo blockInfo, Provider dataProvider,
            List<List<ConstBlock>> argsList = null)
        {
            var blockCreator = new BlockCreator(dataProvider);
            blockAdd.StplForArgs.Children.Clear();
            var args = blockInfo.Arguments;

            blockAdd.StplForArgs.Visibility = Visibility.Visible;

            for (int i = 0; i < args.Count; i++)
            {
                if (args[i].UserInputType.Equals((int)Helper.ArgInputType.Manual))
                    continue;

                ArgumentControl arg = CreateArg(dataProvider, args[i]);

                if (!args[i].IsShowStplInput)
                    arg.Visibility = Visibility.Collapsed;

                blockAdd.StplForArgs.Children.Add(arg);

                if (!string.IsNullOrEmpty(args[i].BlockArgDisplayName) && args[i].BlockArgDisplayName.Equals("Позиция"))
                    arg.customStpl.Children.Add(blockCreator.CreateFunctionFromCode("get_last_position"));

                if (argsList != null && argsList[i] != null)
                {
                    arg.customStpl.Children.Clear();

                    foreach (var argBlock in argsList[i])
                    {
                        if (argBlock != null)
                            arg.customStpl.Children.Add(argBlock);
                    }
                }
                else if (dataProvider.ConstTab.IsRecalcEnabled)
                    FillArgIfNeeded(args[i], blockInfo, arg.customStpl, dataProvider);
            }
        }

        /// <summary>
        /// Creates one argument slot. The argument becomes the DataContext of the slot's stack
        /// panel, and the provider's drag-and-drop handlers are attached so blocks can be dropped
        /// in. The label shows BlockArgDisplayName, or ArgName when that is empty.
        /// </summary>
        public static ArgumentControl CreateArg(Provider dataProvider, Argument arg)
        {
            ArgumentControl argument = new ArgumentControl();

            // An empty or null ValStr is overwritten on the argument itself with the text "null",
            // so the change is seen by every later reader of arg.
            if (string.IsNullOrEmpty(arg.ValStr))
                arg.ValStr = "null";

            argument.customStpl.DataContext = arg;
            argument.customStpl.Drop += dataProvider.DnD.DnD_DropArg;
            argument.customStpl.DragEnter += dataProvider.DnD.Arg_DragEnter;
            argument.customStpl.DragLeave += dataProvider.DnD.Arg_DragLeave;
            argument.label.Content = string.IsNullOrEmpty(arg.BlockArgDisplayName) ?
                (arg.ArgName) :
                (arg.BlockArgDisplayName);

            return argument;
        }

        /// <summary>
        /// Sets the border background from BlockType. Types without a case, and Class blocks that
        /// are not repeats, keep their current background.
        /// </summary>
        public static void ChangeBlockColorByType(ConstBlock block)
        {
            BlockInfo BI = block.BlockInformation;

            BrushConverter converter = new BrushConverter();
            Brush def = (Brush)converter.ConvertFromString("#FFFFFF90");

            switch (BI.BlockType)
            {
                case (int)Helper.BlockType.Method:
                    // Method blocks use a custom hex colour; the other cases use named WPF
                    // brushes.
                    def = (Brush)converter.ConvertFromString("#cc99ff");
                    block.border.Background = def; 
                    break;

                case (int)Helper.BlockType.CommonBlock:
                    block.border.Background = Brushes.SkyBlue;
                    break;

                case (int)Helper.BlockType.Values:
                    block.border.Background = Brushes.Yellow;
                    break;

                case (int)Helper.BlockType.Class:
                    if(BI.BlockBaseInfo.DataType == (int)Helper.DataType._repeats)
                        block.border.Background = Brushes.Yellow;
                    break;

                case (int)Helper.BlockType.Directions:
                    block.border.Background = Brushes.LightGreen;
                    break;

                case (int)Helper.BlockType.Comments:
                    block.border.Background = Brushes.YellowGreen;
                    break;

                case (int)Helper.BlockType.FieldAccess:
                    block.border.Background = Brushes.YellowGreen;
                    break;

                case (int)Helper.BlockType.Usual:
                    block.border.Background = Brushes.OrangeRed;
                    break;

                case (int)Helper.BlockType.AdditionClass:
                    block.border.Background = Brushes.PeachPuff;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the text font size to InitialFontSize times the effective scale. A non-zero
        /// scaleRate, capped at 3, divides scale by 1 + scaleRate/7: scale 1 with rate 5 is capped
        /// to rate 3, giving 1 / (10/7) = 0.7.
        /// </summary>
        public static void ScaleBlock(ConstBlock block, double scale, double scaleRate)
        {
            if (block == null)
                return;

            if (scaleRate != 0)
            {
                if (scaleRate > 3d)
                    scaleRate = 3d;

                scale /= (1 + scaleRate / 7d);
            }

            block.forText.FontSize = block.InitialFontSize * scale;

            // Non-string Values blocks keep their editor as the first argument child, cast to
            // TextBox here, so its font follows the same size.
            if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.Values))
            {
                if(!block.BlockInformation.BlockBaseInfo.ValueDataType.Equals((int)Helper.DataType._str)
                    && block.StplForArgs.Children.Count > 0)
                (block.StplForArgs.Children[0] as TextBox).FontSize = block.InitialFontSize * scale;
            }

            if(block.StplForArgs.Children.Count > 0)
            {
                // Grid children hold a quoted string whose first child is a Label; that label's
                // font is scaled to match.
                foreach(var arg in block.StplForArgs.Children)
                {
                    //если это строка между кавычек, то обрабатываем ее как особый случай
                    if (arg.GetType().Equals(typeof(Grid)))
                    {
                        ((((arg as Grid).Children[0])) as Label).FontSize = block.InitialFontSize * scale;
                    }
                }
            }
        }
        #endregion

        #region Методы функций
        /// <summary>
        /// Fills a freshly created argument slot with default blocks chosen by substring matches on
        /// the owning block's Id and the argument's ArgName. The checks are independent, so one
        /// call can add several blocks when more than one rule matches. Each block is added only
        /// when the creator returns non-null.
        /// </summary>
        private static void FillArgIfNeeded(Argument arg, BlockInfo blockInfo, CustomStackPanel StplArg,
            Provider provider)
        {
            // Placeholder so the variable is never null; it stays in blockCreator when no rule
            // below creates a block.
            var blockCreator = new ConstBlock(null);

            //авто создание для добавок
            if (blockInfo.Id.Contains("cover"))
            {
                // Signal blocks, whose Id contains cover, buy, sell, short or send, get a string
                // value holding the signal name and a volume of 1. Cover uses the "int" value type
                // for the volume where the others use "num".
                if (arg.ArgName.Contains("Название сигнала"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("str","Закрыть шорт");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }

                if (arg.ArgName.Contains("Объем"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("int", "1");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }
            }

            if (blockInfo.Id.Contains("buy"))
            {
                if (arg.ArgName.Contains("Название сигнала"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("str", "Открыть лонг");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }

                if (arg.ArgName.Contains("Объем"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "1");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }
            }

            if (blockInfo.Id.Contains("sell"))
            {
                if (arg.ArgName.Contains("Название сигнала"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("str", "Закрыть лонг");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }

                if (arg.ArgName.Contains("Объем"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "1");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }
            }

            if (blockInfo.Id.Contains("short"))
            {
                if (arg.ArgName.Contains("Название сигнала"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("str", "Открыть шорт");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }

                if (arg.ArgName.Contains("Объем"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "1");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }
            }

            if (blockInfo.Id.Contains("send"))
            {
                if (arg.ArgName.Contains("Название сигнала"))
                {
                    // For send, the signal name is the block's own default title, or an empty
                    // string.
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("str", blockInfo.BlockBaseInfo.DefaultTitle ?? "");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }

                if (arg.ArgName.Contains("Объем"))
                {
                    blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "1");
                    if (blockCreator != null)
                        StplArg.Children.Add(blockCreator);
                }
            }

            //авто создание блоков bar при вызове индикаторов
            if (arg.ArgName != null && 
                arg.ArgName.Contains("listIndex") && !arg.ArgName.Contains("quotations"))
            {
                // Arguments whose name contains listIndex, except quotations ones, default to a
                // bar block.
                blockCreator = provider.ConstTab.BlockCreator.CreateBlockById("bar", null, false);
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            //логика для добавок FOR
            if (arg.ArgName != null && arg.ArgName.Contains("initVarVal") && blockInfo.Id.Contains("for+"))
            {
                // for+ Ids get start 0, limit 5 and step 1, while for- Ids below get start 5,
                // limit 0 and step 1.
                blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "0");
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            if (arg.ArgName != null && arg.ArgName.Contains("limitVal") && blockInfo.Id.Contains("for+"))
            {
                blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "5");
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            // inc is a substring match, so any argument name containing those letters receives the
            // step value.
            if (arg.ArgName != null && arg.ArgName.Contains("inc") && blockInfo.Id.Contains("for+"))
            {
                blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "1");
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            if (arg.ArgName != null && arg.ArgName.Contains("initVarVal") && blockInfo.Id.Contains("for-"))
            {
                blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "5");
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            if (arg.ArgName != null && arg.ArgName.Contains("limitVal") && blockInfo.Id.Contains("for-"))
            {
                blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "0");
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            if (arg.ArgName != null && arg.ArgName.Contains("inc") && blockInfo.Id.Contains("for-"))
            {
                blockCreator = provider.ConstTab.BlockCreator.CreateValueFromCode("num", "1");
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            // cross_under and cross_over blocks get a bar block in their Число argument.
            if (arg.ArgName != null && arg.ArgName.Contains("Число") && blockInfo.Id.Contains("cross_under"))
            {
                blockCreator = provider.ConstTab.BlockCreator.CreateBlockById("bar", null, false);
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            if (arg.ArgName != null && arg.ArgName.Contains("Число") && blockInfo.Id.Contains("cross_over"))
            {
                blockCreator = provider.ConstTab.BlockCreator.CreateBlockById("bar", null, false);
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            // Any chartProp argument gets a value block built from the user_chart_prop_model user
            // value.
            if (arg.ArgName != null && arg.ArgName.Contains("chartProp"))
            {
                blockCreator = provider.ConstTab.BlockCreator.CreateValueFromUser("user_chart_prop_model");
                if (blockCreator != null)
                    StplArg.Children.Add(blockCreator);
            }

            //помечаем автоматические блоки как дефолтные, что бы не поползла начинка
            if(blockCreator != null && blockCreator.BlockInformation != null)
            {
                // The flag lands on whichever block blockCreator holds at this point: the last one
                // created, or the placeholder when no rule matched.
                blockCreator.BlockInformation.BlockBaseInfo.IsDefaultBlock = true;
            }
        }

        #endregion
    }
}
