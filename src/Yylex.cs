/*
 * Turns the whole input into tokens on demand. Each next_token call skips whitespace from the
 * current position, counting newlines, then matches one token anchored at that position. It
 * classifies the token first by which regex group matched, then by the reserved-text table the
 * static constructor fills once, and otherwise by the case of its first letter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using TUVienna.CS_CUP.Runtime;

namespace Parser {
    /// <summary>
    /// The TIL-Script lexer. Every token's value is its text (TIMEWORLD's is the text after "@w"),
    /// left is its line and right its column.
    /// </summary>
    public class Yylex : Scanner {
        private static readonly Regex space = new Regex(@"\G\s*");
        /// <summary>
        /// Alternatives are tried left to right rather than by length, so two-character forms come
        /// before their one-character prefixes: "-&gt;" before "-", ":=" before ":", "*1" before
        /// "*". A fraction needs digits after the dot, so "5." gives "5" and then ".".
        /// </summary>
        private static readonly Regex token = new Regex(
            @"\G(?:@w(?<tw>\d*t\d*)|(?<num>\d+(\.\d+)?)|\*[1-9]|[A-Za-z][A-Za-z0-9_]*|->|:=|[-+*/>=()\[\]\\^',.:])");
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so each reserved text may appear only once
        /// across all the Add calls.
        /// </summary>
        private static readonly Dictionary<string, int> words = new Dictionary<string, int>();

        private readonly string text;
        private int pos, line = 1, lineStart;

        static Yylex() {
            Add(TokenKind.BASETYPE, "Bool Indiv Time String World Real Int Any");
            Add(TokenKind.KEYWORD, "True False Not And Or Implies ForAll Exist");
            Add(TokenKind.TYPEDEF, "TypeDef");
            Add(TokenKind.OBJECTDEF, "ObjectDef");
            Add(TokenKind.LIST, "List");
            Add(TokenKind.TUPLE, "Tuple");
            Add(TokenKind.CONSTRUCTS, "->");
            Add(TokenKind.ASSIGN, ":=");
            Add(TokenKind.COLON, ":");
            Add(TokenKind.PLUS, "+");
            Add(TokenKind.TIMES, "*");
            Add(TokenKind.DIVIDE, "/");
            Add(TokenKind.SUB, "-");
            Add(TokenKind.GREATER, ">");
            Add(TokenKind.EQ, "=");
            Add(TokenKind.LPAREN, "(");
            Add(TokenKind.RPAREN, ")");
            Add(TokenKind.LSQBRACKET, "[");
            Add(TokenKind.RSQBRACKET, "]");
            Add(TokenKind.BSLASH, "\\");
            Add(TokenKind.POW, "^");
            Add(TokenKind.TRIV, "'");
            Add(TokenKind.COMMA, ",");
            Add(TokenKind.TERMINATION, ".");
        }

        private static void Add(int kind, string texts) {
            foreach (string s in texts.Split(' ')) words.Add(s, kind);
        }

        public Yylex(TextReader reader) { text = reader.ReadToEnd(); }

        public Symbol next_token() {
            // No token pattern contains a newline, so newlines occur only in skipped whitespace
            // and counting them here keeps line exact. For example, in "x.\n  'John" the skip
            // after "." covers "\n  ", so line becomes 2 and lineStart 3, and the quote at index 5
            // gets column 5 - 3 + 1 = 3.
            int end = pos + space.Match(text, pos).Length;
            for (; pos < end; pos++) {
                if (text[pos] == '\n') { line++; lineStart = pos + 1; }
            }
            int column = pos - lineStart + 1;
            if (pos == text.Length) return new Symbol(TokenKind.EOF, line, column, null);
            Match m = token.Match(text, pos);
            if (!m.Success) throw new Exception("Unexpected character '" + text[pos] + "' on line " + line);
            pos += m.Length;
            string value = m.Value;
            int kind;
            // A single nonzero digit becomes NONZERODIGIT, while "0", "10" and "2.5" become
            // NUMBER. A two-character star form is INTDESC. A name or symbol missing from the
            // table becomes LOWLNAME or UPLNAME by its first character, so "typeDef" is a low
            // name.
            if (m.Groups["tw"].Success) {
                kind = TokenKind.TIMEWORLD;
                value = m.Groups["tw"].Value;
            }
            else if (m.Groups["num"].Success) kind = value.Length == 1 && value != "0" ? TokenKind.NONZERODIGIT : TokenKind.NUMBER;
            else if (value[0] == '*' && value.Length == 2) kind = TokenKind.INTDESC;
            else if (!words.TryGetValue(value, out kind)) kind = char.IsLower(value[0]) ? TokenKind.LOWLNAME : TokenKind.UPLNAME;
            return new Symbol(kind, line, column, value);
        }
    }
}
