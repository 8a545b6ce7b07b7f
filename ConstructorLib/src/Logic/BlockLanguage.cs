/*
 * Turns rows of constructor blocks back into C# text. DecryptFromBlocks walks each row's
 * ConstBlock children, first regenerating the text of nested argument panels through
 * CalcArgsFromStplArg and ArgBlockCalc, which run a new BlockLanguage over each panel, then
 * appends code chosen by block type. DealWithBlockAdd, DealWithListProp, FuncArgGenerate and
 * BlockToCodeIndicatorObj build the suffixes for member chains, list operations and argument
 * lists. Each row then gets its semicolon, comment mark, tabs and region directive from the owning
 * UcRowConstructor and ends with a newline.
 */
using System;
using System.Linq;
using ConstructorLib.View.Contorols;
using ConstructorLib.Config;
using System.Text;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Immutable;
using System.Drawing;
using ConstructorLib.Models;
using ConstructorLib.View.Windows;

namespace ConstructorLib.Logic
{
    public partial class BlockLanguage : CSharpSyntaxWalker
    {
        /// <summary>
        /// One-shot flag read by GenerateOrPickRow, which then skips one extra row index and clears
        /// it.
        /// </summary>
        private bool IsSkip;

        public Provider DataProvider { get; set; }
        public BlockCreator BlockCreator { get; set; }
        public List<BlockInfo> ClassObjList { get; set; } = new List<BlockInfo>();
        public List<BlockInfo> FuncList { get; set; } = new List<BlockInfo>();
        public List<BlockInfo> IndicatorList { get; set; } = new List<BlockInfo>();
        public IEnumerable<BlockInfo> VarList { get; set; } = new List<BlockInfo>();

        /// <summary>
        /// Known classes with the block id used to declare each; CreateInidicator is also one of
        /// the two names DealWithSimpleMember treats as an indicator root.
        /// </summary>
        public List<ListClass> ClassLib { get; set; } = new List<ListClass>()
        {
            new ListClass()
            {
                DeclareClassBlockId = "param_optimization_declareObj",
                ClassName ="ParamOptimization"
            },
            new ListClass()
            {
                DeclareClassBlockId = "create_indicator_declareObj",
                ClassName ="CreateInidicator"
            }
        };
        private List<SyntaxNode> RegionsNodeList { get; set; } = new List<SyntaxNode>();
        private List<SyntaxNode> EmptyRowCommentsNodeList { get; set; } = new List<SyntaxNode>();

        /// <summary>
        /// Every BlockLanguage builds its own BlockCreator over the same provider.
        /// </summary>
        public BlockLanguage(Provider provider)
        {
            DataProvider = provider;
            BlockCreator = new BlockCreator(DataProvider);
            var currElement = DataProvider.ConstTab.CurrentElements;
        }


        /// <summary>
        /// Regenerates the code of one argument panel by running a fresh BlockLanguage over it as a
        /// single row and stores the text in the panel's Argument. Newlines are trimmed before
        /// semicolons, so "x + 1;\n" becomes "x + 1;" and then "x + 1". Panels nested inside the
        /// panel's blocks are regenerated first, through CalcArgsFromStplArg in the new instance.
        /// </summary>
        public void ArgBlockCalc(CustomStackPanel stplArg)
        {
            BlockLanguage CSLanguage = new BlockLanguage(DataProvider);
            List<StackPanel> list = new List<StackPanel>();
            list.Add(stplArg);
            var code = CSLanguage.DecryptFromBlocks(list, "-TB)F5qs~@)B4^h&N9[w$Q;HZj&}kUU").Trim('\n').Trim(';');
            (stplArg.DataContext as Argument).ValStr = code;
        }

        /// <summary>
        /// Builds C# text from rows of blocks, one line per row, and returns an empty string unless
        /// pass equals the fixed string that ArgBlockCalc passes.
        /// </summary>
        public string DecryptFromBlocks(List<StackPanel> rows, string pass)
        {
            if (!pass.Equals("-TB)F5qs~@)B4^h&N9[w$Q;HZj&}kUU"))
                return "";

            StringBuilder ansString = new StringBuilder();

            foreach (var row in rows)
            {
                // Cleared by header-like blocks (method declarations, loops, else and the execute
                // function) so their line gets no semicolon.
                var isDelimeter = true;
                var _strBuilder = new StringBuilder();
                _strBuilder.Append("");
                // Only ConstBlock children produce code; other children of the row are skipped.
                foreach (var item in row.Children)
                {
                    var block = item as ConstBlock;
                    if (block != null)
                    {
                        // Argument panels are regenerated before the block's own text is built;
                        // any failure there is ignored and the existing ValStr values are used.
                        try
                        {
                            CalcArgsFromStplArg(block.StplForArgs);

                            if (block.stplForAdditionals.Children.Count > 0)
                            {
                                foreach (var item2 in block.stplForAdditionals.Children)
                                {
                                    var blockAdd = item2 as BlockAddition;
                                    CalcArgsFromStplArg(blockAdd.StplForArgs);
                                }
                            }

                        }
                        catch { }
                        // Blocks are converted by BlockType; types without a case add no text.
                        switch (block.BlockInformation.BlockType)
                        {
                            case (int)Helper.BlockType.FunctionDeclaration:
                                // Example: name Calc, type double and parameters a of int and b of
                                // double give private double Calc(int a, double b); the trailing
                                // separator is removed only when there is at least one parameter.
                                var funcName = GetProp(block, "method_csharp").ValStr;
                                var funcReturnType = (GetProp(block, "method_type").SelectedItem as BaseDropDownList).Name;
                                var funcParamCount = int.Parse(GetProp(block, "param_count").ValStr);
                                _strBuilder.Append("private " + funcReturnType + " " + funcName);
                                _strBuilder.Append("(");
                                for (int i = 0; i < funcParamCount; i++)
                                {
                                    string varName = GetProp(block, $"var_name_{i}").ValStr;
                                    string varType = (GetProp(block, $"var_type_{i}").SelectedItem as BaseDropDownList).Name;
                                    _strBuilder.Append(varType + " " + varName + ", ");
                                }
                                if (funcParamCount > 0)
                                    _strBuilder.Remove(_strBuilder.Length - 2, 2);

                                _strBuilder.Append(")");
                                isDelimeter = false;
                                break;

                            case (int)Helper.BlockType.Variable:
                                var isPrivate = false;//приватный параметр
                                // isPrivate is read only for fields, so locals ignore the
                                // isPrivate property.
                                var isField = Convert.ToBoolean(GetProp(block, "isField").ValStr);//свойство класса

                                if(isField)
                                    isPrivate = Convert.ToBoolean(GetProp(block, "isPrivate").ValStr);

                                switch (block.BlockInformation.BlockBaseInfo.DataType)
                                {
                                    case (int)Helper.DataType.INT:
                                    case (int)Helper.DataType.Double:
                                    case (int)Helper.DataType.Bool:
                                    case (int)Helper.DataType.ClassObj:
                                        // The block Id is written as the type: a private field
                                        // gives private double x, a public field becomes the
                                        // auto-property public double x { get; set; }, and a local
                                        // gives double x.
                                        if (isField && isPrivate)
                                            _strBuilder.Append("private " + block.BlockInformation.Id + " " + block.BlockInformation.BlockBaseInfo.VarName);
                                        else if (isField)
                                            _strBuilder.Append("public " + block.BlockInformation.Id + " " + block.BlockInformation.BlockBaseInfo.VarName + " { get; set; }");
                                        else if (isField)
                                            continue;
                                        else
                                            _strBuilder.Append(block.BlockInformation.Id + " " + block.BlockInformation.BlockBaseInfo.VarName);
                                        break;

                                    case (int)Helper.DataType.Str:
                                        if (isField && isPrivate)
                                            _strBuilder.Append("private " + block.BlockInformation.Id + " " + block.BlockInformation.BlockBaseInfo.VarName);
                                        else if (isField && !isPrivate)
                                            _strBuilder.Append("public " + block.BlockInformation.Id + " " + block.BlockInformation.BlockBaseInfo.VarName + " { get; set; }");
                                        else if (isField)
                                            continue;
                                        else
                                            _strBuilder.Append(block.BlockInformation.Id + " " + block.BlockInformation.BlockBaseInfo.VarName);
                                        break;

                                    // Locals give var followed by the variable name.
                                    case (int)Helper.DataType.Var:
                                        if (isField && isPrivate)
                                            _strBuilder.Append("private var");
                                        else if (isField && !isPrivate)
                                            _strBuilder.Append("public var { get; set; }");
                                        else if (isField)
                                            continue;
                                        else
                                            _strBuilder.Append("var " + block.BlockInformation.BlockBaseInfo.VarName);
                                        break;

                                    case (int)Helper.DataType.DateTime:
                                        // DateTime variables ignore the field flags and always
                                        // give DateTime followed by the name.
                                        _strBuilder.Append("DateTime " + block.BlockInformation.BlockBaseInfo.VarName);
                                        break;
                                }
                                break;

                            case (int)Helper.BlockType.DeclareClass:

                                // Declares a public field initialised by a constructor call, such
                                // as public Cls obj = new Cls(...), with each argument formatted
                                // by its data type and followed by a separator unless it is the
                                // constructor's last argument.
                                _strBuilder.Append("public " + block.BlockInformation.ClassInfo.ClassNameCSharp + " " + block.BlockInformation.BlockBaseInfo.VarName + " = new " + block.BlockInformation.ClassInfo.ClassNameCSharp);
                                var ctorArgList = new StringBuilder();

                                foreach (var item2 in block.BlockInformation.ClassInfo.Constructor.Arguments)
                                {
                                    // Time arguments take their value from the property linked
                                    // through RelatedArg and become new TimeSpan(h, m, s);
                                    // continue then skips the other formats for them.
                                    if (item2.PropertyInputType.Equals((int)Helper.InputTypes.TimePicker))
                                    {
                                        foreach (var item3 in block.BlockInformation.BlockProps)
                                            if (item3.RelatedArg != null && item3.RelatedArg.Equals(item2))
                                            {
                                                ctorArgList.Append($"new TimeSpan({item3.TimeOnly.Hour}, {item3.TimeOnly.Minute}, {item3.TimeOnly.Second})");
                                                if (!item2.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                                                    ctorArgList.Append(", ");
                                            }
                                        continue;
                                    }

                                    // A string-list value is split on commas and each item
                                    // re-quoted, so a, "b" gives new List<string>{"a", "b"}.
                                    if (item2.DataType.Equals((int)Helper.DataType.ListString))
                                    {
                                        var strs = item2.ValStr.Split(',').ToList();
                                        ctorArgList.Append("new List<string>{");
                                        foreach (var str in strs)
                                        {
                                            ctorArgList.Append("\"" + str.Trim().Trim('"') + "\"");
                                            if (str != strs.Last())
                                                ctorArgList.Append(", ");
                                        }
                                        ctorArgList.Append("}");

                                        if (!item2.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                                            ctorArgList.Append(", ");


                                    }
                                    else if (item2.DataType.Equals((int)Helper.DataType.ENUM))
                                    {
                                        ctorArgList.Append(item2.EnumRootName + ".");
                                        ctorArgList.Append(item2.ValStr ?? "");


                                        if (!item2.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                                            ctorArgList.Append(", ");
                                    }
                                    else if (item2.DataType.Equals((int)Helper.DataType.Str))
                                    {
                                        ctorArgList.Append("\"" + item2.ValStr + "\"");
                                        if (!item2.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                                            ctorArgList.Append(", ");
                                    }
                                    else if (item2.DataType.Equals((int)Helper.DataType.Double) || item2.DataType.Equals((int)Helper.DataType.Bool))
                                    {
                                        ctorArgList.Append(item2.ValStr ?? "");
                                        if (!item2.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                                            ctorArgList.Append(", ");
                                    }
                                }
                                _strBuilder.Append("(" + ctorArgList.ToString() + ")");

                                break;

                            case (int)Helper.BlockType.User:
                                // Same declaration shape as DeclareClass, but list items are
                                // written raw inside new List{...}, string values are re-quoted
                                // after trimming quotes, and enum values get their EnumRootName
                                // prefix.
                                _strBuilder.Append("public " + block.BlockInformation.ClassInfo.ClassNameCSharp + " " + block.BlockInformation.BlockBaseInfo.VarName + " = new " + block.BlockInformation.ClassInfo.ClassNameCSharp);
                                var ctorArgList2 = new StringBuilder();

                                foreach (var item2 in block.BlockInformation.ClassInfo.Constructor.Arguments)
                                {
                                    if (item2.DataType.Equals((int)Helper.DataType.ListString))
                                    {
                                        var strs = item2.ValStr.Split(',').ToList();
                                        ctorArgList2.Append("new List{");
                                        foreach (var str in strs)
                                        {
                                            ctorArgList2.Append(str ?? "");
                                            if (str != strs.Last())
                                                ctorArgList2.Append(", ");
                                        }
                                        ctorArgList2.Append("}");

                                        if (!item2.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                                            ctorArgList2.Append(", ");


                                    }
                                    else
                                    {
                                        if (item2.DataType.Equals((int)Helper.DataType.ENUM))
                                            ctorArgList2.Append(item2.EnumRootName + ".");

                                        if (item2.DataType.Equals((int)Helper.DataType.Str))
                                            ctorArgList2.Append("\"" + item2.ValStr.Trim('"') + "\"");
                                        else
                                            ctorArgList2.Append(item2.ValStr);

                                        if (!item2.Equals(block.BlockInformation.ClassInfo.Constructor.Arguments.Last()))
                                            ctorArgList2.Append(", ");
                                    }


                                }
                                _strBuilder.Append("(" + ctorArgList2.ToString() + ")");

                                break;

                            case (int)Helper.BlockType.IndicatorObj:
                                _strBuilder.Append(BlockToCodeIndicatorObj(block));
                                break;
                            case (int)Helper.BlockType.ClassComponent:
                                var funcInfo = block.BlockInformation.ClassInfo;
#region func 


                                // With is_field_input checked the component becomes an object
                                // initializer using argument display names as property names, e.g.
                                // new Cls {A = 1, B = 2, }; otherwise a constructor call with
                                // arguments from FuncArgGenerate.
                                if (GetProp(block, "is_field_input").ValIsChecked)
                                {
                                    _strBuilder.Append("new " + funcInfo.ClassNameCSharp + " {");
                                    foreach (var item2 in block.BlockInformation.Arguments)
                                        _strBuilder.Append(item2.BlockArgDisplayName + " = " + item2.ValStr + ", ");



                                    _strBuilder.Append("}");
                                }
                                else
                                {

                                    _strBuilder.Append("new " + funcInfo.ClassNameCSharp + " ");
                                    FuncArgGenerate(_strBuilder, block.BlockInformation);
                                }
#endregion

                                break;
                            case (int)Helper.BlockType.ClassMethod:
                                // The variable name is used when set, otherwise the C# name;
                                // member additions follow.
                                var strCsharp = string.IsNullOrEmpty(block.BlockInformation.BlockBaseInfo.VarName) ? block.BlockInformation.BlockBaseInfo.CSharpName : block.BlockInformation.BlockBaseInfo.VarName;
                                _strBuilder.Append(strCsharp);
                                var sb2 = new StringBuilder();
                                DealWithBlockAdd(_strBuilder, block);

                                break;

                            case (int)Helper.BlockType.SimpleCommand:

                                // A class object name, when set, prefixes the command as obj.Id.
                                if (!string.IsNullOrEmpty(block.BlockInformation.BlockBaseInfo.ClassObjVarName))
                                {
                                    _strBuilder.Append(block.BlockInformation.BlockBaseInfo.ClassObjVarName + ".");
                                }
                                _strBuilder.Append(block.BlockInformation.Id ?? "");


                                // For the bar variable, bar_inc adds an offset after the Id: empty
                                // or 0 adds nothing, a value with a minus sign is written as is
                                // (-1 adds -1), and any other value gets a plus sign (2 adds +2).
                                if (block.BlockInformation.BlockBaseInfo.VarName.Equals("bar"))
                                {
                                    string barInc = null;
                                    var barIncStr = GetProp(block, "bar_inc");
                                    if (string.IsNullOrEmpty(barIncStr.ValStr) || barIncStr.ValStr == "0")
                                    {
                                        barInc = "";
                                    }       
                                    else if (barIncStr.ValStr.Contains('-'))
                                        barInc = barIncStr.ValStr;
                                    else
                                        barInc = "+" + barIncStr.ValStr;

                                    _strBuilder.Append(barInc);
                                }

                                //LISTPROPPROCESS

                                if (block.BlockInformation.BlockBaseInfo.DataType.Equals((int)Helper.DataType.ClassObj)
                                    || block.BlockInformation.BlockBaseInfo.DataType.Equals((int)Helper.DataType.Var))
                                {
                                    _strBuilder.Append(DealWithListProp(block));
                                }


                                DealWithBlockAdd(_strBuilder, block);


                                break;

                            case (int)Helper.BlockType.Value:
                                switch (block.BlockInformation.BlockBaseInfo.ValueDataType)
                                {
                                    case (int)Helper.DataType.Var:

                                        // A list value: dataType double with an empty first
                                        // argument gives new List<double>(), and with argument
                                        // text 1, 2 gives new List<double>{1, 2}.
                                        var dataType = GetProp(block, "dataType").ValStr;

                                        if(string.IsNullOrEmpty(block.BlockInformation.Arguments[0].ValStr))
                                        {
                                            _strBuilder.Append("new List<" + dataType + ">()");
                                        }
                                        else
                                        {
                                            _strBuilder.Append("new List<" + dataType + ">{" + block.BlockInformation.Arguments[0].ValStr + "}");
                                        }

                                        break;

                                    case (int)Helper.DataType.Bool:
                                        var boolPick = GetProp(block, "bool_prop").ValStr;
                                        _strBuilder.Append(boolPick ?? "");
                                        break;

                                    case (int)Helper.DataType.Color:
                                        var colorName = GetProp(block, "color_prop").ValStr;
                                        // Colours are written as a ColorTranslator.FromHtml call
                                        // on the stored colour text, e.g.
                                        // ColorTranslator.FromHtml("#FF0000").
                                        _strBuilder.Append("ColorTranslator.FromHtml(\"" + colorName + "\")");
                                        break;

                                    case (int)Helper.DataType.Str:
                                        var strVal = GetProp(block, "val").ValStr;
                                        // Quotes are trimmed and re-added, so the value ends up
                                        // wrapped exactly once.
                                        _strBuilder.Append("\"" + strVal.Trim('"') + "\"");
                                        break;

                                    case (int)Helper.DataType.DateTime:
                                        // new DateTime followed by the parenthesised argument list
                                        // from FuncArgGenerate.
                                        _strBuilder.Append("new DateTime");
                                        FuncArgGenerate(_strBuilder, block.BlockInformation);
                                        break;

                                    case (int)Helper.DataType.ListLineParam:
                                        _strBuilder.Append("new BelbeNor.Models.UserChartPropModel");
                                        _strBuilder.Append("{");


                                        // Line settings become an object initializer listing only
                                        // properties that have a value, each followed by a comma,
                                        // so a width of 2 alone gives {Width = 2,}; colour and
                                        // line type come from the selected dropdown entry names.
                                        var colorLineProp = GetProp(block, "color_line");
                                        string colorLine = null;
                                        if (colorLineProp.SelectedItem != null)
                                            colorLine = (colorLineProp.SelectedItem as BaseDropDownList).Name;

                                        var deepUpdate = GetProp(block, "deep_update").ValStr;

                                        var isNotPlotSeries = (GetProp(block, "is_not_plot_series").SelectedItem as BaseDropDownList).Name;

                                        var numberPanel = GetProp(block, "number_panel").ValStr;

                                        var transparency = GetProp(block, "transparency").ValStr;

                                        var typeLine = (GetProp(block, "type_line").SelectedItem as BaseDropDownList).Name;

                                        var width = GetProp(block, "width").ValStr;

                                        if (!string.IsNullOrEmpty(colorLine))
                                            _strBuilder.Append("ColorLine = Color." + colorLine + ",");
                                        if (!string.IsNullOrEmpty(deepUpdate))
                                            _strBuilder.Append("DeepUpdate = " + deepUpdate + ",");
                                        if (!string.IsNullOrEmpty(isNotPlotSeries))
                                            _strBuilder.Append("IsNotPlotSeries = " + isNotPlotSeries + ",");
                                        if (!string.IsNullOrEmpty(numberPanel))
                                            _strBuilder.Append("NumberPanel = " + numberPanel + ",");
                                        if (!string.IsNullOrEmpty(transparency))
                                            _strBuilder.Append("Transparency = " + transparency + ",");
                                        if (!string.IsNullOrEmpty(typeLine))
                                            _strBuilder.Append("TypeLine = CfgBelbeNor.EnumTypeLine." + typeLine + ",");
                                        if (!string.IsNullOrEmpty(width))
                                            _strBuilder.Append("Width = " + width + ",");


                                        _strBuilder.Append("}");
                                        break;

                                    case (int)Helper.DataType.ListRangeBar:
                                        _strBuilder.Append("new RangeBarCol");
                                        _strBuilder.Append("{");


                                        // Range bar settings follow the same pattern: only
                                        // non-empty properties are written, each with a trailing
                                        // comma.
                                        var colorRangeBarProp = GetProp(block, "color_range_bar").SelectedItem as BaseDropDownList;
                                        string colorRangeBar = null;
                                        if (colorRangeBarProp != null)
                                            colorRangeBar = colorRangeBarProp.Name;

                                        var numberBar = GetProp(block, "number_bar").ValStr;

                                        var pricePoint1 = GetProp(block, "price_point1").ValStr;

                                        var pricePoint2 = GetProp(block, "price_point2").ValStr;



                                        if (!string.IsNullOrEmpty(colorRangeBar))
                                            _strBuilder.Append("ColorRangeBar = Color." + colorRangeBar + ",");
                                        if (!string.IsNullOrEmpty(numberBar))
                                            _strBuilder.Append("NumberBar = " + numberBar + ",");
                                        if (!string.IsNullOrEmpty(pricePoint1))
                                            _strBuilder.Append("PricePoint1 = " + pricePoint1 + ",");
                                        if (!string.IsNullOrEmpty(pricePoint2))
                                            _strBuilder.Append("PricePoint2 = " + pricePoint2 + ",");


                                        _strBuilder.Append("}");

                                        break;

                                    default:
                                        // Any other value type writes its val property raw.
                                        var valStrDefault = GetProp(block, "val").ValStr;
                                        _strBuilder.Append(valStrDefault ?? "");
                                        break;

                                }

                                break;

                            //если ифка
                            case (int)Helper.BlockType.If:
                                // The C# name is written between spaces, followed by the first
                                // argument's text when there is one.
                                _strBuilder.Append(" " + block.BlockInformation.BlockBaseInfo.CSharpName + " ");
                                if (block.BlockInformation.Arguments != null && block.BlockInformation.Arguments.Count > 0)
                                    _strBuilder.Append(block.BlockInformation.Arguments[0].ValStr);
                                break;

                            case (int)Helper.BlockType.ClassCreate:
                                var propName = GetProp(block, "class_name");
                                // Class declarations write public class followed by the class_name
                                // value.
                                _strBuilder.Append("public class " + propName.ValStr);
                                break;

                            case (int)Helper.BlockType.ListVariable:
                                // List variables write their C# name, the list operation suffix of
                                // the main property, then member additions.
                                _strBuilder.Append((block.BlockInformation.BlockBaseInfo.CSharpName ?? ""));
                                var listPropKey = GetProp(block, "listProp").ValStr;

                                _strBuilder.Append(DealWithListProp(block));
                                DealWithBlockAdd(_strBuilder, block);

                                break;

                            case (int)Helper.BlockType.Function:
                                // Function calls: an optional obj. prefix, the C# name and the
                                // arguments. Empty numeric arguments become 0 and strings get one
                                // pair of quotes, so Max with arguments a and an empty INT gives
                                // Max(a, 0). A call whose Id is execute gets no semicolon.
                                if (!string.IsNullOrEmpty(block.BlockInformation.BlockBaseInfo.ClassObjVarName))
                                {
                                    _strBuilder.Append(block.BlockInformation.BlockBaseInfo.ClassObjVarName + ".");
                                }
                                _strBuilder.Append(block.BlockInformation.BlockBaseInfo.CSharpName + "(");

                                foreach (var item2 in block.BlockInformation.Arguments)
                                {
                                    switch (item2.DataType)
                                    {
                                        case (int)Helper.DataType.INT:
                                        case (int)Helper.DataType.Double:
                                            var replace = string.IsNullOrEmpty(item2.ValStr) ? "0" : item2.ValStr;
                                            _strBuilder.Append(replace);
                                            break;
                                        case (int)Helper.DataType.Str:
                                            string valStr = string.IsNullOrEmpty(item2.ValStr) ? "\"\"" : "\"" + item2.ValStr.Trim('"') + "\"";
                                            _strBuilder.Append(valStr);
                                            break;
                                        default:
                                            _strBuilder.Append(item2.ValStr ?? "");
                                            break;
                                    }

                                    if (item2 != block.BlockInformation.Arguments.Last())
                                        _strBuilder.Append(", ");
                                }
                                _strBuilder.Append(")");
                                if (block.BlockInformation.Id.Equals("execute"))
                                    isDelimeter = false;
                                break;


                            //ClassComponentAssignment
                            case (int)Helper.BlockType.ClassComponentAssignment:
                                // Assignments to a class component write the C# name and the list
                                // operation suffix.
                                _strBuilder.Append(block.BlockInformation.BlockBaseInfo.CSharpName);
                                //LISTPROPPROCESS
                                var listValue = GetProp(block, "listProp").ValStr;

                                _strBuilder.Append(DealWithListProp(block));
                                break;

                            case (int)Helper.BlockType.CSharpCommand:
                                // Raw C# commands copy the text of the argument whose name
                                // contains cSharpVal.
                                _strBuilder.Append(block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("cSharpVal")).ValStr);
                                break;

                            case (int)Helper.BlockType.For:
                                // Loop values are found by argument name substring. ForPlus with
                                // variable i and values 0, 10 and 1 gives for (var i = 0; i < 10;
                                // i+=1); ForMinus uses > and -=; ForEach writes the Id with the
                                // first argument in parentheses; ElseBlock writes else. None of
                                // them get a semicolon.
                                switch (block.BlockInformation.BlockBaseInfo.LoopType)
                                {
                                    case (int)Helper.LoopType.ForPlus:
                                        var initVarVal = block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("initVarVal")).ValStr;
                                        var limitVal = block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("limitVal")).ValStr;
                                        var inc = block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("inc")).ValStr;
                                        _strBuilder.Append($"for (var {block.BlockInformation.BlockBaseInfo.VarName} = {initVarVal}; {block.BlockInformation.BlockBaseInfo.VarName} < {limitVal}; {block.BlockInformation.BlockBaseInfo.VarName}+={inc})");
                                        isDelimeter = false;
                                        break;

                                    case (int)Helper.LoopType.ForMinus:
                                        initVarVal = block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("initVarVal")).ValStr;
                                        limitVal = block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("limitVal")).ValStr;
                                        inc = block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("inc")).ValStr;
                                        _strBuilder.Append($"for (var {block.BlockInformation.BlockBaseInfo.VarName} = {initVarVal}; {block.BlockInformation.BlockBaseInfo.VarName} > {limitVal}; {block.BlockInformation.BlockBaseInfo.VarName}-={inc})");
                                        isDelimeter = false;
                                        break;
                                    case (int)Helper.LoopType.ForEach:
                                        _strBuilder.Append($"{block.BlockInformation.Id} ({ block.BlockInformation.Arguments.FirstOrDefault().ValStr})");
                                        isDelimeter = false;
                                        break;

                                    case (int)Helper.LoopType.ElseBlock:
                                        _strBuilder.Append("else");
                                        isDelimeter = false;
                                        break;
                                }
                                break;
                        }
                    }
                }
                // A semicolon ends the row unless a header block cleared isDelimeter, the row is
                // empty, or its trimmed text is a lone brace.
                if (isDelimeter && _strBuilder.ToString().Trim() != "{" && _strBuilder.ToString().Trim() != "}" && !string.IsNullOrEmpty(_strBuilder.ToString()))
                    _strBuilder.Append(';');

                // The owning UcRowConstructor is found by walking up logical parents; the walk
                // stops at a ConstBlock, so panels nested inside blocks, as used by ArgBlockCalc,
                // get no comment mark, tabs or region text.
                if(row.Parent != null)
                {
                    var currParentObj = row.Parent;

                    while (currParentObj.GetType() != typeof(UcRowConstructor)) // ищем строку
                    {
                        currParentObj = (currParentObj as FrameworkElement).Parent; // Go up to next control
                        if (currParentObj == null || currParentObj.GetType() == typeof(ConstBlock)) // этот контрол находили в ерроре
                        {
                            break;
                        }   
                    }
                                     
                    if(currParentObj != null && currParentObj.GetType() == typeof(UcRowConstructor))
                    {
                        var currRowObj = (currParentObj as UcRowConstructor);

                        // The comment mark is inserted before the tabs are, so in the final line
                        // the tabs come first and the comment mark follows them.
                        if (currRowObj.IsCommented)
                            _strBuilder.Insert(0, "//");

                        if (currRowObj.ActualTabs > 0)
                        {
                            for (int i = 0; i < currRowObj.ActualTabs; i++)
                                _strBuilder.Insert(0, "\t");
                        }
                        if (currRowObj.IsRegionBegin)
                        {

                            // Region directives are appended to the end of the row's text, with
                            // the name taken from the RegionInfo in the row grid's Tag.
                            _strBuilder.Append("#region " + (currRowObj.rowGrid.Tag as RegionInfo).RegionName);

                        }
                        if (currRowObj.IsRegionEnd)
                        {
                            _strBuilder.Append("#endregion");

                        }
                    }
                }



                // Every row, empty ones included, ends with a newline.
                _strBuilder.Append('\n');

                ansString.Append(_strBuilder);
            }

            return ansString.ToString();
        }

        /// <summary>
        /// Appends one member access per addition, in display order: list members add their name
        /// and a list suffix read from the parent block's listProp_{Id} property; functions add
        /// their name and argument list; raw C# additions add nothing; others add just the name
        /// after a dot. E.g. an Items list addition in Индекс mode with 0 followed by a Price
        /// member gives .Items[0].Price.
        /// </summary>
        private static void DealWithBlockAdd(StringBuilder ansString, ConstBlock block)
        {
            foreach (var item in block.stplForAdditionals.Children)
            {
                var blockAdd = item as BlockAddition;

                switch ((blockAdd.DataContext as BlockInfo).BlockType)
                {
                    case (int)Helper.BlockType.ListVariable:
                        ansString.Append("." + (blockAdd.DataContext as BlockInfo).BlockBaseInfo.CSharpName);
                        ansString.Append(DealWithListProp(blockAdd, block, "listProp_" + (blockAdd.DataContext as BlockInfo).Id));
                        break;
                    case (int)Helper.BlockType.Function:

                        ansString.Append("." + (blockAdd.DataContext as BlockInfo).BlockBaseInfo.CSharpName);
                        FuncArgGenerate(ansString, blockAdd.DataContext as BlockInfo);
                        break;
                    case (int)Helper.BlockType.CSharpCommand:
                        break;
                    default:
                        ansString.Append("." + (blockAdd.DataContext as BlockInfo).BlockBaseInfo.CSharpName);
                        break;
                }
            }
        }
        // пока только для основного параметра не для добавочных

        private static string DealWithListProp(ConstBlock block)
        {
            var val = "";
            var val2 = "";
            if (block.BlockInformation.Arguments != null)
            {
                val = block.BlockInformation.Arguments.FirstOrDefault().ValStr;
                if (val == "") {
                    // тут аргументы внутри
                    val = ((block.StplForArgs.Children[0] as ArgumentControl).customStpl.DataContext as Argument).ValStr;
                }
              
                val2 = block.BlockInformation.Arguments.Count > 1 ? block.BlockInformation.Arguments[1].ValStr : "";
            }


            if (GetProp(block, "listProp") == null)
                return "";

            switch (GetProp(block, "listProp").SelectedItem as string)
            {
                case "Индекс":
                    var indexStr = $"[{val}]";
                    return indexStr;
                case "Количество":
                    return ".Count";
                case "Список":
                    return "";
                case "Значение по индексу":
                    var valueStr = $"[{val}].Value";
                    return valueStr;
                case "Добавить объект":
                    return ".Add(" + val + ")";
                case "Вставить объект по индексу":
                    return ".Insert(" + val2 + ", " + val + ")";
                case "Удалить объект по индексу":
                    return ".RemoveAt(" + val + ")";
                case "Удалить объект":
                    return ".Remove(" + val + ")";
            }
            return $"[{val}]";
        }

        /// <summary>
        /// Same mapping for a member addition: the operand always comes from the addition's first
        /// argument panel and the mode from the parent block's property named listPropKey.
        /// </summary>
        private static string DealWithListProp(BlockAddition blockAdd, ConstBlock block, string listPropKey)
        {
            var val = "";
            var val2 = "";
            var blockInfo = blockAdd.DataContext as BlockInfo;


            val = ""; //пока там нет аргументов значение  берется только по селект индексу
            if (val == "")
            {
                // тут аргументы внутри
                val = ((blockAdd.StplForArgs.Children[0] as ArgumentControl).customStpl.DataContext as Argument).ValStr;
            }

            if (GetProp(block, listPropKey) == null)
                return "";

            switch (GetProp(block, listPropKey).SelectedItem as string)
            {
                case "Индекс":
                    var indexStr = $"[{val}]";
                    return indexStr;
                case "Количество":
                    return ".Count";
                case "Список":
                    return "";
                case "Значение по индексу":
                    var valueStr = $"[{val}].Value";
                    return valueStr;
                case "Добавить объект":
                    return ".Add(" + val + ")";
                case "Вставить объект по индексу":
                    return ".Insert(" + val2 + ", " + val + ")";
                case "Удалить объект по индексу":
                    return ".RemoveAt(" + val + ")";
                case "Удалить объект":
                    return ".Remove(" + val + ")";
            }
            return $"[{val}]";
        }


        /// <summary>
        /// Regenerates only argument controls whose Argument shows an input panel; other children
        /// and arguments keep their current text.
        /// </summary>
        private void CalcArgsFromStplArg(StackPanel StplForArgs)
        {
            if (StplForArgs.Children.Count > 0)
            {

                foreach (var item in StplForArgs.Children)
                {
                    if (item.GetType().Equals(typeof(ArgumentControl)))
                    {
                        var item2 = item as ArgumentControl;

                        if((item2.customStpl.DataContext as Argument).IsShowStplInput)
                            ArgBlockCalc(item2.customStpl);
                            
                    }
                }
            }
        }

        /// <summary>
        /// Writes a parenthesised argument list: empty INT or Double values become 0, strings get
        /// exactly one pair of quotes (an empty one gives ""), and other types are written raw.
        /// With no arguments the result is ().
        /// </summary>
        private static void FuncArgGenerate(StringBuilder ansString, BlockInfo FuncInfo)
        {
            ansString.Append("(");

            foreach (var arg in FuncInfo.Arguments)
            {
                switch (arg.DataType)
                {
                    case (int)Helper.DataType.INT:
                    case (int)Helper.DataType.Double:
                        var replace = string.IsNullOrEmpty(arg.ValStr) ? "0" : arg.ValStr;
                        ansString.Append(replace);
                        break;
                    case (int)Helper.DataType.Str:
                        string valStr = string.IsNullOrEmpty(arg.ValStr) ? "\"\"" : "\"" + arg.ValStr.Trim('"') + "\"";
                        ansString.Append(valStr);
                        break;
                    default:
                        ansString.Append(arg.ValStr ?? "");
                        break;
                }

                if (arg != FuncInfo.Arguments.Last())
                    ansString.Append(", ");
            }
            ansString.Append(")");
        }

        /// <summary>
        /// Writes an indicator reference starting with VarName.param. For line fields it adds
        /// .LinesIndicators[n], the field name and any list suffix, where n is 0 when lineNum has
        /// no text and otherwise the lineNum selected index; other fields add only the field name.
        /// DealWithSimpleMember reads the same LinesIndicators[n] shape back.
        /// </summary>
        public string BlockToCodeIndicatorObj(ConstBlock block)
        {
            StringBuilder ansString = new StringBuilder();

            ansString.Append(block.BlockInformation.BlockBaseInfo.VarName + ".param");

            if((GetProp(block, "selectedField").SelectedItem as FieldDropDownList).IsLinesIndicators)
            {
                var lineNum = string.IsNullOrEmpty(GetProp(block, "lineNum").ValStr) ? "0" : GetProp(block, "lineNum").ValSelectedIndex.ToString();
                ansString.Append(".LinesIndicators[" + lineNum + "]");
                ansString.Append("." + GetProp(block, "selectedField").ValStr);

                if (GetProp(block, "listProp") != null)
                {
                    var listValue = GetProp(block, "listProp").ValStr;
                    ansString.Append(DealWithListProp(block));
                }
            }
            else
            {
                ansString.Append("." + GetProp(block, "selectedField").ValStr);
            }


            return ansString.ToString();
        }
    }
}
