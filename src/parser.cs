/*
 * Hands the runtime's table-driven LR driver this grammar's three tables and routes each reduction
 * to an actions object. The driver looks up the action for the top state and the lookahead
 * terminal: a positive entry shifts, and a negative entry runs do_action, pops the right side, and
 * looks up the next state in the reduce table. A zero entry raises a syntax error. The tables are
 * static, so all parser instances share them and the driver only reads them; only the actions
 * object belongs to one instance.
 */
using System.Collections;
using TUVienna.CS_CUP.Runtime;

namespace Parser {
    /// <summary>
    /// LALR parser for TIL-Script. The tables are those that Debian's cup 0.11b writes for parser.cup
    /// (cup -expect 2 -symbols TokenKind < parser.cup), with every non-terminal but $START numbered one
    /// higher, as the actions number them. Each reduction is handed to CUP_parser_actions.
    /// </summary>
    public class parser : lr_parser {
        /// <summary>
        /// Each parser gets its own actions object, which is given this parser so that reductions
        /// can reach it.
        /// </summary>
        private readonly CUP_parser_actions action_obj;

        /// <summary>
        /// The base constructor only stores the scanner; no token is read until parse is called.
        /// </summary>
        public parser(Scanner s) : base(s) { action_obj = new CUP_parser_actions(this); }

        /// <summary>
        /// Indexed by production number; after running an action, the driver reads column 1 to know
        /// how many stack entries to pop.
        /// </summary>
        public override short[][] production_table() { return productionTable; }

        /// <summary>
        /// Read once per step, with the state on top of the stack and the lookahead terminal.
        /// </summary>
        public override short[][] action_table() { return actionTable; }

        /// <summary>
        /// Read after each reduction, with the state uncovered by the pop and the new non-terminal.
        /// </summary>
        public override short[][] reduce_table() { return reduceTable; }

        /// <summary>
        /// The driver passes top as stack.Count - 1 and pops the right-hand symbols only after this
        /// returns, so they are still on the stack for the actions to read. The sym of the returned
        /// symbol picks the goto row entry, and its parse_state is overwritten by the driver.
        /// </summary>
        public override Symbol do_action(int act_num, lr_parser parser, Stack stack, int top) {
            return action_obj.CUP_parser_do_action(act_num, parser, stack, top);
        }

        /// <summary>
        /// Production numbers are row indices, so an action entry -k refers to row k - 1. For
        /// example, -27 means row 26, {5,1}: non-terminal 5 built from one symbol. Row 1, {0,2}, is
        /// the only production whose left side is 0, $START, and it spans two symbols.
        /// </summary>
        private static readonly short[][] productionTable = {
            new short[]{15,1}, new short[]{0,2}, new short[]{15,2}, new short[]{14,2}, new short[]{14,2},
            new short[]{14,2}, new short[]{14,2}, new short[]{14,2}, new short[]{13,3}, new short[]{13,3},
            new short[]{6,1}, new short[]{6,1}, new short[]{6,1}, new short[]{6,1}, new short[]{6,1},
            new short[]{11,4}, new short[]{11,2}, new short[]{7,1}, new short[]{7,2}, new short[]{10,2},
            new short[]{10,2}, new short[]{4,1}, new short[]{4,1}, new short[]{4,1}, new short[]{4,1},
            new short[]{4,1}, new short[]{5,1}, new short[]{5,1}, new short[]{5,1}, new short[]{5,1},
            new short[]{5,1}, new short[]{5,1}, new short[]{19,4}, new short[]{19,3}, new short[]{20,2},
            new short[]{20,3}, new short[]{3,1}, new short[]{3,1}, new short[]{16,4}, new short[]{16,3},
            new short[]{18,2}, new short[]{18,3}, new short[]{17,4}, new short[]{21,4}, new short[]{1,1},
            new short[]{1,1}, new short[]{1,3}, new short[]{1,2}, new short[]{1,4}, new short[]{2,2},
            new short[]{2,1}, new short[]{12,4}, new short[]{8,4}, new short[]{8,5}, new short[]{8,2},
            new short[]{8,3}, new short[]{9,4}, new short[]{9,5}, new short[]{9,2}, new short[]{9,3} };

        /// <summary>
        /// The row index is the state, and each pair is (terminal, action). A positive action k
        /// shifts into state k - 1, a negative action -k reduces by production k - 1, and the
        /// closing default (-1, 0) turns every unlisted terminal into a syntax error. For input
        /// "x.", state 0 sees terminal 3, and entry 10 shifts into state 9. There, terminal 24
        /// gives -11, reducing by production 10, {6,1}, which pops the one name.
        /// </summary>
        private static readonly short[][] actionTable = {
            new short[]{3,10,4,16,20,12,21,18,23,4,27,15,28,6,-1,0}, new short[]{24,104,-1,0},
            new short[]{3,-12,23,-12,24,-12,25,-12,27,-12,28,-12,29,-12,-1,0}, new short[]{6,101,-1,0},
            new short[]{3,-14,23,-14,24,-14,25,-14,27,-14,28,-14,29,-14,-1,0},
            new short[]{3,25,18,80,23,4,27,15,28,6,-1,0},
            new short[]{0,-1,3,-1,4,-1,20,-1,21,-1,23,-1,27,-1,28,-1,-1,0},
            new short[]{3,-13,23,-13,24,-13,25,-13,27,-13,28,-13,29,-13,-1,0}, new short[]{24,78,-1,0},
            new short[]{9,71,24,-11,25,-11,26,69,-1,0},
            new short[]{3,-15,23,-15,24,-15,25,-15,27,-15,28,-15,29,-15,-1,0}, new short[]{4,66,-1,0},
            new short[]{24,65,-1,0}, new short[]{24,64,-1,0},
            new short[]{2,58,3,25,4,62,6,52,8,57,10,53,11,51,12,59,13,55,14,54,15,61,23,4,27,15,28,6,-1,0},
            new short[]{12,30,26,28,-1,0}, new short[]{0,27,3,10,4,16,20,12,21,18,23,4,27,15,28,6,-1,0},
            new short[]{4,22,-1,0}, new short[]{24,21,25,20,-1,0},
            new short[]{3,-17,23,-17,24,-17,25,-17,27,-17,28,-17,29,-17,-1,0},
            new short[]{0,-8,3,-8,4,-8,20,-8,21,-8,23,-8,27,-8,28,-8,-1,0}, new short[]{22,23,-1,0},
            new short[]{3,25,23,4,27,15,28,6,-1,0}, new short[]{24,-44,25,20,-1,0},
            new short[]{3,-11,23,-11,24,-11,25,-11,27,-11,28,-11,29,-11,-1,0},
            new short[]{0,-3,3,-3,4,-3,20,-3,21,-3,23,-3,27,-3,28,-3,-1,0}, new short[]{0,-2,-1,0},
            new short[]{4,50,-1,0}, new short[]{12,47,26,46,-1,0},
            new short[]{4,36,5,34,7,37,16,35,31,31,-1,0}, new short[]{16,43,-1,0},
            new short[]{3,-38,4,-38,5,-38,7,-38,16,-38,17,-38,23,-38,24,-38,25,-38,26,-38,27,-38,28,-38,31,-38,-1,0},
            new short[]{24,-34,25,40,-1,0},
            new short[]{3,-45,4,-45,5,-45,7,-45,16,-45,17,-45,23,-45,24,-45,25,-45,26,-45,27,-45,28,-45,31,-45,-1,0},
            new short[]{4,36,5,34,7,37,16,35,31,31,-1,0},
            new short[]{3,-37,4,-37,5,-37,7,-37,16,-37,17,-37,23,-37,24,-37,25,-37,26,-37,27,-37,28,-37,31,-37,-1,0},
            new short[]{3,-46,4,-46,5,-46,7,-46,16,-46,17,-46,23,-46,24,-46,25,-46,26,-46,27,-46,28,-46,31,-46,-1,0},
            new short[]{4,36,5,34,7,37,16,35,17,41,31,31,-1,0},
            new short[]{4,-51,5,-51,7,-51,16,-51,17,-51,25,40,31,-51,-1,0},
            new short[]{3,-48,4,-48,5,-48,7,-48,16,-48,17,-48,23,-48,24,-48,25,-48,26,-48,27,-48,28,-48,31,-48,-1,0},
            new short[]{3,-47,4,-47,5,-47,7,-47,16,-47,17,-47,23,-47,24,-47,25,-47,26,-47,27,-47,28,-47,31,-47,-1,0},
            new short[]{4,-50,5,-50,7,-50,16,-50,17,-50,25,40,31,-50,-1,0},
            new short[]{4,36,5,34,7,37,16,35,31,31,-1,0}, new short[]{17,45,25,40,-1,0},
            new short[]{3,-49,4,-49,5,-49,7,-49,16,-49,17,-49,23,-49,24,-49,25,-49,26,-49,27,-49,28,-49,31,-49,-1,0},
            new short[]{4,49,-1,0}, new short[]{4,36,5,34,7,37,16,35,31,31,-1,0},
            new short[]{24,-33,25,40,-1,0}, new short[]{12,-36,26,-36,-1,0}, new short[]{12,-35,26,-35,-1,0},
            new short[]{3,-28,23,-28,24,-28,25,-28,27,-28,28,-28,29,-28,-1,0},
            new short[]{3,-25,23,-25,24,-25,25,-25,27,-25,28,-25,29,-25,-1,0},
            new short[]{3,-27,23,-27,24,-27,25,-27,27,-27,28,-27,29,-27,-1,0},
            new short[]{3,-32,23,-32,24,-32,25,-32,27,-32,28,-32,29,-32,-1,0},
            new short[]{3,-29,23,-29,24,-29,25,-29,27,-29,28,-29,29,-29,-1,0},
            new short[]{3,-21,23,-21,24,-21,25,-21,27,-21,28,-21,29,-21,-1,0},
            new short[]{3,-22,23,-22,24,-22,25,-22,27,-22,28,-22,29,-22,-1,0},
            new short[]{3,-24,23,-24,24,-24,25,-24,27,-24,28,-24,29,-24,-1,0},
            new short[]{3,-31,23,-31,24,-31,25,-31,27,-31,28,-31,29,-31,-1,0},
            new short[]{3,-26,23,-26,24,-26,25,-26,27,-26,28,-26,29,-26,-1,0},
            new short[]{3,-30,23,-30,24,-30,25,-30,27,-30,28,-30,29,-30,-1,0},
            new short[]{3,-23,23,-23,24,-23,25,-23,27,-23,28,-23,29,-23,-1,0},
            new short[]{3,-20,23,-20,24,-20,25,20,27,-20,28,-20,29,-20,-1,0},
            new short[]{0,-5,3,-5,4,-5,20,-5,21,-5,23,-5,27,-5,28,-5,-1,0},
            new short[]{0,-7,3,-7,4,-7,20,-7,21,-7,23,-7,27,-7,28,-7,-1,0}, new short[]{22,67,-1,0},
            new short[]{4,36,5,34,7,37,16,35,31,31,-1,0}, new short[]{24,-43,25,40,-1,0},
            new short[]{3,77,-1,0}, new short[]{9,74,26,73,-1,0},
            new short[]{4,36,5,34,7,37,16,35,31,31,-1,0}, new short[]{24,-40,25,40,-1,0},
            new short[]{3,76,-1,0}, new short[]{4,36,5,34,7,37,16,35,31,31,-1,0},
            new short[]{24,-39,25,40,-1,0}, new short[]{9,-42,26,-42,-1,0}, new short[]{9,-41,26,-41,-1,0},
            new short[]{0,-6,3,-6,4,-6,20,-6,21,-6,23,-6,27,-6,28,-6,-1,0},
            new short[]{3,25,23,4,25,20,27,15,28,6,-1,0}, new short[]{3,84,-1,0},
            new short[]{3,25,23,4,27,15,28,6,-1,0}, new short[]{25,20,29,83,-1,0},
            new short[]{3,-52,23,-52,24,-52,25,-52,27,-52,28,-52,29,-52,-1,0},
            new short[]{3,-55,19,87,23,-55,26,85,27,-55,28,-55,-1,0}, new short[]{3,94,-1,0},
            new short[]{3,-56,23,-56,26,90,27,-56,28,-56,-1,0}, new short[]{4,36,5,34,7,37,16,35,31,31,-1,0},
            new short[]{3,-53,23,-53,25,40,26,85,27,-53,28,-53,-1,0},
            new short[]{3,-54,23,-54,26,90,27,-54,28,-54,-1,0}, new short[]{3,91,-1,0},
            new short[]{3,-60,19,92,23,-60,26,-60,27,-60,28,-60,-1,0},
            new short[]{4,36,5,34,7,37,16,35,31,31,-1,0},
            new short[]{3,-58,23,-58,25,40,26,-58,27,-58,28,-58,-1,0},
            new short[]{3,-59,19,95,23,-59,26,-59,27,-59,28,-59,-1,0},
            new short[]{4,36,5,34,7,37,16,35,31,31,-1,0},
            new short[]{3,-57,23,-57,25,40,26,-57,27,-57,28,-57,-1,0},
            new short[]{3,-18,23,-18,25,20,27,-18,28,-18,29,-18,-1,0},
            new short[]{3,25,23,4,27,15,28,6,29,100,-1,0},
            new short[]{3,-19,23,-19,25,20,27,-19,28,-19,29,-19,-1,0},
            new short[]{3,-16,23,-16,24,-16,25,-16,27,-16,28,-16,29,-16,-1,0},
            new short[]{2,58,3,25,4,62,6,52,8,57,10,53,11,51,12,59,13,55,14,54,15,61,23,4,27,15,28,6,-1,0},
            new short[]{3,-10,23,-10,24,-10,25,-10,27,-10,28,-10,29,-10,-1,0},
            new short[]{3,-9,23,-9,24,-9,25,20,27,-9,28,-9,29,-9,-1,0},
            new short[]{0,-4,3,-4,4,-4,20,-4,21,-4,23,-4,27,-4,28,-4,-1,0} };

        /// <summary>
        /// The row index is the state uncovered after the pop, and pairs are (non-terminal, goto
        /// state) with no offset, unlike shifts. Continuing "x.": row 0 sends non-terminal 6 to
        /// state 18, which shifts the "." into state 20. State 20 reduces production 7, {14,2}, and
        /// row 0 sends 14 to state 6. State 6 reduces by production 0 to 15, which row 0 sends to
        /// state 16. There terminal 0 shifts into state 26, which reduces production 1.
        /// </summary>
        private static readonly short[][] reduceTable = {
            new short[]{6,18,10,2,11,7,12,4,13,10,14,6,15,16,16,8,17,1,19,13,21,12,-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{6,78,8,80,10,2,11,7,12,4,13,10,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{18,69,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{-1,-1}, new short[]{4,55,5,59,6,62,10,2,11,7,12,4,13,10,-1,-1},
            new short[]{20,28,-1,-1},
            new short[]{6,18,10,2,11,7,12,4,13,10,14,25,16,8,17,1,19,13,21,12,-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{6,23,10,2,11,7,12,4,13,10,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{1,31,3,32,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{1,31,2,37,3,38,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{1,31,3,41,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{1,31,3,43,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{1,31,3,47,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{1,31,3,67,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{1,31,3,71,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{1,31,3,74,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1}, new short[]{6,96,7,97,10,2,11,7,12,4,13,10,-1,-1}, new short[]{-1,-1},
            new short[]{6,81,10,2,11,7,12,4,13,10,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{9,85,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{1,31,3,87,-1,-1},
            new short[]{9,88,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{1,31,3,92,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{1,31,3,95,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{6,98,10,2,11,7,12,4,13,10,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{4,101,5,59,6,102,10,2,11,7,12,4,13,10,-1,-1}, new short[]{-1,-1}, new short[]{-1,-1},
            new short[]{-1,-1} };
    }
}
