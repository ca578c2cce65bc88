/*
 * Turns a script file into Prolog facts and runs a Prolog analysis over them. Main starts
 * SWI-Prolog through SwiPlCs, registers a library folder, consults a file from it, asks the user
 * for a script and runs the parser over that script. During parsing, CUP_parser_do_action handles
 * each numbered reduction. It builds the string value of the reduced symbol and records
 * declarations in the static collections. Only after parse returns does Main turn those
 * collections into asserted facts and call a fixed series of Prolog goals, so both type lookups
 * and asserts see the declarations of the whole script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using SbsSW.SwiPlCs;
using System.Linq;
using TUVienna.CS_CUP.Runtime;

namespace Parser{
	/// <summary>
	/// Semantic actions for the generated parser, plus the program entry point that drives Prolog
	/// around one parse.
	/// </summary>
	public class CUP_parser_actions{
		/*************************************
		 * action implementations
		 *************************************/	  
		private parser my_parser;
    /// <summary>
    /// These collections are static, so they outlive a single parser instance and gather everything
    /// from one run. extraNames is per instance.
    /// </summary>
    private static Dictionary<string, string> typeDefinitions = new Dictionary<string, string>(); //pairs type symbols from definitions to their types
    private static Dictionary<string, string> entities = new Dictionary<string, string>(); //pairs names of entities to their types
    private static Dictionary<string, string> variables = new Dictionary<string, string>(); //pairs names of variables to their types
    /// <summary>
    /// Construction strings collected by action 7, in script order, later asserted one by one as
    /// constructionRoot facts.
    /// </summary>
    private static List<string> constructions = new List<string>();
    private static Dictionary<string, string> objectDefinitions = new Dictionary<string, string>(); //pairs symbol of objects to their definition
    /// <summary>
    /// Filled by actions 34, 35, 40 and 41 and emptied by addVariables or addEntities when the
    /// surrounding declaration finishes.
    /// </summary>
    private List<string> extraNames = new List<string>();

    /// <summary>
    /// string.Format templates for the facts. Entity names, definition symbols and the output path
    /// are inserted inside single quotes; construction and variable values go in unquoted, as
    /// Prolog terms.
    /// </summary>
    private static string assertcon = "assert(constructionRoot({0})).";
    private static string assertDef = "assert(definitionRoot('{0}',{1})).";
    private static string assertEntity = "assert(typ('{0}',{1})).";
    private static string assertVariable = "assert(globalVariable({0},{1})).";
    private static string assertOutputPath = "assert(outputPath('{0}'))";
    public CUP_parser_actions(parser t_parser){my_parser=t_parser;}

    /// <summary>
    /// Windows Forms dialogs such as OpenFileDialog need a single-threaded apartment.
    /// </summary>
    [STAThread]
    public static void Main(String[] args)
    {
      try
        {
            // The "-q" flag starts SWI-Prolog without its banner.
            String[] param = { "-q" };
            PlEngine.Initialize(param);

            // set SWI output stream to standard C# output
            Streams.DelegateStreamWriteFunction swrite = new Streams.DelegateStreamWriteFunction(Swrite);
            // Both output and error streams go through Swrite, so all Prolog messages appear on
            // the console.
            PlEngine.SetStreamFunctionWrite(Streams.PlStreamType.Output, swrite);
			PlEngine.SetStreamFunctionWrite(Streams.PlStreamType.Error, swrite);

            // Goes three directories up from the working directory, e.g. C:\a\b\c\d becomes C:\a.
            string path = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Directory.GetCurrentDirectory())));
            String assertLibrarySkolaConsult = "assert(file_search_path(skola,'{0}')).";
            // Single quotes are doubled so the path stays one quoted Prolog atom; the next line
            // turns backslashes into forward slashes, so C:\it's becomes 'C:/it''s'.
            String format = string.Format(assertLibrarySkolaConsult, path.Replace("'", "''"));

            PlQuery.PlCall(format.Replace('\\', '/'));
            // skola('ktr') is resolved through the file_search_path fact asserted just before, so
            // that call must come first.
            PlQuery.PlCall("consult(skola('ktr')).");

            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Title = "Open TIL - Script source";
            openFileDialog1.InitialDirectory = @"c:\";
            openFileDialog1.Filter = "txt files (*.txt)|*.txt|til skript files (*.tils)|*.tils";
            // FilterIndex is 1-based, so the .tils filter is preselected.
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Console.WriteLine(openFileDialog1.FileName);
            }
            else
            {
                // On cancel, Prolog is shut down and nothing is parsed.
                PlEngine.PlCleanup();
                return;
            }

            string scriptPath = openFileDialog1.FileName;
            var scriptFolder = Path.GetDirectoryName(scriptPath);

            // The XML output goes into the script's own folder as output.xml, quoted the same way
            // as the library path.
            PlQuery.PlCall(string.Format(assertOutputPath,(scriptFolder.Replace('\\', '/') + @"/output.xml").Replace("'", "''")));

            // The reader is disposed as soon as parsing ends.
            using (TextReader rdr = File.OpenText(scriptPath))
            {
            parser P=new parser(new Yylex(rdr));

	    // invoke parser
      P.parse();
            }

      //ASSERT ENTITIES AND VARIABLES to prolog
      assertEntities();
      // Both asserts depend on the parse having finished. Every type definition must be known
      // before '#' types are resolved.
      assertVariables();

      foreach (var con in constructions)
      {
          // Each construction string becomes the argument of constructionRoot as written, without
          // quoting.
          PlQuery.PlCall(string.Format(assertcon,con));
      }

      foreach (var dic in objectDefinitions.Keys)
      {
          // The definition symbol is quoted and its definition string inserted as a term.
          PlQuery.PlCall(string.Format(assertDef,dic,objectDefinitions[dic]));
      }
            // The analysis goals run one after another in this fixed order, each as a separate
            // call.
            PlQuery.PlCall("processID.");
            PlQuery.PlCall("tilTransfer.");
            PlQuery.PlCall("determineType.");
            PlQuery.PlCall("computeContext.");
            PlQuery.PlCall("writeToXML.");
            PlQuery.PlCall("writeSummary2");
            // tell/told redirect Prolog output to k.pl while listing dumps the construction
            // predicate.
            PlQuery.PlCall("tell('k.pl'),listing(construction),told.");
            PlEngine.PlCleanup();

        }
        catch (Exception e)
        {

            // Any exception from Prolog, the dialog, the file or the parser is printed, and Prolog
            // is still cleaned up.
            Console.WriteLine(e);
            PlEngine.PlCleanup();
        }
    }

    /// <summary>
    /// Prints each pair as two lines: the key title with the key, then the value title with the
    /// value.
    /// </summary>
    private static void printDictionary(Dictionary<string,string> dict, string keyTittle,string valueTittle)
        {
            foreach (var key in dict.Keys)
            {
                Console.WriteLine(keyTittle + ": " + key);
                Console.WriteLine(valueTittle + ": " + dict[key]);
            }
        }

        /// <summary>
        /// extraNames holds the names gathered by the list rules (actions 40 and 41) before the
        /// declaration completes. For "a, b, c : T", lastValue and each name in extraNames all map to T.
        /// Dictionary.Add throws on a name declared twice.
        /// </summary>
        public void addVariables(string lastValue, string type)
        {
            variables.Add(lastValue, type);
            //need to add extraNames
            foreach (var s in extraNames)
            {
                variables.Add(s, type);
            }
            // extraNames is cleared so the next declaration does not inherit these names.
            extraNames.Clear();
        }

        /// <summary>
        /// Same scheme as addVariables, but into entities. Since the dictionaries are separate, one
        /// name may be both an entity and a variable. A repeated entity name throws.
        /// </summary>
        public void addEntities(string lastValue, string type)
        {
            entities.Add(lastValue, type);
            //need to add extraNames
            foreach (var s in extraNames)
            {
                entities.Add(s, type);
            }
            extraNames.Clear();
        }

        /// <summary>
        /// A type starting with '#' is an undefined type symbol left by action 36. It is looked up
        /// again here, when typeDefinitions is complete. Example: entity x of type "#T" with
        /// typeDefinitions["#T"] = "Int" asserts typ('x',Int). A '#' type that was never defined
        /// throws KeyNotFoundException, which Main catches. An empty type string throws on the [0]
        /// index.
        /// </summary>
        private static void assertEntities()
        {
            foreach (var s in entities.Keys)
            {
                if (entities[s][0] == '#')
                {
                    PlQuery.PlCall(string.Format(assertEntity, s, typeDefinitions[entities[s]]));
                }
                else
                {
                    PlQuery.PlCall(string.Format(assertEntity, s, entities[s]));
                }
            }
        }

        /// <summary>
        /// Same resolution as assertEntities, asserting globalVariable facts with the name
        /// unquoted.
        /// </summary>
        private static void assertVariables()
        {
            foreach (var s in variables.Keys)
            {
                if (variables[s][0] == '#')
                {
                    PlQuery.PlCall(string.Format(assertVariable, s, typeDefinitions[variables[s]]));
                }
                else
                {
                    PlQuery.PlCall(string.Format(assertVariable, s, variables[s]));
                }
            }
        }

    //just writes without any modification
        static long Swrite(IntPtr handle, String buffer, long buffersize)
        {
            // Prints only the first buffersize characters and reports all of them as written.
            Console.Write(buffer.Substring(0, (int)buffersize));
            return buffersize;
        }

        private static Symbol At(mStack stack, int index)
        {
            // index is an absolute stack position; top is the last symbol of the rule's right-hand
            // side, so top - k is the symbol k places before it.
            return (Symbol)stack.elementAt(index);
        }

        private static string ValueAt(mStack stack, int index)
        {
            // Casts the symbol's value to string, so a value of another type throws
            // InvalidCastException.
            return (string)At(stack, index).value;
        }

        /// <summary>
        /// Each case handles one numbered reduction. It returns a Symbol with the nonterminal
        /// number, the left position of the rule's first symbol, the right position of its last,
        /// and the built value. A right-hand side of n symbols spans top-(n-1) to top: case 51
        /// takes left from top-3, a four-symbol rule, and reads values at top-2 and top-1.
        /// </summary>
        public Symbol CUP_parser_do_action(int CUP_parser_act_num, lr_parser CUP_parser_parser, Stack xstack1, int CUP_parser_top)
        {
            // Wraps the runtime stack so elements can be read by index.
            mStack stack = new mStack(xstack1);
            int top = CUP_parser_top;
            string RESULT;

            switch (CUP_parser_act_num)
            {
                // Cases 56 to 59 build symbol 9 through CreateMoreLambdaVariables. Cases 58 and 59
                // pass the literal "omitted" as their last argument; case 57 passes three stack
                // values.
                case 59:
                    RESULT = Construction.CreateMoreLambdaVariables(ValueAt(stack, top - 2), ValueAt(stack, top), "omitted");
                    return new Symbol(9, At(stack, top - 2).left, At(stack, top).right, RESULT);
                case 58:
                    RESULT = Construction.CreateMoreLambdaVariables(ValueAt(stack, top), "omitted");
                    return new Symbol(9, At(stack, top - 1).left, At(stack, top).right, RESULT);
                case 57:
                    RESULT = Construction.CreateMoreLambdaVariables(ValueAt(stack, top - 4), ValueAt(stack, top - 2), ValueAt(stack, top));
                    return new Symbol(9, At(stack, top - 4).left, At(stack, top).right, RESULT);
                case 56:
                    RESULT = Construction.CreateMoreLambdaVariables(ValueAt(stack, top - 2), ValueAt(stack, top));
                    return new Symbol(9, At(stack, top - 3).left, At(stack, top).right, RESULT);
                // Cases 52 to 55 build symbol 8 through CreateLambdaVariables, with the same
                // pattern of "omitted" arguments.
                case 55:
                    RESULT = Construction.CreateLambdaVariables(ValueAt(stack, top - 1), "omitted", ValueAt(stack, top));
                    return new Symbol(8, At(stack, top - 2).left, At(stack, top).right, RESULT);
                case 54:
                    RESULT = Construction.CreateLambdaVariables(ValueAt(stack, top), "omitted");
                    return new Symbol(8, At(stack, top - 1).left, At(stack, top).right, RESULT);
                case 53:
                    RESULT = Construction.CreateLambdaVariables(ValueAt(stack, top - 3), ValueAt(stack, top - 1), ValueAt(stack, top));
                    return new Symbol(8, At(stack, top - 4).left, At(stack, top).right, RESULT);
                case 52:
                    RESULT = Construction.CreateLambdaVariables(ValueAt(stack, top - 2), ValueAt(stack, top));
                    return new Symbol(8, At(stack, top - 3).left, At(stack, top).right, RESULT);
                case 51:
                    RESULT = Construction.CreateClosure(ValueAt(stack, top - 2), ValueAt(stack, top - 1));
                    return new Symbol(12, At(stack, top - 3).left, At(stack, top).right, RESULT);
                case 50:
                    // Cases 49 and 50 build symbol 2: case 50 passes one value through, and case
                    // 49 concatenates two adjacent values.
                    RESULT = ValueAt(stack, top);
                    return new Symbol(2, At(stack, top).left, At(stack, top).right, RESULT);
                case 49:
                    RESULT = Construction.Concat(ValueAt(stack, top - 1), ValueAt(stack, top));
                    return new Symbol(2, At(stack, top - 1).left, At(stack, top).right, RESULT);
                case 48:
                    // Wraps the value at top-1 as list(...) over a four-symbol rule.
                    RESULT = "list(" + ValueAt(stack, top - 1) + ")";
                    return new Symbol(1, At(stack, top - 3).left, At(stack, top).right, RESULT);
                case 47:
                    RESULT = Construction.CreateTw(ValueAt(stack, top - 1));
                    return new Symbol(1, At(stack, top - 1).left, At(stack, top).right, RESULT);
                case 46:
                    RESULT = Construction.CreateBracket(ValueAt(stack, top - 1));
                    return new Symbol(1, At(stack, top - 2).left, At(stack, top).right, RESULT);
                case 45:
                    RESULT = Construction.CreateCon();
                    return new Symbol(1, At(stack, top).left, At(stack, top).right, RESULT);
                case 44:
                    RESULT = Construction.CreateQuoted(ValueAt(stack, top));
                    return new Symbol(1, At(stack, top).left, At(stack, top).right, RESULT);
                case 43:
                    // Records a definition, keyed by the symbol at top-2. A repeated symbol makes
                    // Dictionary.Add throw.
                    objectDefinitions.Add(ValueAt(stack, top - 2), ValueAt(stack, top));
                    return new Symbol(21, At(stack, top - 3).left, At(stack, top).right, null);
                case 42:
                    // The key gets a '#' prefix, the same form case 36 builds and the assert
                    // methods test for.
                    typeDefinitions.Add("#" + ValueAt(stack, top - 2), ValueAt(stack, top));
                    return new Symbol(17, At(stack, top - 3).left, At(stack, top).right, null);
                case 41:
                    // Cases 34, 35, 40 and 41 only collect a name into extraNames; their symbols
                    // carry a null value.
                    extraNames.Add(ValueAt(stack, top));
                    return new Symbol(18, At(stack, top - 2).left, At(stack, top).right, null);
                case 40:
                    extraNames.Add(ValueAt(stack, top));
                    return new Symbol(18, At(stack, top - 1).left, At(stack, top).right, null);
                case 39:
                    // Cases 38 and 39 differ only in where the last name sits, top-3 or top-2; the
                    // type is always at top.
                    addVariables(ValueAt(stack, top - 2), ValueAt(stack, top));
                    return new Symbol(16, At(stack, top - 2).left, At(stack, top).right, null);
                case 38:
                    addVariables(ValueAt(stack, top - 3), ValueAt(stack, top));
                    return new Symbol(16, At(stack, top - 3).left, At(stack, top).right, null);
                case 37:
                    RESULT = ValueAt(stack, top);
                    return new Symbol(3, At(stack, top).left, At(stack, top).right, RESULT);
                case 36:
                    {
                        // Looks the name up in the type definitions made so far. With
                        // typeDefinitions["#T"] = "Int", "T" yields "Int"; if T is not defined
                        // yet, "#T" is kept for the assert methods to resolve later.
                        string typeSymbol = "#" + ValueAt(stack, top);
                        if (typeDefinitions.ContainsKey(typeSymbol))
                        {
                            RESULT = typeDefinitions[typeSymbol];
                        }
                        else
                        {
                            RESULT = typeSymbol;
                        }
                        return new Symbol(3, At(stack, top).left, At(stack, top).right, RESULT);
                    }
                case 35:
                    extraNames.Add(ValueAt(stack, top));
                    return new Symbol(20, At(stack, top - 2).left, At(stack, top).right, null);
                case 34:
                    extraNames.Add(ValueAt(stack, top));
                    return new Symbol(20, At(stack, top - 1).left, At(stack, top).right, null);
                case 33:
                    addEntities(ValueAt(stack, top - 2), ValueAt(stack, top));
                    return new Symbol(19, At(stack, top - 2).left, At(stack, top).right, null);
                case 32:
                    addEntities(ValueAt(stack, top - 3), ValueAt(stack, top));
                    return new Symbol(19, At(stack, top - 3).left, At(stack, top).right, null);
                case 31:
                    // Cases 26 to 31 give symbol 5 a fixed operator string, whatever value the
                    // token carries.
                    return new Symbol(5, At(stack, top).left, At(stack, top).right, ">");
                case 30:
                    return new Symbol(5, At(stack, top).left, At(stack, top).right, "/");
                case 29:
                    return new Symbol(5, At(stack, top).left, At(stack, top).right, "=");
                case 28:
                    return new Symbol(5, At(stack, top).left, At(stack, top).right, "-");
                case 27:
                    return new Symbol(5, At(stack, top).left, At(stack, top).right, "*");
                case 26:
                    return new Symbol(5, At(stack, top).left, At(stack, top).right, "+");
                case 25:
                case 24:
                case 23:
                case 22:
                case 21:
                    // Cases 21 to 25 pass the token's value through unchanged as symbol 4.
                    RESULT = ValueAt(stack, top);
                    return new Symbol(4, At(stack, top).left, At(stack, top).right, RESULT);
                case 20:
                    // Cases 19 and 20 differ only in the kind string passed to
                    // CreateTrivialisation.
                    RESULT = Construction.CreateTrivialisation(ValueAt(stack, top), "entity");
                    return new Symbol(10, At(stack, top - 1).left, At(stack, top).right, RESULT);
                case 19:
                    RESULT = Construction.CreateTrivialisation(ValueAt(stack, top), "construction");
                    return new Symbol(10, At(stack, top - 1).left, At(stack, top).right, RESULT);
                case 18:
                    RESULT = Construction.Concat(ValueAt(stack, top - 1), ValueAt(stack, top));
                    return new Symbol(7, At(stack, top - 1).left, At(stack, top).right, RESULT);
                case 17:
                    RESULT = ValueAt(stack, top);
                    return new Symbol(7, At(stack, top).left, At(stack, top).right, RESULT);
                case 16:
                    {
                        // Splits on every 't' and keeps the first two parts, e.g. "AtB" gives "A"
                        // and "B". A value without 't' throws IndexOutOfRangeException.
                        string[] parts = ValueAt(stack, top).Split('t');
                        RESULT = Construction.CreateComposition(ValueAt(stack, top - 1), parts[0], parts[1]);
                        return new Symbol(11, At(stack, top - 1).left, At(stack, top).right, RESULT);
                    }
                case 15:
                    RESULT = Construction.CreateComposition(ValueAt(stack, top - 2), ValueAt(stack, top - 1));
                    return new Symbol(11, At(stack, top - 3).left, At(stack, top).right, RESULT);
                case 14:
                case 13:
                case 12:
                case 11:
                    RESULT = ValueAt(stack, top);
                    return new Symbol(6, At(stack, top).left, At(stack, top).right, RESULT);
                case 10:
                    // Case 10 wraps the token as a variable, while cases 11 to 14 pass the value
                    // through.
                    RESULT = Construction.CreateVariable(ValueAt(stack, top));
                    return new Symbol(6, At(stack, top).left, At(stack, top).right, RESULT);
                case 9:
                    // Cases 8 and 9 differ only in the kind string passed to CreateNexecution.
                    RESULT = Construction.CreateNexecution(ValueAt(stack, top - 1), ValueAt(stack, top), "entity");
                    return new Symbol(13, At(stack, top - 2).left, At(stack, top).right, RESULT);
                case 8:
                    RESULT = Construction.CreateNexecution(ValueAt(stack, top - 1), ValueAt(stack, top), "construction");
                    return new Symbol(13, At(stack, top - 2).left, At(stack, top).right, RESULT);
                case 7:
                    // Only this statement form records a construction; cases 3 to 6 reduce without
                    // side effects.
                    constructions.Add(ValueAt(stack, top - 1));
                    return new Symbol(14, At(stack, top - 1).left, At(stack, top).right, null);
                case 6:
                case 5:
                case 4:
                case 3:
                    return new Symbol(14, At(stack, top - 1).left, At(stack, top).right, null);
                case 2:
                    return new Symbol(15, At(stack, top - 1).left, At(stack, top).right, null);
                case 1:
                    {
                        // The accept rule takes the start symbol's value from top-1 and tells the
                        // parser to stop.
                        object start = At(stack, top - 1).value;
                        Symbol result = new Symbol(0, At(stack, top - 1).left, At(stack, top).right, start);
                        CUP_parser_parser.done_parsing();
                        return result;
                    }
                case 0:
                    return new Symbol(15, At(stack, top).left, At(stack, top).right, null);
                default:
                    // An action number outside 0 to 59 means the parse tables and this switch
                    // disagree.
                    throw new Exception("Invalid action number found in internal parse table");
            }
        }
    }

}
