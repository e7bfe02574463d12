/*
 * Decodes base64 Lua source from standard input, parses it with all syntax options, minifies it,
 * and prints the result as base64 in a one-field JSON object; exceptions become a JSON error
 * object.
 */
using Loretta.CodeAnalysis.Lua;
using Loretta.CodeAnalysis.Text;
using System;
using System.Text;
using System.Linq;
using Loretta.CodeAnalysis.Lua.Experimental;

namespace this_isnt_a_virus_lol_just_a_wrapper_for_loretta_minify
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string input = Console.In.ReadToEnd().Trim();

                if (string.IsNullOrEmpty(input))
                {
                    // Blank input gets plain text here, not JSON.
                    Console.WriteLine("No input provided.");
                    return;
                }
                
                // Malformed base64 throws FormatException, which the catch reports.
                string source = Encoding.UTF8.GetString(Convert.FromBase64String(input));

                string Minfied = LuaSyntaxTree.ParseText(SourceText.From(source, Encoding.UTF8, SourceHashAlgorithm.Sha1), new LuaParseOptions(LuaSyntaxOptions.All)).Minify().GetRoot().ToFullString();

                string filteredOutput = Convert.ToBase64String(Encoding.UTF8.GetBytes(Minfied));

                // Base64 text has no quotes or backslashes, so interpolating it raw still yields
                // valid JSON.
                Console.WriteLine($"{{\"source\": \"{filteredOutput}\"}}");
            }
            catch (Exception e)
            {
                // The message is escaped because it may contain quotes or control characters.
                Console.WriteLine($"{{\"error\": \"{System.Text.Json.JsonEncodedText.Encode(e.Message)}\"}}");
            }
        }
    }
}
