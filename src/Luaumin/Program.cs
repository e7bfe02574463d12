/*
 * Decodes a Base64 argument into UTF-8 Lua source, parses it with all syntax options, minifies it,
 * and prints the result Base64-encoded in a JSON object, or prints a JSON error.
 */
using System.Text;
using Loretta.CodeAnalysis.Lua;
using Loretta.CodeAnalysis.Lua.Experimental;
using Loretta.CodeAnalysis.Text;

namespace Luaumin;

class Program
{
    static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: luaumin <base64-encoded lua code>");
            return;
        }

        try
        {
            var arg = args[0];
            var source = Encoding.UTF8.GetString(Convert.FromBase64String(arg));
            var root = LuaSyntaxTree.ParseText(SourceText.From(source, Encoding.UTF8), new LuaParseOptions(LuaSyntaxOptions.All)).Minify().GetRoot();
            var code = root.ToFullString();
            var encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(code));
            // Base64 output contains no quotes or backslashes, so it is embedded without JSON
            // escaping.
            Console.WriteLine($"{{\"source\": \"{encoded}\"}}");
        }
        catch (Exception e)
        {
            // Exception messages can contain quotes or backslashes, so they are JSON-escaped.
            Console.WriteLine($"{{\"error\": \"{System.Text.Json.JsonEncodedText.Encode(e.Message)}\"}}");
        }
    }
}
