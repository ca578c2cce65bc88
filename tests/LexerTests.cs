/*
 * Checks the lexer on its own. Tokens drains a Yylex to EOF and renders each token as its kind
 * number and value, so the expected lists fix both the kind chosen and the text kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Parser;
using TUVienna.CS_CUP.Runtime;
using Xunit;

public class LexerTests
{
    private static List<string> Tokens(string text)
    {
        var lexer = new Yylex(new StringReader(text));
        var tokens = new List<string>();
        for (Symbol s = lexer.next_token(); s.sym != TokenKind.EOF; s = lexer.next_token())
            tokens.Add(s.sym + ":" + s.value);
        return tokens;
    }

    [Fact]
    public void LongestMatchAndReservedWordsDecideTheKind()
    {
        // "x@wt" splits into the name and a TIMEWORLD whose value is just "t"; "*1" is one token,
        // while "*" alone is a separate kind.
        Assert.Equal(new[] { "4:Happy", "25:1t2", "3:x", "25:t", "7:*1", "11:*", "9:->", "13:-" },
            Tokens("Happy@w1t2 x@wt *1 * -> -"));
        Assert.Equal(new[] { "2:2.5", "6:5", "24:.", "2:0", "2:10", "5:Bool", "4:Boolean", "8:ForAll", "20:TypeDef", "3:typeDef", "31:List" },
            Tokens("2.5 5. 0 10 Bool Boolean ForAll TypeDef typeDef List"));
    }

    [Fact]
    public void TokensCarryLineAndColumn()
    {
        var lexer = new Yylex(new StringReader("x.\n  'John"));
        lexer.next_token();
        lexer.next_token();
        Symbol triv = lexer.next_token();
        Assert.Equal(new[] { 2, 3 }, new[] { triv.left, triv.right });
    }

    [Fact]
    public void UnknownCharacterIsNamedWithItsLine()
    {
        var e = Assert.Throws<Exception>(() => Tokens("x.\ny # z"));
        Assert.Contains("'#' on line 2", e.Message);
    }
}
