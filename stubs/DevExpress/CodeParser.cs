// Stand-in for DevExpress.CodeParser: splits C# text into categorized tokens, handing the lexing on to Roslyn.
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace DevExpress.CodeParser
{
    public enum ParserLanguageID { CSharp }

    public enum TokenCategory { Text, Keyword, String, Comment, XmlComment, PreprocessorKeyword, Number, Operator, Identifier }

    public class Token
    {
        public Token(int startPosition, int length)
        {
            StartPosition = startPosition;
            Length = length;
        }

        public int StartPosition { get; }
        public int Length { get; }
    }

    public class CategorizedToken : Token
    {
        public CategorizedToken(int startPosition, int length, TokenCategory category) : base(startPosition, length)
        {
            Category = category;
        }

        public TokenCategory Category { get; }
    }

    public class TokenCollection : List<Token>
    {
    }

    public interface ITokenCategoryHelper
    {
        TokenCollection GetTokens(string code);
    }

    public static class TokenCategoryHelperFactory
    {
        public static ITokenCategoryHelper CreateHelper(ParserLanguageID language) => new CSharpTokenCategoryHelper();

        private class CSharpTokenCategoryHelper : ITokenCategoryHelper
        {
            public TokenCollection GetTokens(string code)
            {
                var tokens = new TokenCollection();
                var root = CSharpSyntaxTree.ParseText(code, new CSharpParseOptions(documentationMode: DocumentationMode.Parse)).GetRoot();
                foreach (var trivia in root.DescendantTrivia(descendIntoTrivia: false))
                {
                    var category = trivia.IsDirective ? TokenCategory.PreprocessorKeyword
                        : trivia.IsKind(SyntaxKind.SingleLineCommentTrivia) || trivia.IsKind(SyntaxKind.MultiLineCommentTrivia) ? TokenCategory.Comment
                        : trivia.IsKind(SyntaxKind.SingleLineDocumentationCommentTrivia) || trivia.IsKind(SyntaxKind.MultiLineDocumentationCommentTrivia) ? TokenCategory.XmlComment
                        : (TokenCategory?)null;
                    if (category != null) tokens.Add(new CategorizedToken(trivia.Span.Start, trivia.Span.Length, category.Value));
                }
                foreach (var token in root.DescendantTokens())
                {
                    if (token.Span.Length == 0) continue;
                    var kind = token.Kind();
                    var category = SyntaxFacts.IsKeywordKind(kind) ? TokenCategory.Keyword
                        : kind == SyntaxKind.StringLiteralToken || kind == SyntaxKind.CharacterLiteralToken || kind == SyntaxKind.InterpolatedStringStartToken || kind == SyntaxKind.InterpolatedStringEndToken || kind == SyntaxKind.InterpolatedStringTextToken ? TokenCategory.String
                        : kind == SyntaxKind.NumericLiteralToken ? TokenCategory.Number
                        : kind == SyntaxKind.IdentifierToken ? TokenCategory.Identifier
                        : SyntaxFacts.IsPunctuation(kind) ? TokenCategory.Operator
                        : TokenCategory.Text;
                    tokens.Add(new CategorizedToken(token.Span.Start, token.Span.Length, category));
                }
                tokens.Sort((a, b) => a.StartPosition.CompareTo(b.StartPosition));
                return tokens;
            }
        }
    }
}
