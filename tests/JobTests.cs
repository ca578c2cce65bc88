/*
 * Runs the built program under mono and answers its file dialog with xdotool, as a user would. It
 * then checks what the program printed, the output.xml written beside the chosen script, and the
 * k.pl written in the program's directory. Each script gets a fresh temporary directory, and the
 * program and each xdotool step get sixty seconds before being killed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

public class JobTests
{
    private static readonly string testDir = AppDomain.CurrentDomain.BaseDirectory;
    /// <summary>
    /// The build output of the program, four levels up from the test output directory; the program
    /// runs with this as its working directory.
    /// </summary>
    private static readonly string binDir = Path.GetFullPath(Path.Combine(testDir, "../../../../src/bin/Debug/net48"));

    private static string Script(string text)
    {
        string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "script.tils");
        File.WriteAllText(path, text);
        return path;
    }

    // Starts the program as a user does, picks the script in its Open dialog (or cancels it when
    // script is null), and returns what it printed.
    private static string Run(string script)
    {
        var program = Process.Start(new ProcessStartInfo("mono", "Parser.exe")
            { WorkingDirectory = binDir, UseShellExecute = false, RedirectStandardOutput = true });
        // Reading begins before the dialog is answered, so the child's output pipe is drained
        // while it runs and cannot fill up and stall it.
        var printed = program.StandardOutput.ReadToEndAsync();
        // "search --sync" waits until a window with this title exists. The && chain stops at the
        // first failed step, and the one-second sleeps give the dialog time before it receives
        // keys.
        bool answered = Xdotool("search --sync --name \"Open TIL - Script source\"") && (script == null
            ? Xdotool("sleep 1 key Escape")
            : Xdotool("sleep 1 type --delay 20 \"" + script + "\"") && Xdotool("key Return"));
        bool ended = program.WaitForExit(60000);
        if (!ended) program.Kill();
        Assert.True(answered && ended, "the dialog was not answered or the program did not end");
        return printed.Result;
    }

    private static bool Xdotool(string arguments)
    {
        var xdotool = Process.Start("xdotool", arguments);
        if (xdotool.WaitForExit(60000)) return xdotool.ExitCode == 0;
        xdotool.Kill();
        return false;
    }

    private static string Describe(XElement e) { return e.Attribute("type").Value + " " + e.Attribute("context").Value; }

    [Fact]
    public void ExampleScriptIsTypedWrittenAndListed()
    {
        string script = Script(File.ReadAllText(Path.Combine(testDir, "../../../example.tils")));
        // Deleted first so that the final assertion reads a k.pl written by this run; File.Delete
        // does nothing when the file is absent.
        File.Delete(Path.Combine(binDir, "k.pl"));
        string printed = Run(script);

        var roots = XDocument.Load(Path.Combine(Path.GetDirectoryName(script), "output.xml")).Root.Elements("root")
            .Select(r => r.Element("construction")).ToList();
        // There is one entry per root, each as type then context. The fifth root is the script's
        // only type error, which matches "Type errors: 1" below.
        Assert.Equal(new[] { "[['Bool','Time'],'World'] int", "'Bool' ext", "['Bool','Indiv','Int','Bool'] int", "'Bool' ext",
            "error ext", "[[['Bool','Indiv'],'Time'],'World'] int" }, roots.Select(Describe));
        Assert.Equal("Lucky", roots[5].Parent.Attribute("name").Value);
        Assert.Equal("ext", roots[0].Descendants().First(e => e.Attribute("term").Value == "tr('Happy')").Attribute("context").Value);
        Assert.Equal("'Bool' hyper", Describe(roots[1].Descendants()
            .First(e => e.Attribute("term").Value == "komp(komp(komp(tr('Happy'),[w]),[t]),[tr('Mary')])")));
        Assert.Contains("Construction 3 : ['Bool','Indiv','Int','Bool']", printed);
        Assert.Contains("Type errors: 1", printed);
        Assert.Contains("construction(6-1, 6, closure, ", File.ReadAllText(Path.Combine(binDir, "k.pl")));
    }

    [Fact]
    public void FaultyScriptsPrintTheExceptionAndEnd()
    {
        Assert.Contains("Syntax error at line 2, column 5: unexpected 'A'", Run(Script("A / Indiv.\n[\\x A].")));
        Assert.Contains("KeyNotFoundException", Run(Script("A / Person.\n")));
    }

    [Fact]
    public void CancelledDialogEndsWithoutException()
    {
        // Cancelling the dialog must end the program with nothing printed at all.
        Assert.Equal("", Run(null));
    }
}
