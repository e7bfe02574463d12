// Stand-in for the NuGet package Loretta.CodeAnalysis.Lua, which the registry here does not serve,
// with only the members that src/ calls. It does not parse: Minify drops comments and whitespace
// between Lua tokens, keeping a space where two would run together. Parse options are not read.
using System.Text;
using System.Text.RegularExpressions;

namespace Loretta.CodeAnalysis.Text
{
    public enum SourceHashAlgorithm { Sha1 }

    public sealed class SourceText
    {
        private SourceText(string text) => Text = text;

        internal string Text { get; }

        public static SourceText From(string text, Encoding encoding, SourceHashAlgorithm checksumAlgorithm = SourceHashAlgorithm.Sha1) => new(text);
    }
}

namespace Loretta.CodeAnalysis.Lua
{
    using Loretta.CodeAnalysis.Text;

    public enum LuaSyntaxOptions { All }

    public sealed record LuaParseOptions(LuaSyntaxOptions SyntaxOptions);

    public sealed class LuaSyntaxTree
    {
        internal LuaSyntaxTree(string text) => Text = text;

        internal string Text { get; }

        public static LuaSyntaxTree ParseText(SourceText text, LuaParseOptions options) => new(text.Text);

        public LuaSyntaxNode GetRoot() => new(Text);
    }

    public sealed class LuaSyntaxNode
    {
        private readonly string _text;

        internal LuaSyntaxNode(string text) => _text = text;

        public string ToFullString() => _text;
    }
}

namespace Loretta.CodeAnalysis.Lua.Experimental
{
    public static class MinifyExtensions
    {
        // [[ ]], [=[ ]=], ...: closed only by the bracket of the same level.
        private const string LongBracket = @"\[(?<level>=*)\[[\s\S]*?(?:\]\k<level>\]|\z)";

        // One token a match; every character is in one, so the matches cover the code.
        private static readonly Regex Token = new(
            $@"(?<trivia>\s+|--(?:{LongBracket}|[^\r\n]*))|{LongBracket}" +
            @"|(?<quote>[""'`])(?:\\[\s\S]|(?!\k<quote>)[^\\])*\k<quote>?" +
            @"|[\p{L}_][\p{L}\p{Nd}_]*|0[xX](?:[pP][+-]|[\w.])*|(?:\d|\.\d)(?:[eE][+-]|[\w.])*" +
            @"|\.\.\.|\.\.=?|//=?|[=~!<>+\-*/%^]=|<<|>>|::|->|&&|\|\||[\s\S]");

        public static LuaSyntaxTree Minify(this LuaSyntaxTree tree)
        {
            var minified = new StringBuilder();
            var previous = "";
            foreach (Match token in Token.Matches(tree.Text))
            {
                if (token.Groups["trivia"].Success)
                    continue;
                // Written together, the two would be read as another token: a space keeps them apart.
                if (previous.Length > 0 && Token.Match(previous + token.Value).Length != previous.Length)
                    minified.Append(' ');
                minified.Append(token.Value);
                previous = token.Value;
            }
            return new LuaSyntaxTree(minified.ToString());
        }
    }
}
