// Stand-in for SbsSW.SwiPlCs, the SWI-Prolog bridge, which no package registry serves. Only the
// members this program calls: it runs Debian's swipl as a child process and sends it one goal at a time.
using System;
using System.Diagnostics;
using System.Text;

namespace SbsSW.SwiPlCs
{
    public static class Streams
    {
        public enum PlStreamType { Output, Error }

        public delegate long DelegateStreamWriteFunction(IntPtr handle, string buffer, long buffersize);
    }

    public static class PlEngine
    {
        // Reads one goal at a time; after what the goal printed comes char 1 and its outcome on a line.
        private const string loop = "repeat,read_term(G,[]),(G==end_of_file->halt;"
            + "(catch(G,E,(print_message(error,E),fail))->R=true;R=false),flush_output(user_error),"
            + "format(user_output,'~c~w~n',[1,R]),flush_output(user_output),fail)";
        internal static Process prolog;
        private static Streams.DelegateStreamWriteFunction output, error;

        public static void Initialize(string[] args)
        {
            prolog = Process.Start(new ProcessStartInfo("swipl", string.Join(" ", args) + " -g \"" + loop + "\" -t halt")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            prolog.ErrorDataReceived += (sender, e) => { if (e.Data != null) Write(error, e.Data + "\n"); };
            prolog.BeginErrorReadLine();
        }

        public static void SetStreamFunctionWrite(Streams.PlStreamType type, Streams.DelegateStreamWriteFunction function)
        {
            if (type == Streams.PlStreamType.Error) error = function; else output = function;
        }

        internal static void Write(string text) { Write(output, text); }

        private static void Write(Streams.DelegateStreamWriteFunction function, string text)
        {
            if (function != null && text.Length > 0) function(IntPtr.Zero, text, text.Length);
        }

        public static void PlCleanup()
        {
            if (prolog == null) return;
            prolog.StandardInput.Close();
            prolog.WaitForExit();
            prolog = null;
        }
    }

    public static class PlQuery
    {
        /// <summary>Runs the goal, with or without its closing full stop; true when it succeeded.</summary>
        public static bool PlCall(string goal)
        {
            goal = goal.TrimEnd();
            PlEngine.prolog.StandardInput.Write(goal + (goal.EndsWith(".") ? "\n" : ".\n"));
            PlEngine.prolog.StandardInput.Flush();
            StringBuilder printed = new StringBuilder();
            int c;
            while ((c = PlEngine.prolog.StandardOutput.Read()) >= 0 && c != 1) printed.Append((char)c);
            PlEngine.Write(printed.ToString());
            return PlEngine.prolog.StandardOutput.ReadLine() == "true";
        }
    }
}
