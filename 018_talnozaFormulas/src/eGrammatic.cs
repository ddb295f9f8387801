/*
 * Turns the Lexer's flat token list into a tree of symbols. Strings, numbers and variables become
 * leaves, and two adjacent operator tokens such as ">" and "=" become one operator. A
 * parenthesized group becomes a nested Expression, and a name followed by "(" becomes a Function
 * whose arguments are split at commas. Tree calls itself for every opening parenthesis and returns
 * at the matching closing one, consuming tokens through the shared idx. On failure it returns null
 * and sets ErrorCode, which ErrorMessage maps to a Spanish text.
 */
using System;
using System.Collections.Generic;

namespace talnoza.Formulas
{
    /// <summary>
    /// Recursive-descent builder over tokens; idx and anidacion are instance state shared by the
    /// recursive calls, so reuse needs Init, which resets idx and anidacion.
    /// </summary>
    public class eGrammatic
    {
        IList<TokenNode> ptokens = null;
        /// <summary>
        /// Indexed by error code minus one, so codes 1 to 3 map to these texts in order.
        /// </summary>
        string[] ErrorSintaxis = new string[] { "Error 1 - Operador no inválido",
                                                "Error 2 - Se esperaba paréntesis de cierre",
                                                "Error 3 - Paréntesis de cierre sin apertura" };
        private int pNumError = 0;

        const string cParentesisAbre = "(";
        const string cParentesisCierra = ")";
        const string cComa = ",";

        const int ERROR_OPERADOR_INVALIDO = 1;
        const int ERROR_FALTA_PARENTESIS_CIERRA = 2;
        const int ERROR_FALTA_PARENTESIS_ABRE = 3;

        public eGrammatic() { ptokens = null; }
        public eGrammatic(IList<TokenNode> tokens)
        {
            ptokens = tokens; 
        }
        public IList<TokenNode> Expression { get { return ptokens; } set { ptokens = value; } }


        int idx = 0;
        int anidacion = 0;
        public void Init() { idx = 0; anidacion = 0; ClearErrors(); }

        /// <summary>
        /// Consumes tokens from idx until the list ends or a ")" closes the current nesting level.
        /// It returns the symbols gathered at this level, or null for a syntax error or an empty
        /// group.
        /// </summary>
        public IList<ISymbol> Tree()
        {
            IList<ISymbol> symb = new List<ISymbol>();

            if (ptokens == null)
                return null;
            else
                if (ptokens.Count < 1)
                    return null;

            while (idx < ptokens.Count)
            {
                TokenNode t1 = ptokens[idx];
                TokenNode t2 = null;
                ISymbol sy = null;
                switch(t1.Type)
                {
                    case TypeOfTokens.Cadena:
                        sy = new Symbol(t1.Token, TypeOfSymbols.Cadena);
                        symb.Add(sy);
                        idx++;
                        break;
                    case TypeOfTokens.Numero:
                        sy = new Symbol(t1.Token, TypeOfSymbols.Numero);
                        symb.Add(sy);
                        idx++;
                        break;
                    case TypeOfTokens.Identificador:
                        // Looking one token ahead decides the kind: "(" right after an identifier
                        // makes a function call, and anything else, including the end of the list,
                        // makes a variable.
                        t2 = VerSiguiente();
                        if (t2 != null)
                        {
                            if (t2.Type == TypeOfTokens.Operador && t2.Token == cParentesisAbre)
                            {
                                sy = new Function(t1.Token);
                                ((Function)sy).Args = obtiene_argumentos();
                                symb.Add(sy);
                                // No idx++ here, because obtiene_argumentos has already moved idx
                                // past the closing parenthesis of the call.
                                break;
                            }
                            else
                                sy = new Symbol(t1.Token, TypeOfSymbols.Variable);
                        }
                        else
                            sy = new Symbol(t1.Token, TypeOfSymbols.Variable);
                        symb.Add(sy);
                        idx++;
                        break;
                    case TypeOfTokens.Operador:
                        switch(t1.Token)
                        {
                            // Raising anidacion before recursing lets the nested Tree accept the
                            // matching ")" and return; the nested call advances the shared idx, so
                            // this frame resumes after the group. For "(a+b)*c" the inner call
                            // returns [a, +, b] and this frame goes on with "*".
                            case "(":
                                anidacion++;
                                idx++;
                                sy = new Expression();
                                ((Expression)sy).Symbols = Tree();
                                if (sy == null)
                                    return null;
                                symb.Add(sy);
                                break;
                            // The nesting count is global, so whichever frame meets a ")" closes
                            // one level. In "(a))" the inner frame returns at the first ")" and
                            // the outer frame finds the count at 0, setting error 3.
                            case ")":
                                if (anidacion < 1)
                                {
                                    pNumError = ERROR_FALTA_PARENTESIS_ABRE;
                                    return null;
                                }
                                anidacion--;
                                idx++;
                                if (symb.Count < 1)
                                        return null;
                                    else
                                        return symb;
                            // A second operator token is merged only when the pair spells one of
                            // the listed operators; then the extra idx++ skips it, so ">" "="
                            // becomes ">=". Any other pair, such as "*" "-", leaves the first
                            // token as a single operator.
                            default:
                                    t2 = VerSiguiente();
                                if (t2 != null)
                                {
                                    if (t2.Type == TypeOfTokens.Operador)
                                    {
                                        if ( (t1.Token + t2.Token) == "++")
                                        {
                                            sy = new Symbol("++", TypeOfSymbols.Operador);
                                            idx++;
                                        }
                                        else
                                            if ((t1.Token + t2.Token) == "--")
                                            {
                                                sy = new Symbol("--", TypeOfSymbols.Operador);
                                                idx++;
                                            }
                                        else
                                            if ((t1.Token + t2.Token) == "+=")
                                            {
                                                sy = new Symbol("+=", TypeOfSymbols.Operador);
                                                idx++;
                                            }
                                        else
                                            if ((t1.Token + t2.Token) == "-=")
                                            {
                                                sy = new Symbol("-=", TypeOfSymbols.Operador);
                                                idx++;
                                            }
                                        else
                                            if ((t1.Token + t2.Token) == ">=")
                                            {
                                                sy = new Symbol(">=", TypeOfSymbols.Operador);
                                                idx++;
                                            }
                                        else
                                            if ((t1.Token + t2.Token) == "<=")
                                            {
                                                sy = new Symbol("<=", TypeOfSymbols.Operador);
                                                idx++;
                                            }
                                        else
                                            if ((t1.Token + t2.Token) == "==")
                                            {
                                                sy = new Symbol("==", TypeOfSymbols.Operador);
                                                idx++;
                                            }
                                        else
                                            if ((t1.Token + t2.Token) == "!=")
                                            {
                                                sy = new Symbol("!=", TypeOfSymbols.Operador);
                                                idx++;
                                            }
                                        else
                                                sy = new Symbol(t1.Token, TypeOfSymbols.Operador);
                                    }
                                    else
                                        sy = new Symbol(t1.Token, TypeOfSymbols.Operador);
                                }
                                else

                                    sy = new Symbol(t1.Token, TypeOfSymbols.Operador);

                                symb.Add(sy);
                                idx++;

                            break;
                        }
                        break;
                }
            }

            // A nested call that runs out of tokens ends its loop with the count still above zero,
            // sets error 2 and returns null. The outer frames then reach this same check, so the
            // whole tree comes back null.
            if(anidacion >0)
            {
                pNumError = ERROR_FALTA_PARENTESIS_CIERRA;
                return null;
            }
                
         
            return symb;
        }

        /// <summary>
        /// Collects the arguments of the call whose name is at idx. It parses up to the matching
        /// ")" as one flat list, then splits that list at comma operators. For f(a, b+1) the flat
        /// list [a, ",", b, "+", 1] becomes two Expressions, [a] and [b, +, 1].
        /// </summary>
        private IList<ISymbol> obtiene_argumentos()
        {
            IList<ISymbol> lstArgs = null;
            IList<ISymbol> Args = new List<ISymbol>();
            // The two increments skip the name and the "(", and raising anidacion lets the nested
            // Tree stop at the call's ")". For f() that Tree returns null at once, and the call
            // gets an empty Args.
            idx++;
            idx++;
            anidacion++;
            lstArgs = Tree();
            if(lstArgs!= null)
            {
                //Primero quitar los separadores Coma, del árbol , esto es un argumento por cada expresión 
                //separada por una coma
                if (lstArgs.Count < 1)
                    return Args;

                ISymbol s = new Expression();
                // Each comma closes the current argument and starts a new one, and the last
                // argument is added after the loop. "f(a,)" therefore yields two arguments, the
                // second one empty.
                foreach (ISymbol item in lstArgs)
                {
                    if (item.Type == TypeOfSymbols.Operador && item.SymbolString == cComa)
                    {
                       
                        Args.Add(s);
                        s = new Expression();
                    }
                    else
                    {
                        ((Expression)s).Symbols.Add(item);
                    }
                }
                Args.Add(s);
            }
            return Args;
        }

        /// <summary>
        /// Returns the token after idx, or null when idx is on the last token or there is no list.
        /// </summary>
        private TokenNode VerSiguiente()
        {
            if (ptokens == null)
                return null;
            else
                if (idx+1 > ptokens.Count-1)
                return null;
            else
                return ptokens[idx + 1];
        }

        private TokenNode Token()
        {
            if (ptokens == null)
                return null;
            else
                if (idx > ptokens.Count - 1)
                return null;
            else
                return ptokens[idx];
        }
        /// <summary>
        /// Text of the token at idx, or "" when there is no list or idx is outside it.
        /// </summary>
        public string TokenString
        {
            get {
                if (ptokens == null)
                    return "";
                else
                    if (idx < 0 || idx >= ptokens.Count)
                    return "";
                else
                    return ptokens[idx].Token;
            }
        }

        public void ClearErrors() { pNumError = 0; }
        public int ErrorCode { get { return pNumError; } }
        /// <summary>
        /// Empty when no error is set; otherwise it returns the text for ErrorCode.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                if (pNumError < 1)
                    return "";
                return ErrorSintaxis[pNumError - 1];
            }
        }
    }
}
