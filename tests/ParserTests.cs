/*
 * Parses whole scripts and reads, through reflection, the private static fields in which the
 * grammar actions of CUP_parser_actions leave their results. It checks the term built for each
 * construction, object definition, entity and variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Parser;
using Xunit;

public class ParserTests
{
    private static T Table<T>(string name)
    {
        return (T)typeof(CUP_parser_actions).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    [Fact]
    public void EverySentenceAndConstructionFormGivesItsTerm()
    {
        // The script has one sentence per form: a type definition, entity and variable
        // declarations, an object definition, closures with typed and untyped variables,
        // executions, and a composition of trivialised symbols.
        new parser(new Yylex(new StringReader(@"
TypeDef Prop := (Bool Indiv)@wt.
A, B / Indiv.
P / Prop.
L / List(Real).
x, y -> Indiv.
c -> *1.
ObjectDef D := ['P@wt 'A].
[\x:Indiv, n:Int, b:Bool ['And b ['P@w1t2 x]]].
[\u, v, w:Indiv ['+ u '2.5]].
^2 'c.
^1 '['> '1 '0].
^2 A.
['= '* '-]."))).parse();

        Assert.Equal(new List<string> {
            "^([[x,'Indiv'],[n,'Int'],[b,'Bool']],komp(tr('And'),[b,komp(komp(komp(tr('P'),[w1]),[t2]),[x])]))",
            "^([[u],[v],[w,'Indiv']],komp(tr('+'),[u,tr(2.5)]))",
            "exec(2,tr(c))",
            "exec(1,tr(komp(tr('>'),[tr(1),tr(0)])))",
            "exec(2,'A')",
            "komp(tr('='),[tr('*'),tr('-')])" }, Table<List<string>>("constructions"));
        // The "@wt" in the object definition becomes two compositions, with the variables w and t,
        // before the application to 'A.
        Assert.Equal("komp(komp(komp(tr('P'),[w]),[t]),[tr('A')])", Table<Dictionary<string, string>>("objectDefinitions")["D"]);
        var entities = Table<Dictionary<string, string>>("entities");
        Assert.Equal("[[['Bool','Indiv'],'Time'],'World']", entities["P"]);
        Assert.Equal("list('Real')", entities["L"]);
        Assert.Equal("'Indiv'", entities["B"]);
        // A variable declared with "*1" is recorded with the type "*".
        Assert.Equal("*", Table<Dictionary<string, string>>("variables")["c"]);
    }

    [Fact]
    public void SyntaxErrorNamesTokenAndPlace()
    {
        var e = Assert.Throws<Exception>(() => new parser(new Yylex(new StringReader("\nq -> ."))).parse());
        Assert.Contains("line 2, column 6: unexpected '.'", e.Message);
    }
}
