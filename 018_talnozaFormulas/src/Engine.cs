/*
 * Wraps an eSolver that has all base functions registered and evaluates a formula string.
 * Evaluation runs in three stages: Lexer turns the text into tokens, eGrammatic builds a symbol
 * tree, and the solver evaluates that tree. The case-sensitivity flags are passed through
 * unchanged to the solver.
 */
using System;
using System.Collections.Generic;

namespace talnoza.Formulas
{
    public class Engine
    {
        private eSolver _Core = null;
        public eSolver Core { get { return _Core; } }
        public Engine()
        {
            _Core = new eSolver();
            BaseFunctions.AddTo(_Core);
        }
        public Engine(bool varsCaseInsensitive, bool functionsCaseInsensitive)
        {
            _Core = new eSolver(varsCaseInsensitive, functionsCaseInsensitive);
            BaseFunctions.AddTo(_Core);
        }
        public Engine(string expression)
        {
            _Core = new eSolver();
            BaseFunctions.AddTo(_Core);
            Expression = expression;
        }
        public Engine(string expression, bool varsCaseInsensitive, bool functionsCaseInsensitive)
        {
            _Core = new eSolver(varsCaseInsensitive, functionsCaseInsensitive);
            BaseFunctions.AddTo(_Core);
            Expression = expression;
        }

        public string Expression { get; set; }
        /// <summary>
        /// Returns null for a null or blank expression. A null token list or a null tree throws,
        /// and the grammar failure message joins the error code, the Spanish text and the token
        /// list. A fresh eGrammatic per call means its index and nesting counters start at zero
        /// each time.
        /// </summary>
        public DataItem EVal()
        {
            if (Expression == null)
                return null;
            else
                if (String.IsNullOrEmpty(Expression.Trim()))
                    return null;

            Lexer lex = new Lexer(Expression);
            IList<TokenNode> lTokens = lex.Tokens();
            if (lTokens == null)
                throw new Exception("Falta símbolo de cierre.");

            IList<ISymbol> rt;
            eGrammatic g = new eGrammatic(lTokens);
            rt = g.Tree();
            if (rt == null)
                throw new Exception(g.ErrorCode.ToString() + ":" + g.ErrorMessage + "[" + g.Expression?.ToString() + "]");

            _Core.Tree = rt;
            return _Core.Eval();
        }

    }
}
