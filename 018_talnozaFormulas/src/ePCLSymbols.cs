/*
 * Declares the shared kinds that connect the code: the lexer tags each token with a TypeOfTokens
 * value, while the solver dispatches symbols on TypeOfSymbols and chooses operations by DataTypes.
 */
using System;
namespace talnoza.Formulas
{
    #region ENUMS y Estructuras

    public enum DataTypes
    {
        Numeric = 0,
        String = 1,
        /// <summary>
        /// The solver turns every operation on a Null, Object or Error operand into an error
        /// result.
        /// </summary>
        Null = 2,
        Object = 10,
        Error = 99
    }
    public enum TypeOfSymbols
    {
        Desconocido = 0,
        Variable = 1,
        Funcion = 2,
        Numero = 3,
        Cadena = 4,
        Operador = 5,
        Expresion = 6,
        Sentencia = 7
    }

    public enum TypeOfTokens
    {
        Desconocido = 0,
        Operador = 1,
        Numero = 2,
        Identificador = 3,
        Cadena = 4,
    }
    #endregion

    #region Definición interfaces y clases básicas

    /// <summary>
    /// Interfaz de simbolos
    /// </summary>
    public interface ISymbol
    {
        TypeOfSymbols Type { get; }
        string SymbolString { get; }
    }

    #endregion


}
