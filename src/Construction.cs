using System;
using System.Globalization;

namespace Parser{
    /// <summary>
    /// Handles the creation of the Intermediate Logical Form. Neither LogicalForm nor LFItem may be changed, since they
    /// are created by the parser itself.For each action (reduce) performed by the parser, there is a
    /// function which is executed in parallel. The functions are called as in the
    /// following example: S -> D Np Vp : operation.create(nt[2], nt[1]).
    /// </summary>
    internal static class Construction{

        private static NumberStyles style = NumberStyles.Number;

        /// <summary>
        /// Fixed to en-GB so number detection does not depend on the machine's culture, where "2.5"
        /// might fail to parse or "1,5" might parse.
        /// </summary>
        private static CultureInfo culture = CultureInfo.CreateSpecificCulture("en-GB");

        public static string CreateVariable(String name){
            return name; // Variables are just Strings
        }


        public static string CreateTrivialisation(string name, string type){

            double d;
            int i;

            // A name is left unquoted if it parses as a number under en-GB rules (thousands
            // separators allowed, so "1,000" and "2.5" pass) or as a plain int, or if the caller
            // marks it a construction; e.g. "5" gives tr(5) and "John" gives tr('John').
            if (double.TryParse(name, style, culture, out d) || int.TryParse(name, out i) || type == "construction") { // constants are not quoted

                return "tr(" + name + ")";
            }
            else {

                return "tr('" + name + "')";
            }            
        }

        public static string CreateNexecution(string count, string what, string type){

            double d;
            int i;

            // Same quoting rule as CreateTrivialisation, applied to the executed item; count is
            // always written as given.
            if (double.TryParse(what, style, culture, out d) || int.TryParse(what, out i) || type == "construction"){ // constants are not quoted

                return "exec(" + count + "," + what + ")";
            }
            else {

                return "exec(" + count + ",'" + what + "')";
            }
        }


        public static string CreateComposition(string s1, string s2){

            return "komp(" + s1 + ",[" + s2 + "])";
        }

        /// <summary>
        /// Wraps s1 twice, first with the world variable and then the time variable; e.g.
        /// ("f","1","2") gives komp(komp(f,[w1]),[t2]).
        /// </summary>
        public static string CreateComposition(string s1, string wn, string tn){

            return "komp(komp(" + s1 + ",[w" + wn + "]),[t" + tn + "])";
        }

        public static string CreateLambdaVariables(string name, string type){

            // The type "omitted" drops the type slot, giving [[x]] instead of [[x,T]].
            return "[[" + name + (type == "omitted" ? "" : "," + type) + "]]";
        }

        public static string CreateLambdaVariables(string name, string type, string s1){

            return "[[" + name + (type == "omitted" ? "" : "," + type) + "]" + s1 + "]";
        }

        public static string CreateMoreLambdaVariables(string name, string type){

            return ",[" + name + (type == "omitted" ? "" : "," + type)  +"]";
        }

        /// <summary>
        /// s1 holds the variables written before this one, so this variable is appended after it
        /// and the variables follow in source order.
        /// </summary>
        public static string CreateMoreLambdaVariables(string s1, string name, string type){

            return s1 + ",[" + name + (type == "omitted" ? "" : "," + type) + "]";
        }

        public static string CreateClosure(string variables, string construction){

            return "^(" + variables + "," + construction + ")";
        }

        public static string Concat(String a, String b){

            return a + "," + b;
        }

        public static string CreateQuoted(string name){

            return "'" + name + "'";
        }

        public static string CreateTw(string type){

            return "[[" + type + ",'Time'],'World']";
        }

        public static string CreateCon(){

            return "*";
        }
        

        public static string CreateBracket(string type){

            return "[" + type + "]";
        }
    }
}
