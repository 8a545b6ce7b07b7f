/*
 * Turns C# source into rows of constructor blocks. DecryptFromCSharp resets the constructor tab,
 * gets block rows from AnalyzeCode, places each row in the block list, hands region markers to
 * Region and finally shows any syntax it could not map. Mapping works on Roslyn syntax:
 * AnalyzeNodeHelper switches on each node or token kind and recurses through RecursiveAnalyze,
 * while member-access chains go to DealWithSimpleMember, which picks a branch from the type
 * SemanticModel reports for the chain's first identifier. Nodes whose mapping throws are gathered
 * in UnrecognisedNodes. GenerateOrPickRow, CreateRow and CreateBracketsAndTabs maintain the
 * ordered row list AnsList, including bracket rows for loop bodies.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using ConstructorLib.Config;
using ConstructorLib.Models;
using ConstructorLib.View.Contorols;
using ConstructorLib.View.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Text;
using System.Windows.Media;

namespace ConstructorLib.Logic
{
    public partial class BlockLanguage
    {
        /// <summary>
        /// Rebuilds the whole block view from the given source lines. Recalculation stays off while
        /// rows are added and is switched back on both after the rows are placed and in the catch
        /// block, so a failure anywhere still leaves the tab recalculating after the error message.
        /// Only blocks of the SimpleCommand, Comment and IndicatorObj types are dropped from
        /// CurrentElements; entries of every other type stay.
        /// </summary>
        public void DecryptFromCSharp(List<string> rows)
        {
            try
            {
                DataProvider.ConstTab.IsRecalcEnabled = false;
                Region.ClearInfo();
                DataProvider.ConstTab.StplConstructorBlocks.Items.Clear();
                DataProvider.ConstTab.BlockCreator.CurrentElements.RemoveAll(x => x.BlockType.Equals((int)Helper.BlockType.SimpleCommand) || x.BlockType.Equals((int)Helper.BlockType.Comment) || x.BlockType.Equals((int)Helper.BlockType.IndicatorObj));
                // If no category is named "Переменные в коде", Find returns null and the next line
                // throws, which lands in the catch and its message box.
                var userVariablesPic = DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>().ToList().Find(x => x.Name == "Переменные в коде");
                userVariablesPic.Items.Clear();
                // A fresh list for each import, so nodes reported by an earlier run are not shown
                // again; AnalyzeNodeHelper appends to it while mapping.
                UnrecognisedNodes = new List<SyntaxNode>();

                // AnalyzeCode receives the raw lines together with a fixed key string and returns
                // the block rows in display order.
                var blockRows = AnalyzeCode(rows, "Yga&G%9pe(LK~&GDR[Dk86Hqu:{r~$4");

                foreach (var blockRow in blockRows)
                {
                    // Each row is wrapped in its own ListBoxItem, keeping the order AnalyzeCode
                    // returned.
                    ListBoxItem item = new ListBoxItem { Content = blockRow };
                    DataProvider.ConstTab.StplConstructorBlocks.Items.Add(item);
                    // Begin and end flags set during analysis are registered with Region and then
                    // cleared on the row, so from here on the marker is held only by what Region
                    // recorded; one row can be both a begin and an end.
                    if (blockRow.IsRegionBegin)
                    {
                        Region.AddBeginRowManual(blockRow);
                        blockRow.IsRegionBegin = false;
                    }
                    if (blockRow.IsRegionEnd)
                    {
                        Region.AddEndRowManual(blockRow);
                        blockRow.IsRegionEnd = false;
                    }
                }

                DataProvider.ConstTab.IsRecalcEnabled = true;

                // Row indexing runs once, after recalculation is back on and every row is in
                // place, and region cleanup runs after that.
                DataProvider.ConstTab.RecalculateRowsIndex();
                //удаляет пустые регионки если регион не соответствует вставляемой строке
                Region.RecalcRegion();
                GC.Collect();
                if (UnrecognisedNodes.Count > 0)
                {
                    // Repeated entries of the same node are reported once.
                    var nodesEnum = UnrecognisedNodes.Distinct();
                    StringBuilder strBuilder = new StringBuilder();


                    foreach (var node in nodesEnum)
                    {
                        // Nodes whose full text, trivia included, is exactly IndexBar are left out
                        // of the report; the same name with surrounding whitespace does not match
                        // and is listed.
                        if (node.ToFullString() == "IndexBar")
                            continue;
                        strBuilder.Append(node.ToFullString());
                        strBuilder.Append("\n");
                    }


                    // The emptyRow markers are stripped from the report text before it is shown.
                    strBuilder.Replace("///emptyRow", "");
                    var windAnError = new AnalyzeErrorsWindow();
                    windAnError.txtblockErrors.Text = strBuilder.ToString();
                    // The window appears only when some text is left, so it stays hidden when
                    // every reported node was IndexBar.
                    if (!string.IsNullOrEmpty(strBuilder.ToString()))
                        windAnError.Show();


                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message + "\n " + e.StackTrace);
                DataProvider.ConstTab.IsRecalcEnabled = true;
            }
        }
        /// <summary>
        /// Semantic model for the tree being analysed. The element-access and member-access
        /// branches ask it for types, so it has to belong to the same tree before AnalyzeNodeHelper
        /// runs; otherwise GetTypeInfo throws and the node is reported as unrecognised.
        /// </summary>
        public SemanticModel SemanticModel { get; set; }
        /// <summary>
        /// Rows in display order; GenerateOrPickRow and CreateRow read and insert by position, and
        /// CreateBracketsAndTabs finds a block's row by its index here.
        /// </summary>
        private List<UcRowConstructor> AnsList { get; set; }
        /// <summary>
        /// Syntax nodes that threw while being mapped, filled by AnalyzeNodeHelper and listed in
        /// the error window at the end of DecryptFromCSharp.
        /// </summary>
        public List<SyntaxNode> UnrecognisedNodes { get; set; }


        /// <summary>
        /// Adds the blocks to the row in list order and skips null entries.
        /// </summary>
        private static void FillRowWithBlocks(UcRowConstructor currentRow, List<ConstBlock> blockLst) =>
            blockLst.ForEach(x => { if (x != null) ConstructorTab.AddBlockToRow(x, currentRow); });

        /// <summary>
        /// Returns the first property with the given key, or null when none has it; the catch
        /// rethrows, so a null block or block info still throws to the caller.
        /// </summary>
        public static BlockProperty GetProp(ConstBlock block, string key)
        {
            try
            {
                return block.BlockInformation.BlockProps.Where(x => x.PropertyKey == key).FirstOrDefault();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Same lookup as the ConstBlock overload, done directly on a BlockInfo.
        /// </summary>
        public static BlockProperty GetProp(BlockInfo blockInfo, string key)
        {
            try
            {
                return blockInfo.BlockProps.Where(x => x.PropertyKey == key).FirstOrDefault();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sets ValStr of the first property with the key. A null block throws at once; a missing
        /// key leaves prop null and the assignment throws; both exceptions reach the caller.
        /// </summary>
        public static void SetPropVal(ConstBlock block, string key, string val)
        {
            try
            {
                if (block == null)
                    throw new Exception();

                var prop = block.BlockInformation.BlockProps.Where(x => x.PropertyKey == key).FirstOrDefault();
                prop.ValStr = val;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns the text between the first leftStr and the last rightStr, or null when the two
        /// indexes do not form a valid range. Example: "f(a,b)" with "(" and ")" gives start 2 and
        /// end 5, so the result is "a,b"; if rightStr is absent the length comes out negative,
        /// Substring throws and null is returned.
        /// </summary>
        public static string GetStrBetweenStr(string initStr, string leftStr, string rightStr)
        {
            try
            {
                var firstIndex = initStr.IndexOf(leftStr) + leftStr.Length;
                var lastIndex = initStr.LastIndexOf(rightStr);

                return initStr.Substring(firstIndex, lastIndex - firstIndex);
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the fixed bar loop: a for+ block with the loop variable bar whose three argument
        /// lists hold, in order, an orange-red index_bar block, the candle count block and the
        /// number 1. None of the inner blocks take hit tests, the varName property is removed from
        /// the loop, and the loop can be neither deleted nor dragged.
        /// </summary>
        private ConstBlock CreateDefaultForBlock()
        {
            List<List<ConstBlock>> blockIndexBar = new List<List<ConstBlock>>();
            var indexBar = BlockCreator.CreateBlockById("index_bar");
            indexBar.border.Background = Brushes.OrangeRed;
            indexBar.IsHitTestVisible = false;
            blockIndexBar.Add(new List<ConstBlock> { indexBar });

            // Both names refer to the same list, so the following Adds extend the list that
            // already holds index_bar, giving three argument lists.
            List<List<ConstBlock>> blockBarToCalc = blockIndexBar;
            var candleCount = BlockCreator.CreateBlockById("сandle_сount");
            candleCount.IsHitTestVisible = false;
            blockBarToCalc.Add(new List<ConstBlock> { candleCount });

            var num = BlockCreator.CreateValueFromCode("num", "1");
            num.IsHitTestVisible = false;
            blockBarToCalc.Add(new List<ConstBlock> { num });


            var defaultForBlock = BlockCreator.CreateForFromCode("for+", blockBarToCalc, "bar");

            defaultForBlock.Title = "Перебор свечей";


            defaultForBlock.BlockInformation.BlockProps.Remove(GetProp(defaultForBlock, "varName"));

            defaultForBlock.IsDeletable = false;
            defaultForBlock.MakeNotDragable();


            return defaultForBlock;
        }

        // В родительском методе инициализированы и добавлены состовляющие ноды и токены
        private void RecursiveAnalyze(IEnumerable<SyntaxNodeOrToken> expNodes, List<ConstBlock> blockLst, SyntaxNode parent)
        {
            foreach (var node in expNodes)
                if (node.Parent == null || node.Parent.Equals(parent))
                    AnalyzeNodeHelper(node, blockLst);
        }

        /// <summary>
        /// Maps one node or token into a new list, for callers that need a separate block list per
        /// argument or index.
        /// </summary>
        private List<ConstBlock> AnalyzeNode(SyntaxNodeOrToken innerNode)
        {
            List<ConstBlock> blockLst = new List<ConstBlock>();

            AnalyzeNodeHelper(innerNode, blockLst);

            return blockLst;
        }

        /// <summary>
        /// Maps a node or token to blocks appended to blockLst. Nodes are switched on their kind;
        /// kinds without a case fall to default and recurse into their direct children, so a binary
        /// expression a &lt; b yields the block for a, the less block from the LessThanToken and
        /// the block for b. Tokens produce operator or identifier blocks, and any other token adds
        /// nothing. A node whose mapping throws is recorded in UnrecognisedNodes, and blocks
        /// appended before the exception stay in blockLst.
        /// </summary>
        private void AnalyzeNodeHelper(SyntaxNodeOrToken innerNode, List<ConstBlock> blockLst)
        {
            if (innerNode.IsNode)
            {
                try
                {
                    if (innerNode == null)
                    {
                        return;
                    }


                    switch (innerNode.AsNode().Kind())
                    {
                        // The returned expression is mapped into its own list and attached as the
                        // single argument of the return block.
                        case SyntaxKind.ReturnStatement:

                            var returnNode = (ReturnStatementSyntax)innerNode.AsNode();
                            var returnBlock = BlockCreator.CreateBlockById("return");
                            var newList = new List<ConstBlock>();
                            AnalyzeNodeHelper(returnNode.Expression, newList);


                            BlockVisual.BlockAddArgStpl(returnBlock, DataProvider, new List<List<ConstBlock>> { newList });
                            blockLst.Add(returnBlock);
                            break;
                        // The literal's source text with quote characters trimmed from both ends,
                        // so "abc" becomes abc; escape sequences stay as written in the source.
                        case SyntaxKind.StringLiteralExpression:

                            var stringNode = (LiteralExpressionSyntax)innerNode.AsNode();

                            blockLst.Add(BlockCreator.CreateValueFromCode("str", stringNode.ToString().Trim('"')));

                            break;

                        // False uses the bool_val block as created, while the true case below
                        // selects the second entry of its dropdown.
                        case SyntaxKind.FalseLiteralExpression:
                            var boolValFalse = BlockCreator.CreateValueFromUser("bool_val");

                            blockLst.Add(boolValFalse);
                            break;

                        case SyntaxKind.TrueLiteralExpression:
                            var boolVal = BlockCreator.CreateValueFromUser("bool_val");

                            var boolProp = GetProp(boolVal, "bool_prop");
                            // Index 1 of the bool_prop dropdown is taken as the true entry; a list
                            // with fewer than two entries throws and the node is reported.
                            PropValUpdate.UpdateValDropDown(boolProp, (boolProp.InputCollection as List<BaseDropDownList>)[1], boolVal);

                            blockLst.Add(boolVal);
                            break;

                        case SyntaxKind.NumericLiteralExpression:

                            var number = (LiteralExpressionSyntax)innerNode.AsNode();

                            // The numeric text is kept as written, suffixes included, e.g. 2.5 or
                            // 10d.
                            blockLst.Add(BlockCreator.CreateValueFromCode("num", number.ToString()));


                            break;

                        case SyntaxKind.IdentifierName:

                            var blockById = (IdentifierNameSyntax)innerNode.AsNode();

                            // The identifier text is passed unchanged as the block id, unlike the
                            // branches that first turn names into lowercase ids with GenerateId.
                            blockLst.Add(BlockCreator.CreateBlockById(blockById.Identifier.ValueText));

                            break;

                        case SyntaxKind.ElementAccessExpression:
                            var elemenAccessExp = (ElementAccessExpressionSyntax)innerNode.AsNode();



                            // All identifier names under the access in pre-order; the first one is
                            // the accessed object, e.g. LongPos in LongPos[i], and the Count and
                            // Value checks below test all of them.
                            var identifiers = elemenAccessExp.DescendantNodes().OfType<IdentifierNameSyntax>().Select(identifierNameSyntax => identifierNameSyntax);
                            var identStr = identifiers.ToArray()[0];

                            // Type.Name is the bare symbol name, so List<double> gives "List"; a
                            // null type throws and the node is reported as unrecognised.
                            var typeInfo = SemanticModel.GetTypeInfo(identStr);

                            switch (typeInfo.Type.Name)
                            {
                                case "List":
                                    ConstBlock listBlock;
                                    // Position lists become position blocks whose id comes from
                                    // GenerateId, e.g. LongPos gives long_pos, holding the mapped
                                    // index expression in Индекс mode.
                                    if (identStr.ToString() == "ShortPos" || identStr.ToString() == "LongPos")
                                    {
                                        var args = elemenAccessExp.ArgumentList.Arguments;
                                        var expression = args[0].Expression;

                                        var blockListIndex = AnalyzeNode(expression);
                                        listBlock = BlockCreator.CreatePositionFromCode(GenerateId(identStr.ToString()), "Индекс", blockListIndex);
                                        blockLst.Add(listBlock);
                                    }
                                    else if (identifiers.Where(x => x.Identifier.ValueText == "Count").Any())
                                    {
                                        listBlock = BlockCreator.CreateListVariable(identStr.ToString(), null, "Количество");
                                        blockLst.Add(listBlock);
                                    }
                                    else if (identifiers.Where(x => x.Identifier.ValueText == "Value").Any())
                                    {
                                        var args = elemenAccessExp.ArgumentList.Arguments;
                                        var expression = args[0].Expression;

                                        var blockListIndex = AnalyzeNode(expression);
                                        listBlock = BlockCreator.CreateListVariable(identStr.ToString(), blockListIndex, "Значение по индексу");
                                        blockLst.Add(listBlock);
                                    }
                                    else
                                    {
                                        var args = elemenAccessExp.ArgumentList.Arguments;
                                        var expression = args[0].Expression;

                                        var blockListIndex = AnalyzeNode(expression);
                                        listBlock = BlockCreator.CreateListVariable(identStr.ToString(), blockListIndex, "Индекс");
                                        blockLst.Add(listBlock);
                                    }
                                    break;
                                // Candle series go through the member-access logic; if the
                                // expression before the brackets is not a member access the cast
                                // yields null, DealWithSimpleMember throws and the node is
                                // reported.
                                case "ICandlesSeries": // candles
                                    DealWithSimpleMember(blockLst, elemenAccessExp.Expression as MemberAccessExpressionSyntax);
                                    break;
                                // Any other type maps the access's direct children generically.
                                default: // индикаторы и прочее в будущем
                                    RecursiveAnalyze(innerNode.AsNode().DescendantNodesAndTokens(), blockLst, innerNode.AsNode());
                                    break;
                            }
                            break;
                        // Member calls whose callee text has no Math in it are treated as member
                        // chains; Math calls and plain calls become function blocks.
                        case SyntaxKind.InvocationExpression:
                            var invocExp = (InvocationExpressionSyntax)innerNode.AsNode();

                            if (invocExp.Expression.IsKind(SyntaxKind.SimpleMemberAccessExpression) && !invocExp.Expression.ToString().Contains("Math"))
                            {
                                DealWithSimpleMember(blockLst, invocExp.Expression as MemberAccessExpressionSyntax);
                                break;
                            }

                            var args2 = invocExp.ArgumentList.Arguments;

                            // The callee text becomes the id through GenerateId, e.g. Math.Max
                            // turns into math_max.
                            var id = GenerateId(invocExp.Expression.ToString());

                            var blockArgLst2 = new List<List<ConstBlock>>();

                            // Each argument is mapped into its own list, keeping argument order.
                            foreach (var arg in args2)
                            {
                                var list = AnalyzeNode(arg);
                                blockArgLst2.Add(list);
                            }

                            var blockFunc = BlockCreator.CreateFunctionFromCode(id, blockArgLst2);
                            blockLst.Add(blockFunc);
                            break;

                        case SyntaxKind.SimpleMemberAccessExpression:

                            var memberAccessNode = (MemberAccessExpressionSyntax)innerNode.AsNode();
                            DealWithSimpleMember(blockLst, memberAccessNode);
                            break;

                        case SyntaxKind.ObjectCreationExpression:

                            var objCreationExp = (ObjectCreationExpressionSyntax)(SyntaxNode)innerNode;



                            // For named types, child 2 of the creation node is what follows the
                            // new keyword and the type: an argument list or an object initializer;
                            // a creation with neither has no child 2 and throws.
                            if (objCreationExp.Type.IsKind(SyntaxKind.IdentifierName))
                            {
                                var objTypeId = (objCreationExp.Type as IdentifierNameSyntax).Identifier.ValueText;

                                ConstBlock selfObjBlock;
                                var initExp = objCreationExp.ChildNodesAndTokens()[2];

                                if (initExp.IsKind(SyntaxKind.ArgumentList))
                                {
                                    // Constructor arguments map to one list each and are passed
                                    // with the flag false and no property names.
                                    var blockArgLst = new List<List<ConstBlock>>();

                                    var args = ((ArgumentListSyntax)(SyntaxNode)initExp).Arguments;
                                    foreach (var arg in args)
                                    {
                                        var list = AnalyzeNode(arg);
                                        blockArgLst.Add(list);
                                    }


                                    //c# шарповский, где есть типы в новом синтаксисе
                                    selfObjBlock = BlockCreator.CreateDeclareClass(GenerateId(objTypeId), false, blockArgLst);
                                }
                                else
                                {
                                    // Object initializer: each entry is cast to an assignment, so
                                    // a non-assignment entry throws and the node is reported.
                                    // Names from the left sides and mapped right sides stay paired
                                    // by position, e.g. { Period = 14 } gives the name Period with
                                    // a num block of 14.
                                    var blockArgLst = new List<List<ConstBlock>>();
                                    var listPropNames = new List<string>();
                                    var inputs = ((InitializerExpressionSyntax)(SyntaxNode)initExp).Expressions;

                                    foreach (AssignmentExpressionSyntax item in inputs)
                                    {
                                        var list = AnalyzeNode(item.Right);
                                        listPropNames.Add(item.Left.ToString());
                                        blockArgLst.Add(list);
                                    }

                                    //new list lines belbeNor c# стайл
                                    selfObjBlock = BlockCreator.CreateDeclareClass(GenerateId(objTypeId), true, blockArgLst, listPropNames);
                                }
                                blockLst.Add(selfObjBlock);
                            }

                            // Generic types are handled only when the name contains List: a lst
                            // value block is added and its dataType dropdown set to the type
                            // argument text, e.g. double for new List<double>().
                            if (objCreationExp.Type.IsKind(SyntaxKind.GenericName))
                            {
                                var objTypeId = (GenericNameSyntax)objCreationExp.Type;

                                if (objTypeId.Identifier.ToString().Contains("List"))
                                {
                                    var listType = objTypeId.TypeArgumentList.Arguments.First().ToString();
                                    var blockVal1 = BlockCreator.CreateValueFromUser("lst");
                                    blockLst.Add(blockVal1);
                                    PropValUpdate.UpdateValDropDown(GetProp(blockVal1, "dataType"), listType, blockVal1);
                                }

                            }
                            break;

                        case SyntaxKind.ContinueStatement:
                            var continuBlock = BlockCreator.CreateBlockById("continue");
                            blockLst.Add(continuBlock);
                            break;
                        case SyntaxKind.BreakStatement:
                            var breakBlock = BlockCreator.CreateBlockById("break");
                            blockLst.Add(breakBlock);
                            break;



                        default:
                            // Children of an element access produce nothing here, because the
                            // element-access case maps what it needs itself; any other node
                            // recurses into its direct children.
                            if (!innerNode.Parent.IsKind(SyntaxKind.ElementAccessExpression))
                                if (innerNode.IsNode)
                                    RecursiveAnalyze(innerNode.AsNode().DescendantNodesAndTokens(), blockLst, innerNode.AsNode());
                            break;
                    }
                }
                catch (Exception e)
                {
                    // The list is created on demand in case mapping runs without DecryptFromCSharp
                    // having set it up.
                    if (UnrecognisedNodes == null) UnrecognisedNodes = new List<SyntaxNode>();
                    UnrecognisedNodes.Add(innerNode.AsNode());
                }
            }
            if (innerNode.IsToken)
            {

                // Only operator and identifier tokens map to blocks; punctuation such as
                // parentheses, commas and semicolons adds nothing. EqualsToken is assignment
                // (equal), while EqualsEqualsToken is comparison (logic_equal).
                switch (innerNode.AsToken().Kind())
                {
                    case SyntaxKind.EqualsToken:
                        blockLst.Add(BlockCreator.CreateBlockById("equal"));
                        break;

                    case SyntaxKind.AmpersandAmpersandToken:
                        blockLst.Add(BlockCreator.CreateBlockById("logic_and"));
                        break;

                    case SyntaxKind.BarBarToken:
                        blockLst.Add(BlockCreator.CreateBlockById("logic_or"));
                        break;

                    case SyntaxKind.LessThanToken:
                        blockLst.Add(BlockCreator.CreateBlockById("less"));
                        break;

                    case SyntaxKind.GreaterThanToken:
                        blockLst.Add(BlockCreator.CreateBlockById("more"));
                        break;

                    case SyntaxKind.LessThanEqualsToken:
                        blockLst.Add(BlockCreator.CreateBlockById("less_eqal"));
                        break;
                    case SyntaxKind.GreaterThanEqualsToken:
                        blockLst.Add(BlockCreator.CreateBlockById("more_eqal"));
                        break;


                    case SyntaxKind.EqualsEqualsToken:
                        blockLst.Add(BlockCreator.CreateBlockById("logic_equal"));
                        break;

                    case SyntaxKind.ExclamationEqualsToken:
                        blockLst.Add(BlockCreator.CreateBlockById("logic_not_equal"));
                        break;

                    case SyntaxKind.PlusToken:
                        blockLst.Add(BlockCreator.CreateBlockById("plus"));
                        break;

                    case SyntaxKind.MinusToken:
                        blockLst.Add(BlockCreator.CreateBlockById("minus"));
                        break;

                    case SyntaxKind.AsteriskToken:
                        blockLst.Add(BlockCreator.CreateBlockById("multiply"));
                        break;

                    case SyntaxKind.SlashToken:
                        blockLst.Add(BlockCreator.CreateBlockById("divide"));
                        break;

                    case SyntaxKind.IdentifierToken:
                        // Identifier tokens reached directly, such as the name in a variable
                        // declarator, use their text as the block id.
                        blockLst.Add(BlockCreator.CreateBlockById(innerNode.AsToken().ValueText));
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a member-access chain. The chain's identifier names are collected and the first,
        /// the root object, fixes the branch by its semantic type. Names nested deeper than the
        /// root are dropped: in obj.Items[k].Count, obj and Items have equal depth, k sits one
        /// level deeper inside the brackets and is dropped, and Count is shallower and kept,
        /// leaving obj, Items, Count. Exceptions thrown here propagate to AnalyzeNodeHelper, which
        /// reports the node.
        /// </summary>
        private void DealWithSimpleMember(List<ConstBlock> blockLst, MemberAccessExpressionSyntax memberAccessNode)
        {
            var identifiers = memberAccessNode.DescendantNodes().OfType<IdentifierNameSyntax>().Select(identifierNameSyntax => identifierNameSyntax).ToList();
            var obj = identifiers[0];
            var objAncestorCount = obj.Ancestors(true).Count();
            var identToRemove = new List<IdentifierNameSyntax>();

            foreach (var ident in identifiers)
            {
                if (ident.Ancestors(true).Count() > objAncestorCount)
                    identToRemove.Add(ident);
            }

            identToRemove.ForEach(x => identifiers.Remove(x));

            var typeInfo = SemanticModel.GetTypeInfo(obj);

            // A LineParam name in the kept chain sets the line number given to indicator blocks to
            // 1; otherwise it stays 0.
            var lineParam = identifiers.Where(x => x.Identifier.ValueText == "LineParam").Any();
            int lineNum = 0;
            if (lineParam)
                lineNum = 1;

            switch (typeInfo.Type.Name)
            {
                //Индикаторы специальные
                case "CreateIndicator":
                case "CreateInidicator":
                    // The dropped nested names are appended back at the end, so the Count, Value
                    // and LinesIndicators searches below see the whole expression.
                    identifiers.AddRange(identToRemove);

                    var indObj = new ConstBlock(DataProvider);

                    // LinesIndicators is expected in the shape x.LinesIndicators[n]: its parent is
                    // the member access and that access's parent the element access, whose first
                    // argument text, e.g. 0, becomes the line index. Without a LinesIndicators
                    // name, First throws.
                    var args = ((ElementAccessExpressionSyntax)identifiers.Where(x => x.Identifier.ValueText == "LinesIndicators").First().Parent.Parent).ArgumentList.Arguments;
                    var lineIndex = args.First().ToString();


                    // Count mode carries neither index nor line.
                    if (identifiers.Where(x => x.Identifier.ValueText == "Count").Any())
                    {
                        indObj = BlockCreator.CreateIndicatorObjFromCode(obj.ToString(), "Количество", null, null, 0);
                        blockLst.Add(indObj);
                    }
                    else if (identifiers.Where(x => x.Identifier.ValueText == "Value").Any())
                    {
                        // Value mode takes its index from the brackets just left of the last
                        // member name and maps it into its own list.
                        args = ((memberAccessNode.ChildNodes().First() as ElementAccessExpressionSyntax).ArgumentList).Arguments;
                        var indexVal = args[0].Expression;


                        List<ConstBlock> blockLstDsc = new List<ConstBlock>();
                        AnalyzeNodeHelper(indexVal, blockLstDsc);

                        indObj = BlockCreator.CreateIndicatorObjFromCode(obj.ToString(), "Значение по индексу", blockLstDsc, lineIndex, lineNum);
                        blockLst.Add(indObj);
                    }
                    else if (memberAccessNode.Parent.IsKind(SyntaxKind.ElementAccessExpression))
                    {
                        args = ((memberAccessNode.Parent as ElementAccessExpressionSyntax).ArgumentList).Arguments;

                        var indexVal = args[0].Expression;

                        List<ConstBlock> blockLstDsc = new List<ConstBlock>();
                        AnalyzeNodeHelper(indexVal, blockLstDsc);

                        indObj = BlockCreator.CreateIndicatorObjFromCode(obj.ToString(), "Индекс", blockLstDsc, lineIndex, lineNum);
                        blockLst.Add(indObj);
                    }
                    else
                    {
                        indObj = BlockCreator.CreateIndicatorObjFromCode(obj.ToString(), "Список", null, lineIndex, lineNum);
                        blockLst.Add(indObj);
                    }
                    break;

                case "ParamOptimization":
                    // The root identifier text is the block id; the names after it are matched by
                    // position, the i-th name against the (i-1)-th class_change_ property, picking
                    // the first entry whose C# name contains that name.
                    var paramObj = BlockCreator.CreateBlockById(obj.Identifier.ValueText);
                    blockLst.Add(paramObj);
                    var paramObjAdditionals = paramObj.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Contains("class_change_"));

                    for (int i = 1; i < identifiers.Count; i++)
                    {
                        var part = identifiers[i];
                        var classProp = paramObjAdditionals[i - 1];
                        var blockInfo = (classProp.InputCollection as List<BlockInfo>).Find(x => x.BlockBaseInfo.CSharpName.Contains(part.Identifier.ValueText));

                        // For a list member the index comes from the brackets around it (the
                        // name's grandparent element access) and replaces the contents of the
                        // first argument panel of the matching addition.
                        if (blockInfo.BlockType.Equals((int)Helper.BlockType.ListVariable))
                        {
                            var arrVarParent = (part.Parent.Parent as ElementAccessExpressionSyntax);
                            args = arrVarParent.ArgumentList.Arguments;
                            var blockList = AnalyzeNode(args[0]);

                            foreach (var add in paramObj.stplForAdditionals.Children)
                            {
                                if ((add as BlockAddition).DataContext.Equals(blockInfo))
                                {
                                    (((add as BlockAddition).StplForArgs.Children[0]) as ArgumentControl).customStpl.Children.Clear();
                                    blockList.ForEach(x => (((add as BlockAddition).StplForArgs.Children[0]) as ArgumentControl).customStpl.Children.Add(x));
                                }
                            }
                        }

                        PropValUpdate.UpdateValDropDown(classProp, blockInfo, paramObj);
                    }
                    break;

                case "Color":
                    // The last name in the chain is the colour, e.g. Red for Color.Red, and is
                    // stored as text in color_prop.
                    var colorObj = BlockCreator.CreateBlockById("color");
                    var colorProp = GetProp(colorObj, "color_prop");
                    PropValUpdate.UpdateValStr(colorProp, identifiers.Last().Identifier.ValueText, colorObj);
                    blockLst.Add(colorObj);
                    break;

                //стандартные классы lst
                case "List":
                    ConstBlock listObj = null;
                    // Position lists: Count gives a count block; otherwise the brackets left of
                    // the dot supply the index of an Индекс list block with a GenerateId id, e.g.
                    // LongPos[0].Price gives long_pos with index 0, after which Price is matched
                    // against the first class_change_ property.
                    if (obj.ToString() == "ShortPos" || obj.ToString() == "LongPos")
                    {
                        if (identifiers.Where(x => x.Identifier.ValueText == "Count").Any())
                        {
                            listObj = BlockCreator.CreatePositionFromCode(GenerateId(obj.ToString()), "Количество");
                        }
                        else
                        {
                            args = (memberAccessNode.Expression as ElementAccessExpressionSyntax).ArgumentList.Arguments;
                            var indexVal = args.First();


                            List<ConstBlock> blockLstDsc2 = new List<ConstBlock>();
                            AnalyzeNodeHelper(indexVal, blockLstDsc2);
                            listObj = BlockCreator.CreateListVariable(GenerateId(obj.ToString()), blockLstDsc2, "Индекс");

                            //если (barDuplicate[2] - a).ClassObj....
                            var barPositionCount = listObj.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Contains("class_change_"));

                            for (int i = 1; i < identifiers.Count; i++)
                            {

                                var part = identifiers[i];

                                // Count is not matched itself; it is applied to the preceding list
                                // member through the Count check further down.
                                if (part.Identifier.ValueText == "Count")
                                    continue;

                                var classProp = barPositionCount[i - 1];

                                var blockInfo = (classProp.InputCollection as List<BlockInfo>).Find(x => x.BlockBaseInfo.CSharpName.Contains(part.Identifier.ValueText));

                                // The dropdown is updated first; the loops below then look for the
                                // addition whose DataContext is blockInfo.
                                PropValUpdate.UpdateValDropDown(classProp, blockInfo, listObj);

                                if (blockInfo.BlockType.Equals((int)Helper.BlockType.ListVariable))
                                {
                                    // An indexed list member, e.g. Items[2], fills the first
                                    // argument panel of its addition with the mapped index.
                                    var arrVarParent = (part.Parent.Parent as ElementAccessExpressionSyntax);
                                    if (arrVarParent != null)
                                    {
                                        args = arrVarParent.ArgumentList.Arguments;
                                        var blockList = AnalyzeNode(args[0]);

                                        foreach (var add in listObj.stplForAdditionals.Children)
                                        {
                                            if ((add as BlockAddition).DataContext.Equals(blockInfo))
                                            {
                                                (((add as BlockAddition).StplForArgs.Children[0]) as ArgumentControl).customStpl.Children.Clear();
                                                blockList.ForEach(x => (((add as BlockAddition).StplForArgs.Children[0]) as ArgumentControl).customStpl.Children.Add(x));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (var add in listObj.stplForAdditionals.Children)
                                        {
                                            if ((add as BlockAddition).DataContext.Equals(blockInfo))
                                            {
                                                // An unindexed list member followed by .Count sets
                                                // its listProp_{id} dropdown to the entry containing
                                                // Количество, e.g. Items in LongPos[0].Items.Count.
                                                if ((part.Parent.Parent as MemberAccessExpressionSyntax) != null && (part.Parent.Parent as MemberAccessExpressionSyntax).Name.ToString().Contains("Count"))
                                                {
                                                    var listAdd = GetProp(listObj, $"listProp_{((add as BlockAddition).DataContext as BlockInfo).Id}");

                                                    var countVal = (listAdd.InputCollection as List<string>).Find(x => x.Contains("Количество"));
                                                    Logic.PropValUpdate.UpdateValDropDown(listAdd, countVal, listObj);
                                                }


                                            }
                                        }
                                    }
                                }

                                ///Добавляет классы
                                if (blockInfo.BlockType.Equals((int)Helper.BlockType.Function)) //добавление класса работает только если класс последний в списке
                                {
                                    // For a function member, the nearest enclosing invocation
                                    // supplies the arguments: argument j is mapped into argument
                                    // panel j of the matching addition, and the walk stops at the
                                    // first invocation found.
                                    var parent = part.Parent;
                                    while (parent != null)
                                    {
                                        if (parent.IsKind(SyntaxKind.InvocationExpression))
                                        {
                                            var argList = (parent as InvocationExpressionSyntax).ArgumentList.Arguments;
                                            for (int j = 0; j < argList.Count; j++)
                                            {
                                                var arg = argList[j];
                                                foreach (var add in listObj.stplForAdditionals.Children)
                                                {
                                                    if ((add as BlockAddition).DataContext.Equals(blockInfo))
                                                    {
                                                        (((add as BlockAddition).StplForArgs.Children[j]) as ArgumentControl).customStpl.Children.Clear();
                                                        AnalyzeNode(argList[j]).ForEach(x => (((add as BlockAddition).StplForArgs.Children[j]) as ArgumentControl).customStpl.Children.Add(x));
                                                    }
                                                }
                                            }
                                            parent = null;
                                        }
                                        else
                                            parent = parent.Parent;
                                    }
                                }

                                // Re-read after each name so the next position indexes the
                                // property list as it stands after this update.
                                barPositionCount = listObj.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Contains("class_change_"));
                            }
                        }
                    }
                    else
                    {
                        // Ordinary lists: Count gives a count block; otherwise the expression left
                        // of the dot is mapped as the index blocks of an Индекс list block named
                        // by the root identifier.
                        if (identifiers.Where(x => x.Identifier.ValueText == "Count").Any())
                        {
                            listObj = BlockCreator.CreateListVariable(obj.ToString(), null, "Количество");
                        }
                       
                        else
                        {
                            var blockLstDsc2 = AnalyzeNode(memberAccessNode.Expression);
                            listObj = BlockCreator.CreateListVariable(obj.ToString(), blockLstDsc2, "Индекс");

                        }

                    }
                    blockLst.Add(listObj);

                    break;

                // A Math root adds no block.
                case "Math":
                    break;

                //примитивы
                default:
                    ConstBlock valObj = null;
                    // String and Double as roots are the static types and map to ids such as
                    // double_obj; a root variable of type double keeps its own name as id; any
                    // other root goes through GenerateId, e.g. myValue becomes my_value.
                    if(obj.Identifier.ValueText.Equals("String") || obj.Identifier.ValueText.Equals("Double"))
                    {
                        valObj = BlockCreator.CreateBlockById($"{GenerateId(obj.Identifier.ValueText)}_obj");
                    }
                    else if(typeInfo.Type.Name == "Double")
                    {
                         valObj = BlockCreator.CreateBlockById(obj.Identifier.ValueText);
                    }
                    else
                    {
                         valObj = BlockCreator.CreateBlockById(GenerateId(obj.Identifier.ValueText));
               
                    }
                    blockLst.Add(valObj);
                    // Names after the root are matched against class_change_ properties the same
                    // way as in the List branch.
                    var valObjAdditionals = valObj.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Contains("class_change_"));

                    for (int i = 1; i < identifiers.Count; i++)
                    {

                        var part = identifiers[i];

                        if (part.Identifier.ValueText == "Count")
                            continue;

                        var classProp = valObjAdditionals[i - 1];

                        var blockInfo = (classProp.InputCollection as List<BlockInfo>).Find(x => x.BlockBaseInfo.CSharpName.Contains(part.Identifier.ValueText));

                        PropValUpdate.UpdateValDropDown(classProp, blockInfo, valObj);

                        if (blockInfo.BlockType.Equals((int)Helper.BlockType.ListVariable))
                        {
                            var arrVarParent = (part.Parent.Parent as ElementAccessExpressionSyntax);
                            if (arrVarParent != null)
                            {
                                args = arrVarParent.ArgumentList.Arguments;
                                var blockList = AnalyzeNode(args[0]);

                                foreach (var add in valObj.stplForAdditionals.Children)
                                {
                                    if ((add as BlockAddition).DataContext.Equals(blockInfo))
                                    {
                                        (((add as BlockAddition).StplForArgs.Children[0]) as ArgumentControl).customStpl.Children.Clear();
                                        blockList.ForEach(x => (((add as BlockAddition).StplForArgs.Children[0]) as ArgumentControl).customStpl.Children.Add(x));
                                    }
                                }
                            }
                            else
                            {
                                foreach (var add in valObj.stplForAdditionals.Children)
                                {
                                    if ((add as BlockAddition).DataContext.Equals(blockInfo))
                                    {
                                        if ((part.Parent.Parent as MemberAccessExpressionSyntax) != null && (part.Parent.Parent as MemberAccessExpressionSyntax).Name.ToString().Contains("Count"))
                                        {
                                            var listAdd = GetProp(valObj, $"listProp_{((add as BlockAddition).DataContext as BlockInfo).Id}");

                                            var countVal = (listAdd.InputCollection as List<string>).Find(x => x.Contains("Количество"));
                                            Logic.PropValUpdate.UpdateValDropDown(listAdd, countVal, valObj);
                                        }


                                    }
                                }
                            }
                        }

                        ///Добавляет классы
                        if (blockInfo.BlockType.Equals((int)Helper.BlockType.Function)) //добавление класса работает только если класс последний в списке
                        {
                            var parent = part.Parent;
                            while (parent != null)
                            {
                                if (parent.IsKind(SyntaxKind.InvocationExpression))
                                {
                                    var argList = (parent as InvocationExpressionSyntax).ArgumentList.Arguments;
                                    for (int j = 0; j < argList.Count; j++)
                                    {
                                        var arg = argList[j];
                                        foreach (var add in valObj.stplForAdditionals.Children)
                                        {
                                            if ((add as BlockAddition).DataContext.Equals(blockInfo))
                                            {
                                                (((add as BlockAddition).StplForArgs.Children[j]) as ArgumentControl).customStpl.Children.Clear();
                                                AnalyzeNode(argList[j]).ForEach(x => (((add as BlockAddition).StplForArgs.Children[j]) as ArgumentControl).customStpl.Children.Add(x));
                                            }
                                        }
                                    }
                                    parent = null;
                                }
                                else
                                    parent = parent.Parent;
                            }
                        }

                        // Re-read for the same reason as in the List branch, so the next name sees
                        // the updated properties.
                        valObjAdditionals = valObj.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Contains("class_change_"));
                    }
                    break;
            }
        }

        /// <summary>
        /// Turns a name into a lowercase id: dots are removed, the text is split before each
        /// capital letter except the first character, and the parts are joined with underscores.
        /// LongPos gives long_pos, Math.Max becomes MathMax and then math_max, and ABC gives a_b_c.
        /// Empty input returns null, and leading or trailing underscores are trimmed.
        /// </summary>
        public static string GenerateId(string fullName)
        {
            fullName = fullName.Replace(".", "");
            string newId = null;
            if (!string.IsNullOrEmpty(fullName))
            {
                var lst = System.Text.RegularExpressions.Regex.Split(fullName, "(?<!^)(?=[A-Z])");



                foreach (var str in lst)
                {
                    newId += str.ToLower() + "_";
                }

                newId = newId.Trim('_');
            }

            return newId;
        }

        /// <summary>
        /// Returns the row for the next position and advances index past it. An index past the end
        /// appends a new row. An existing right-bracket row is not reused: without IsSkip a new row
        /// is inserted in its place, pushing the bracket down; with IsSkip the row before it is
        /// returned. IsSkip advances the index once more and is cleared, so it affects a single
        /// call. Example: index 3, row 3 a right bracket and IsSkip set returns row 2 and leaves
        /// index at 5.
        /// </summary>
        private UcRowConstructor GenerateOrPickRow(ref int index)
        {
            UcRowConstructor res;

            // for searching for brackets
            if (index > AnsList.Count - 1) //если индекс вне поля действия списка, создаем элемент
            {

                res = CreateRow(index);
            }
            else
            {
                res = AnsList[index];

                if (res.IsRightBracket && !IsSkip)
                {
                    res = CreateRow(index);
                }
                if (res.IsRightBracket && IsSkip)
                {
                    res = AnsList[index - 1];
                }

            }

            index++;

            if (IsSkip)
            {
                index++;
                IsSkip = false;
            }


            return res;
        }

        /// <summary>
        /// Creates a row wired for right-click, drag-and-drop and suggestion highlighting and puts
        /// it into AnsList. An index inside the list inserts at that position and shifts later rows
        /// down; any other index appends.
        /// </summary>
        private UcRowConstructor CreateRow(int index)
        {
            var uc_row = new UcRowConstructor(DataProvider);



            // When inserting, suggestion settings come from the row above and loop depth from the
            // row being pushed down, so index has to be at least 1 here.
            if (index < AnsList.Count)
            {
                var previousIndex = index;
                uc_row.NoSuggestBlockList = AnsList[previousIndex - 1].NoSuggestBlockList;
                uc_row.SuggestCode = AnsList[previousIndex - 1].SuggestCode;
                uc_row.AppliedLoops = AnsList[previousIndex].AppliedLoops;
            }



            uc_row.MouseRightButtonUp += DataProvider.ConstTab.rightClickOnEmptyRow;
            uc_row.BorderBrush = Brushes.Orange;
            uc_row.MouseLeftButtonDown += DataProvider.DnD.DnD_PreviewMouseLeftButtonDownRow;
            uc_row.MouseLeftButtonUp += DataProvider.DnD.DnD_PreviewMouseLeftButtonUp;
            uc_row.MouseMove += DataProvider.DnD.DnD_PreviewMouseMoveRow;
            uc_row.DragEnter += DataProvider.DnD.Uc_DragEnter;
            uc_row.DragLeave += DataProvider.DnD.Uc_DragLeave;
            uc_row.Drop += DataProvider.DnD.DnD_DropRow;


            // The row background follows RowSuggestions.CurrentBlockDragged through a converter
            // that is given this row.
            var suggestConverter = new SuggestConverter(uc_row);
            var suggestBinding = new Binding { Source = DataProvider.RowSuggestions, Mode = BindingMode.OneWay, Converter = suggestConverter, Path = new System.Windows.PropertyPath("CurrentBlockDragged") };
            uc_row.StplRow.SetBinding(StackPanel.BackgroundProperty, suggestBinding);
            if (index > AnsList.Count - 1)
            {
                AnsList.Add(uc_row);

                for (int i = index + 1; i < Math.Abs(index - (AnsList.Count - 1)); i++)
                {

                    AnsList.Add(CreateRow(i));
                }


            }
            else
            {
                AnsList.Insert(index, uc_row);
            }
            // The row number tag is one-based.
            uc_row.RowNumber.Tag = index + 1;



            return uc_row;
        }


        /// <summary>
        /// Adds the body rows for a loop-type block: marks its row as a loop, raises that row's
        /// depth, and inserts a left-bracket row, an empty action row and a right-bracket row
        /// directly below it, each one level deeper than the row was. Bracket rows cannot be
        /// deleted, their bracket blocks cannot be dragged, and both bracket blocks are stored in
        /// block.Brackets.
        /// </summary>
        private void CreateBracketsAndTabs(ConstBlock block, string innerSuggestCode = null, List<int> listNoSuggest = null)
        {
            var appliedLoops = block.OriginalRow.AppliedLoops;
            block.OriginalRow.IsLoop = true;
            block.OriginalRow.AppliedLoops++;

            var brackets = new List<ConstBlock>();
            var leftBracketBlock = BlockCreator.CreateBlockById("l_action_bracket");
            var rightBracketBlock = BlockCreator.CreateBlockById("r_action_bracket");
            leftBracketBlock.IsDeletable = false;
            rightBracketBlock.IsDeletable = false;


            // The block's row is found by climbing the visual tree to the first Grid and taking
            // its parent; if that parent is not a UcRowConstructor, index 0 is used.
            var temp = block.Parent;
            while (!(temp is Grid))
                temp = VisualTreeHelper.GetParent(temp);

            temp = (temp as Grid).Parent;
            var currentIndex = 0;

            if (temp.GetType().Equals(typeof(UcRowConstructor)))
            {
                UcRowConstructor tempUc_row = temp as UcRowConstructor;
                currentIndex = AnsList.IndexOf(tempUc_row);
            }

            // Each insert shifts later rows, so creating at +1, +2 and +3 in turn leaves the three
            // rows in that order under the block's row.
            var leftBracket = CreateRow(currentIndex + 1);
            var actionRow = CreateRow(currentIndex + 2);
            var rightBracket = CreateRow(currentIndex + 3);
            leftBracket.IsCanAdd = false;
            rightBracket.IsCanAdd = false;


            brackets.Add(leftBracketBlock);
            brackets.Add(rightBracketBlock);
            block.Brackets = brackets;

            ConstructorTab.AddBlockToRow(leftBracketBlock, leftBracket);
            leftBracket.IsDeletable = false;
            leftBracket.IsLeftBracket = true;

            ConstructorTab.AddBlockToRow(rightBracketBlock, rightBracket);
            rightBracket.IsDeletable = false;
            rightBracket.IsRightBracket = true;


            leftBracketBlock.MakeNotDragable();
            rightBracketBlock.MakeNotDragable();

            // appliedLoops was read before the increment, so for a row at depth 2 the row itself
            // and the three new rows all end at 3.
            leftBracket.AppliedLoops = appliedLoops + 1;
            actionRow.AppliedLoops = appliedLoops + 1;
            rightBracket.AppliedLoops = appliedLoops + 1;


            // Method blocks are kept out of the body's suggestions only when listNoSuggest is
            // null, since a given list replaces the one extended here.
            actionRow.NoSuggestBlockList.Add((int)Helper.BlockType.Method);
            if (innerSuggestCode != null)
                actionRow.SuggestCode = innerSuggestCode;

            if (listNoSuggest != null)
                actionRow.NoSuggestBlockList = listNoSuggest;
        }
    }
}
