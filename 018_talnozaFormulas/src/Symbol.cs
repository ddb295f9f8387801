/*
 * Defines the nodes of the parsed formula tree. Symbol is a leaf holding its text and kind
 * (string, number, variable or operator). Expression holds an ordered list of child symbols for a
 * parenthesized group or one function argument. Function keeps the called name in Id and its
 * arguments in Args.
 */
using System;
using System.Collections.Generic;

namespace talnoza.Formulas
{
    public class Symbol : ISymbol
    {
        private TypeOfSymbols ptype = TypeOfSymbols.Desconocido;
        public TypeOfSymbols Type
        {
            get { return ptype; }
            set { ptype = value; }
        }

        private string psymbol = "";
        public string SymbolString
        {
            get { return psymbol; }
            set {   psymbol = value ; }
        }

        public Symbol()
        {
            ptype = TypeOfSymbols.Desconocido;
        }

        public Symbol(string symb, TypeOfSymbols t)
        {
            psymbol = symb;
            ptype = t;
        }

    }

    /// <summary>
    /// eGrammatic wraps each parenthesized group and each function argument in one of these, so
    /// nesting in the text becomes nesting in the tree.
    /// </summary>
    public class Expression : Symbol
    {
        private IList<ISymbol> psymbols = new List<ISymbol>();
        public Expression() : base()
        {
            Type = TypeOfSymbols.Expresion;
        }
        public Expression(string symb)
        {
            Type = TypeOfSymbols.Funcion;
            SymbolString = symb;
        }

        public IList<ISymbol> Symbols
        {
            get { return psymbols; }
            set { psymbols = value;  }
        }
    }

    /// <summary>
    /// Built when an identifier is directly followed by "(": SymbolString and Id both receive the
    /// name, and each entry of Args is an Expression holding one comma-separated argument.
    /// </summary>
    public class Function : Symbol
    {
        private string pid = "";
        private IList<ISymbol> pargs = new List<ISymbol>();
        public Function() : base()
        {
            Type = TypeOfSymbols.Funcion;
        }
        public Function(string symb)
        {
            Type = TypeOfSymbols.Funcion;
            SymbolString = symb;
            Id = symb;
        }

        public string Id
        {
            get { return pid; }
            set { pid = value; }
        }

        public IList<ISymbol> Args
        {
            get { return pargs; }
            set { pargs = value;  }
        }
    }
}
