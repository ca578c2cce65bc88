/*
 * Defines integer codes for the kinds of token a parser tells apart, one public constant per kind;
 * the 32 values are all distinct and cover 0 to 31 with no gaps.
 */
namespace Parser {
    /// <summary>
    /// C# copies const values into the code that uses them, so renumbering a kind requires
    /// rebuilding every assembly that reads it.
    /// </summary>
    public class TokenKind {
        public const int BASETYPE = 5;
        /// <summary>
        /// Zero is the default value of an int, so a kind field that was never set reads as EOF.
        /// </summary>
        public const int EOF = 0;
        public const int TERMINATION = 24;
        public const int KEYWORD = 8;
        public const int RPAREN = 17;
        public const int INTDESC = 7;
        public const int LSQBRACKET = 28;
        public const int TIMEWORLD = 25;
        public const int LIST = 31;
        public const int ASSIGN = 22;
        public const int UPLNAME = 4;
        public const int LPAREN = 16;
        public const int CONSTRUCTS = 9;
        public const int TRIV = 27;
        public const int TIMES = 11;
        public const int COMMA = 26;
        public const int SUB = 13;
        public const int LOWLNAME = 3;
        public const int NUMBER = 2;
        public const int TYPEDEF = 20;
        public const int NONZERODIGIT = 6;
        public const int RSQBRACKET = 29;
        public const int error = 1;
        public const int EQ = 15;
        public const int BSLASH = 18;
        public const int POW = 23;
        public const int TUPLE = 30;
        public const int GREATER = 14;
        public const int DIVIDE = 12;
        public const int PLUS = 10;
        public const int COLON = 19;
        public const int OBJECTDEF = 21;
    }
}
