/*
 * Loads ktr.pl into one SWI-Prolog process shared by every test here. It asserts type facts, a
 * global variable and eight construction roots, then runs the four processing goals in order. The
 * tests then query the construction facts those goals derive.
 */
using System.IO;
using SbsSW.SwiPlCs;
using Xunit;

// The type and context rules of ktr.pl, run over asserted facts as Main runs them.
public class KtrTests
{
    /// <summary>
    /// A static constructor runs once before the first test, so both tests see the same derived
    /// facts; if any goal fails here, every test in the class fails.
    /// </summary>
    static KtrTests()
    {
        PlEngine.Initialize(new[] { "-q" });
        string ktr = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../src/ktr.pl"));
        foreach (string goal in new[] {
            "consult('" + ktr + "')", "assert(typ('John','Indiv'))", "assert(globalVariable(x,'Indiv'))",
            "assert(constructionRoot(komp(tr('+'),[tr(1),tr(2.5)])))",
            "assert(constructionRoot(komp(tr('Not'),[tr('John')])))",
            "assert(constructionRoot(komp(tr('ForAll'),[^([[x]],komp(tr('='),[x,tr('John')]))])))",
            "assert(constructionRoot(^([[z,'Int']],^([[z,'Bool']],z))))",
            "assert(constructionRoot(^([[q]],q)))",
            "assert(constructionRoot(exec(1,x)))", "assert(constructionRoot(exec(2,x)))",
            "assert(constructionRoot(exec(1,tr(komp(tr('Not'),[tr('True')])))))",
            "processID", "tilTransfer", "determineType", "computeContext" })
            Holds(goal);
    }

    private static void Holds(string goal) { Assert.True(PlQuery.PlCall(goal), goal); }

    [Fact]
    public void TypeRules()
    {
        // Roots are numbered in the order they are asserted. Root 1 adds an integer and a real,
        // giving 'Real'; root 2 applies Not to an individual, giving error; root 4 nests two
        // closures over z, giving [['Bool','Bool'],'Int'].
        Holds("construction(1-1,1,composition,_,'Real',_)");
        Holds("construction(2-1,2,composition,_,error,_)");
        Holds("construction(3-1,3,composition,_,'Bool',_)");
        Holds("construction(_,3-1,closure,_,['Bool','Indiv'],_)");
        Holds("construction(4-1,4,closure,_,[['Bool','Bool'],'Int'],_)");
        Holds("construction(_,5,closure,_,['Any','Any'],_)");
        // exec(1,x) takes x's global type 'Indiv', exec(2,x) gives 'Any', and a first-degree
        // execution of a trivialised construction gives '*'.
        Holds("construction(_,6,execution,_,'Indiv',_)");
        Holds("construction(_,7,execution,_,'Any',_)");
        Holds("construction(_,8,execution,_,*,_)");
    }

    [Fact]
    public void ContextRules()
    {
        Holds("construction(_,3-1,trivialisation,tr('ForAll'),_,ext)");
        Holds("construction(_,3-1,closure,_,_,int)");
        Holds("construction(_,_,composition,komp(tr('Not'),[tr('True')]),'Bool',hyper)");
        Holds("construction(_,_,trivialisation,tr('Not'),_,hyper)");
        Holds("construction(4-2,4-1,closure,_,_,int)");
    }
}
