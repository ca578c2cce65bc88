// Stand-in for the CS_CUP runtime (TUVienna.CS_CUP.Runtime), which no package registry serves.
// Only the members this program calls: a symbol, the scanner interface, and a table-driven LR driver.
using System;
using System.Collections;

namespace TUVienna.CS_CUP.Runtime
{
    public class Symbol
    {
        public int sym, left, right, parse_state;
        public object value;

        public Symbol(int sym, int left, int right, object value)
        {
            this.sym = sym;
            this.left = left;
            this.right = right;
            this.value = value;
        }
    }

    public interface Scanner
    {
        Symbol next_token();
    }

    /// <summary>
    /// A view of the parse stack whose elementAt counts from the bottom, as the actions' top does.
    /// </summary>
    public class mStack
    {
        private readonly object[] items;

        public mStack(Stack stack) { items = stack.ToArray(); }

        public object elementAt(int index) { return items[items.Length - 1 - index]; }
    }

    public abstract class lr_parser
    {
        private readonly Scanner scanner;
        private bool done;

        protected lr_parser(Scanner scanner) { this.scanner = scanner; }

        /// <summary>Rows of (left-hand non-terminal, length of the right side).</summary>
        public abstract short[][] production_table();
        /// <summary>Per state, (terminal, action) pairs ending in the default pair (-1, action).</summary>
        public abstract short[][] action_table();
        /// <summary>Per state, (non-terminal, goto state) pairs ending in (-1, -1).</summary>
        public abstract short[][] reduce_table();
        public abstract Symbol do_action(int act_num, lr_parser parser, Stack stack, int top);

        public void done_parsing() { done = true; }

        public Symbol parse()
        {
            Stack stack = new Stack();
            stack.Push(new Symbol(0, 0, 0, null));
            Symbol lookahead = scanner.next_token(), result = null;
            for (done = false; !done; )
            {
                int act = Lookup(action_table()[((Symbol)stack.Peek()).parse_state], lookahead.sym);
                if (act > 0)
                {
                    lookahead.parse_state = act - 1;
                    stack.Push(lookahead);
                    lookahead = scanner.next_token();
                }
                else if (act < 0)
                {
                    result = do_action(-act - 1, this, stack, stack.Count - 1);
                    for (int i = production_table()[-act - 1][1]; i > 0; i--) stack.Pop();
                    result.parse_state = Lookup(reduce_table()[((Symbol)stack.Peek()).parse_state], result.sym);
                    stack.Push(result);
                }
                else
                {
                    throw new Exception("Syntax error at line " + lookahead.left + ", column " + lookahead.right
                        + ": unexpected " + (lookahead.value == null ? "end of input" : "'" + lookahead.value + "'"));
                }
            }
            return result;
        }

        private static int Lookup(short[] row, int sym)
        {
            int i = 0;
            while (row[i] != -1 && row[i] != sym) i += 2;
            return row[i + 1];
        }
    }
}
