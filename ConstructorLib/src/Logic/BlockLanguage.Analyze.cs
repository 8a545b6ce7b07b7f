using ConstructorLib.Config;
using ConstructorLib.View.Contorols;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConstructorLib.Logic
{
    public partial class BlockLanguage
    {
        /// <summary>
        /// Разбор кода тела Execute в строки с блоками. Без ключа строк нет.
        /// </summary>
        private List<UcRowConstructor> AnalyzeCode(List<string> rows, string pass)
        {
            // AnsList is reset before the check, so a non-matching pass returns a new empty list
            // and never rows from an earlier parse.
            AnsList = new List<UcRowConstructor>();
            if (!pass.Equals("Yga&G%9pe(LK~&GDR[Dk86Hqu:{r~$4"))
                return AnsList;

            var tree = CSharpSyntaxTree.ParseText(Helper.CodePrepare(string.Join("\n", rows)));
            // Only loaded assemblies with a file on disk can be referenced, since dynamic ones
            // have no location. These references let SemanticModel resolve types such as List or
            // ICandlesSeries during the walk.
            var references = AppDomain.CurrentDomain.GetAssemblies()
                .Where(x => !x.IsDynamic && !string.IsNullOrEmpty(x.Location))
                .Select(x => MetadataReference.CreateFromFile(x.Location));
            SemanticModel = CSharpCompilation.Create("ForCompile", new[] { tree }, references).GetSemanticModel(tree);

            // Only the body of the first method declaration is read. With no method, First throws,
            // and an expression-bodied method has a null Body.
            var body = tree.GetRoot().DescendantNodes().OfType<MethodDeclarationSyntax>().First().Body;
            // index is the AnsList position where the next statement row is picked or created.
            int index = 0;
            AnalyzeStatements(body.Statements, ref index);
            return AnsList;
        }

        private void AnalyzeStatements(IEnumerable<StatementSyntax> statements, ref int index)
        {
            foreach (var statement in statements)
            {
                // Nested braces add no rows of their own. Bracket rows come from
                // CreateBracketsAndTabs on the owning block.
                if (statement is BlockSyntax block)
                {
                    AnalyzeStatements(block.Statements, ref index);
                    continue;
                }

                var row = GenerateOrPickRow(ref index);
                // A region directive sits in the leading trivia of the statement after it, so that
                // statement's row carries the flag. "#region Entry" gives the name "Entry".
                foreach (var trivia in statement.GetLeadingTrivia())
                {
                    if (trivia.IsKind(SyntaxKind.RegionDirectiveTrivia))
                    {
                        row.IsRegionBegin = true;
                        row.RegionFromCodeName = trivia.ToString().Replace("#region", "").Trim();
                    }
                    if (trivia.IsKind(SyntaxKind.EndRegionDirectiveTrivia))
                        row.IsRegionEnd = true;
                }

                switch (statement)
                {
                    case IfStatementSyntax ifStatement:
                        var ifBlock = BlockCreator.CreateIfFromCode(LoopLanguage.If, new List<List<ConstBlock>> { AnalyzeNode(ifStatement.Condition) });
                        AnalyzeInner(ifBlock, row, ifStatement.Statement, ref index);
                        // The else block gets its own row after the if's closing bracket, because
                        // AnalyzeInner has already moved index past that bracket.
                        if (ifStatement.Else != null)
                            AnalyzeInner(BlockCreator.CreateBlockById(LoopLanguage.Else), GenerateOrPickRow(ref index), ifStatement.Else.Statement, ref index);
                        break;

                    case WhileStatementSyntax whileStatement:
                        var whileBlock = BlockCreator.CreateIfFromCode(LoopLanguage.While, new List<List<ConstBlock>> { AnalyzeNode(whileStatement.Condition) });
                        AnalyzeInner(whileBlock, row, whileStatement.Statement, ref index);
                        break;

                    // A for loop without a declaration or with a non-binary condition falls to
                    // default and is reported as unrecognised.
                    case ForStatementSyntax forStatement when forStatement.Declaration != null && forStatement.Condition is BinaryExpressionSyntax condition:
                        var variable = forStatement.Declaration.Variables.First();
                        ConstBlock forBlock;
                        // A loop variable named bar always becomes the fixed candle loop, and its
                        // initializer, bound and step are ignored.
                        if (variable.Identifier.ValueText == "bar")
                            forBlock = CreateDefaultForBlock();
                        else
                        {
                            // The arguments are start, bound and step. i += 2 gives step 2, while
                            // i++ or no incrementor gives 1.
                            var step = forStatement.Incrementors.FirstOrDefault();
                            var args = new List<List<ConstBlock>>
                            {
                                AnalyzeNode(variable.Initializer.Value),
                                AnalyzeNode(condition.Right),
                                step is AssignmentExpressionSyntax assignment ? AnalyzeNode(assignment.Right) : new List<ConstBlock> { BlockCreator.CreateValueFromCode("num", "1") }
                            };
                            // Only > and >= make a decreasing loop. Every other comparison counts
                            // up.
                            var loopId = condition.IsKind(SyntaxKind.GreaterThanExpression) || condition.IsKind(SyntaxKind.GreaterThanOrEqualExpression) ? LoopLanguage.VarDec : LoopLanguage.VarInc;
                            forBlock = BlockCreator.CreateForFromCode(loopId, args, variable.Identifier.ValueText);
                        }
                        AnalyzeInner(forBlock, row, forStatement.Statement, ref index);
                        break;

                    case ExpressionStatementSyntax _:
                    case LocalDeclarationStatementSyntax _:
                    case ReturnStatementSyntax _:
                    case BreakStatementSyntax _:
                    case ContinueStatementSyntax _:
                        FillRowWithBlocks(row, AnalyzeNode(statement));
                        break;

                    default:
                        UnrecognisedNodes.Add(statement);
                        break;
                }
            }
        }

        /// <summary>
        /// Блок цикла или условия в строке, скобки {} под ним и строки тела между скобками
        /// </summary>
        private void AnalyzeInner(ConstBlock block, UcRowConstructor row, StatementSyntax inner, ref int index)
        {
            // The block must be in the row before CreateBracketsAndTabs runs, because that method
            // walks the block's visual parents to find the row.
            ConstructorTab.AddBlockToRow(block, row);
            CreateBracketsAndTabs(block);
            // Row + 1 is the left bracket and row + 2 the empty body row. A block on row 5 gives
            // brackets at 6 and 8, and the body starts at 7.
            index = AnsList.IndexOf(row) + 2;
            AnalyzeStatements(new[] { inner }, ref index);
            // This is read after the body, because body rows inserted inside the brackets push the
            // right bracket down.
            index = AnsList.IndexOf(block.Brackets.Last().OriginalRow) + 1;
        }
    }
}
