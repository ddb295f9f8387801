using System;
using System.Collections;
using System.Collections.Generic;

namespace talnoza.Formulas
{
    /// <summary>
    /// Clase para evaluación de expresiones y fórmulas a partir de un árbol de símbolos
    /// Ejemplo: ((a+2)*(b-3))+(c-d*e)
    /// </summary>
    public class eSolver
    {

        #region Propiedades

        /// <summary>
        /// Tabla de variables definidas en las expresiones
        /// </summary>
        public IDictionary<string, DataItem> Vars { get { return tableVars; } }


        /// <summary>
        /// Tabla de funciones registradas
        /// </summary>
        public IDictionary<string, Delegate> Functions { get { return tableFunc; } }


        #endregion

        #region Variables y funciones globales

        /// <summary>
        /// árbol de símbolos
        /// </summary>
		private IList<ISymbol> parbol = null;

        /// <summary>
        /// prioridades de operadores
        /// </summary>
        private string[] prioridades = new string[] { "=,+=,-=", "==,!=,>=,<=,<,>", "+,-", "*,/" };

        /// <summary>
        /// Tabla de variables
        /// </summary>
        private IDictionary<string, DataItem> tableVars = new Dictionary<string, DataItem>();


        /// <summary>
        /// Tabla de funciones
        /// </summary>
        private IDictionary<string, Delegate> tableFunc = new Dictionary<string, Delegate>();
        #endregion

        #region Constructores

        /// <summary>
        /// Constructor sin parámetros.
        /// </summary>
        public eSolver()
        {
			parbol = null;
		}

        /// <summary>
        /// Constructor a partir de una expresión.
        /// </summary>
        /// <param name="arbol">El árbol de la expresión</param>
        public eSolver(IList<ISymbol> arbol)
        {
			// The list is stored by reference, not copied, so later changes to it by the caller
			// show up in the next Eval.
			parbol = arbol;
		}

        /// <summary>
        /// Constructor con opciones de distinción de mayúsculas
        /// </summary>
        /// <param name="varsCaseInsensitive">Case insensitive en variables</param>
        /// <param name="functionsCaseInsensitive">Case insensitive en funciones</param>
        public eSolver(bool varsCaseInsensitive, bool functionsCaseInsensitive)
        {
            // Each flag only swaps in an OrdinalIgnoreCase dictionary; otherwise the field
            // initializers keep the default case-sensitive ordinal lookup, so "A" and "a" are
            // separate names.
            if (varsCaseInsensitive)
                tableVars = new Dictionary<string, DataItem>(StringComparer.OrdinalIgnoreCase);
            if (functionsCaseInsensitive)
                tableFunc = new Dictionary<string, Delegate>(StringComparer.OrdinalIgnoreCase);
			parbol = null;
		}


        /// <summary>
        /// Constructor a partir de un árbol, con opciones de distinción de mayúsculas
        /// </summary>
        /// <param name="arbol">El árbol de la expresión</param>
        /// <param name="varsCaseInsensitive">Case insensitive en variables</param>
        /// <param name="functionsCaseInsensitive">Case insensitive en funciones</param>
        public eSolver(IList<ISymbol> arbol, bool varsCaseInsensitive, bool functionsCaseInsensitive)
        {
            if (varsCaseInsensitive)
                tableVars = new Dictionary<string, DataItem>(StringComparer.OrdinalIgnoreCase);
            if (functionsCaseInsensitive)
                tableFunc = new Dictionary<string, Delegate>(StringComparer.OrdinalIgnoreCase);
			parbol = arbol;
		}
        #endregion

        #region Interface



        /// <summary>
        /// Propiedad arbol de información
        /// </summary>
        public IList<ISymbol> Tree
        {
            get
            {
                return parbol;
            }
            set
            {
                parbol = value;
            }
        }
        #endregion

        #region Funciones de negocio

        /// <summary>
        /// Evalua la expresión actual.
        /// </summary>
        /// <returns></returns>
        public DataItem Eval()
        {
            int i = 0;
            // Evaluation always starts at the first symbol as a top-level call (rec false), so it
            // runs to the end of the list. A null tree throws when pEval reads E.Count.
            return pEval(parbol, ref i, false);
        }

        /// <summary>
        /// Establece el valor de una variable
        /// </summary>
        /// <param name="id">Nombre de la variable</param>
        /// <param name="data">Valor de la variable</param>
        /// <returns>True si fué posible establecer la variable</returns>
        public bool setStringVar(string id, string data)
        {
            try
            {
                // An existing entry is changed in place, so a DataItem obtained earlier from Vars
                // or getVar sees the new value too.
                if (tableVars.ContainsKey(id))
                    tableVars[id].StringValue = data;
                else
                {
                    DataItem it = new DataItem();
                    it.StringValue = data;
                    tableVars.Add(id, it);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Establece el valor de una variable
        /// </summary>
        /// <param name="id">Nombre de la variable</param>
        /// <param name="data">Valor de la variable</param>
        /// <returns>True si fué posible establecer la variable</returns>
        public bool setNumericVar(string id, decimal data)
        {
            try
            {
                if (tableVars.ContainsKey(id))
                    tableVars[id].NumericValue = data;
                else
                {
                    DataItem it = new DataItem();
                    it.NumericValue = data;
                    tableVars.Add(id, it);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Establece a nulo el valor de una variable
        /// </summary>
        /// <param name="id">Nombre de la variable</param>
        /// <returns>True si fué posible establecer la variable</returns>
        public bool setNullVar(string id)
        {
            try
            {
                if (tableVars.ContainsKey(id))
                    tableVars[id].Null();
                else
                {
                    DataItem it = new DataItem();
                    it.Null();
                    tableVars.Add(id, it);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Permitirá requerir el valor de una variable
        /// </summary>
        public event EventHandler<EventGetVar> OnGetVar;

        /// <summary>
        /// Permitirá requerir la ejecución de una función
        /// </summary>
        public event EventHandler<EventGetFunction> OnGetFunction;

        /// <summary>
        /// Obtiene el valor de una variable
        /// </summary>
        /// <param name="id">Nombre de la variable</param>
        /// <returns>El valor de la variable; si no está definida, cero</returns>
        public DataItem getVar(string id)
        {
            EventGetVar ev = new EventGetVar();
            ev.VarName = id;
            // An unknown name still yields a numeric zero, flagged IsUndefined, so a handler can
            // supply a value instead of the formula failing.
            if (tableVars.ContainsKey(id))
            {
                ev.VarValue = tableVars[id];
            }
            else
            {
                DataItem it = new DataItem();
                it.NumericValue = 0;
                ev.VarValue = it;
                ev.IsUndefined = true;
            }

            // The handler may replace VarValue or set RiseError; the table is not updated with
            // whatever it returns.
            if (OnGetVar != null)
                OnGetVar(this, ev);
            // RiseError is turned into an exception here rather than an error DataItem, so it
            // escapes Eval instead of coming back as a result.
            if (ev.RiseError)
                throw new Exception(ev.ErrorMessage);

            return ev.VarValue;
        }


        /// <summary>
        /// Registrar función en la tabla de los métodos
        /// </summary>
        /// <param name="id">Nombre</param>
        /// <param name="func">Asociación Método a ejecutar (ejemplo: (Func) Class.Method o (Func) delegate(int args) { ... })</param>
        /// <returns>True si fué posible registrar la función</returns>
        public bool RegisterFunction(string id, Delegate func)
        {
            try
            {
                // Registering an existing name replaces its delegate, so the last registration
                // wins.
                if (tableFunc.ContainsKey(id))
                    tableFunc[id] = func;
                else
                {
                    tableFunc.Add(id, func);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Des-regisrar función en la tabla de los métodos
        /// </summary>
        /// <param name="id">Nombre</param>
        /// <returns>True de ser posible realizar esta operación</returns>
        public bool UnregisterFunction(string id)
        {
            try
            {
                if (tableFunc.ContainsKey(id))
                    tableFunc.Remove(id);
                else
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Evalúa el llamado a una función incorporada
        /// </summary>
        /// <param name="F">nombre de la función</param>
        /// <returns>El valor de retorno de la función</returns>
        private DataItem execFunc(Function F)
        {
            DataItem result = new DataItem();
            object[] parametros = null;
            int i = 0;
            object ret = null;

            EventGetFunction ev = new EventGetFunction();
            // crear matriz de parámetros
            if (F.Args.Count > 0)
            {
                parametros = new object[F.Args.Count];

                // Arguments are evaluated left to right before any handler or delegate runs; the
                // first error stops the call and is returned as the function's result.
                foreach (object obj in F.Args)
                {
                    DataItem r0 = asignar((ISymbol)obj);
                    if (r0.IsError)
                        return r0;

                    // Only numeric, text and null reach the delegate, as decimal, string or null,
                    // so its parameter types must match exactly or DynamicInvoke throws.
                    if (r0.Type == DataTypes.Numeric)
                        parametros[i] = r0.NumericValue;
                    else if (r0.Type == DataTypes.String)
                        parametros[i] = r0.StringValue;
                    else if (r0.Type == DataTypes.Null)
                        parametros[i] = null;
                    else
                    {
                        result.Error("Valor no válido");
                        return result;
                    }
                    i++;
                }
            }

            //Consultar a los suscriptores si deseán tener la ejecución de la función
            if (OnGetFunction != null)
            {
                ev.FuncName = F.Id;
                if (parametros != null)
                    ev.Parameters.AddRange(parametros);
                OnGetFunction(this, ev);
                if (ev.RiseError)
                    throw new Exception(ev.ErrorMessage);
            }


            if (!ev.Done)
            {

                if (!tableFunc.ContainsKey(F.Id))
                {
                    result.Error("Función: " + F.Id + " no reconocida o no registrada");
                    return result;
                }

                // buscar la función en la tabla y ejecutarla
                Delegate func = tableFunc[F.Id];
                // With no arguments parametros stays null, which DynamicInvoke takes as an empty
                // argument list.
                ret = func.DynamicInvoke(parametros);

                // Any non-string, non-null return is cast to decimal, so a delegate returning int
                // or double throws InvalidCastException here.
                if (ret == null)
                    result.Null();
                else if (ret is string)
                    result.StringValue = (string)ret;
                else
                    result.NumericValue = (decimal)ret;

                return result;
            }
            else
            {
                return ev.ReturnValue;
            }
        }

        /// <summary>
        /// Procesa el valor de un elemento del árbol de información 
        /// </summary>
        /// <param name="S">símbulo a evaluar</param>
        /// <returns>El resultado con su tipo</returns>
        private DataItem asignar(ISymbol S)
        {
            DataItem result = null;
            int pos = 0;
            switch (S.Type)
            {
                case TypeOfSymbols.Cadena:
                    result = new DataItem();
                    result.StringValue = ((Symbol)S).SymbolString;
                    break;
                case TypeOfSymbols.Numero:
                    result = new DataItem();
                    // The lexer writes numbers with a dot, so they are read in the invariant culture.
                    result.NumericValue = decimal.Parse(((Symbol)S).SymbolString, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case TypeOfSymbols.Variable:
                    result = getVar(((Symbol)S).SymbolString);
                    break;
                case TypeOfSymbols.Funcion:
                    result = execFunc((Function)S);
                    break;
                case TypeOfSymbols.Expresion:
                    // A nested expression gets its own index starting at 0, so parentheses are
                    // evaluated in full before the outer operator uses them.
                    result = pEval(((Expression)S).Symbols, ref pos, false);
                    break;
                default:
                    result = new DataItem();
                    result.Error("Símbolo inválido");
                    break;

            }

            return result;
        }

        /// <summary>
        /// Determinar si un operador es de mayor prioridad a otro 
        /// y obtener su índice de prioridad (0 menor prioridad)
        /// </summary>
        private int prioridadop(string op)
        {
            // The result is the index of the level in prioridades: 0 for assignment, 1 for
            // comparison, 2 for + and -, 3 for * and /. Example: "*" gives 3 and "-" gives 2.
            for (int i = 0; i < prioridades.Length; i++)
            {
                string[] nivel = prioridades[i].Split(new char[] { ',' });
                for (int j = 0; j < nivel.Length; j++)
                    if (nivel[j] == op)
                        return i;
            }
            // An unknown operator gets 0, the same level as assignment, and so binds weakest.
            return 0;
        }

        /// <summary>
        /// Ejecutar atómicamente una operación
        /// </summary>
        /// <param name="E">estructura de 'la tabla'</param>
        /// <param name="idx">índice de inicio</param>
        /// <param name="rec">indica si se trata de una evaluación recursiva</param>
        /// <param name="priorpadre">prioridad del operador que originó la evaluación recursiva</param>
        /// <returns>Retorna el resultado de la operación como un DataItem</returns>
        private DataItem pEval(IList<ISymbol> E, ref int idx, bool rec, int priorpadre = 0)
        {
            // pEval folds the list from left to right as operand, operator, operand. When the
            // operator after the right operand binds tighter, it recurses so that part is solved
            // first. Example: 2+3*4 gives 2+(3*4)=14.
            DataItem resultado = null;
            DataItem izq = null;
            DataItem der = null;
            int prior = 0;
            int sigprior = 0;
            Symbol op = new Symbol();
            while (idx <= E.Count - 1)
            {
                if (resultado == null)
                {
                    izq = asignar(E[idx]);
                    if (izq.IsError)
                    {
                        return izq;
                    }
                    idx++;
                }
                else
                    izq = resultado;

                if (idx > E.Count - 1)
                {
                    return izq;
                }

                // Odd positions must be operators; two operands in a row end evaluation with an
                // error result of its own, leaving the left value (maybe a variable) as it was.
                if (E[idx].Type != TypeOfSymbols.Operador)
                {
                    DataItem error = new DataItem();
                    error.Error("Se esperaba un operador");
                    return error;
                }

                op = (Symbol)E[idx];
                prior = prioridadop(op.SymbolString);
                idx++;
                // Look ahead to the operator after the right operand, when there is one, to decide
                // whether to recurse.
                if (idx + 1 <= E.Count - 1)
                {
                    // This cast assumes the symbol two places ahead is a Symbol; for a nested
                    // operand it reads that symbol's own SymbolString.
                    sigprior = prioridadop(((Symbol)E[idx + 1]).SymbolString);
                    if (sigprior > prior)
                    {
                        // The recursive call moves idx past everything it consumed, so the outer
                        // loop picks up after it.
                        der = pEval(E, ref idx, true, prior);
                    }
                    else
                    {
                        der = asignar(E[idx]);
                        // In a recursive call, a next operator no stronger than the caller's ends
                        // this subtree so the caller applies it. Example: inside 2+3*4-1 the call
                        // returns 12, while inside 1==2*3+4 it goes on to 10.
                        if (sigprior < prior & rec & sigprior <= priorpadre)
                        {
                            resultado = operacion(izq, der, op);
                            break;
                        }
                    }
                }
                else
                {
                    if (idx > E.Count - 1)
                        throw new Exception("Falta una expresión a la derecha del operador '" + op.SymbolString + "'");
                    der = asignar(E[idx]);
                }
                resultado = operacion(izq, der, op);

                // Skip past the right operand; the result becomes the left operand for the next
                // operator.
                idx++;
            }



            return resultado;
        }

        /// <summary>
        /// Realizar una operación básica
        /// </summary>
        /// <param name="izq">Elemento izquierdo</param>
        /// <param name="der">Elemento derecho</param>
        /// <param name="op">Operador</param>
        /// <returns>Retorna el resultado de la operación</returns>
        private DataItem operacion(DataItem izq, DataItem der, Symbol op)
        {
            DataItem res = new DataItem();
            try
            {
                if (izq.Type != der.Type)
                {
                    res.Error("Tipos no coinciden");
                    return res;
                }



                // Both operands are of one type, which picks the operation set.
                switch (izq.Type)
                {
                    case DataTypes.Numeric:
                        switch (op.SymbolString)
                        {
                            case "+":
                                res.NumericValue = izq.NumericValue + der.NumericValue;
                                break;
                            case "-":
                                res.NumericValue = izq.NumericValue - der.NumericValue;
                                break;
                            case "*":
                                res.NumericValue = izq.NumericValue * der.NumericValue;
                                break;
                            case "/":
                                // Dividing by zero throws DivideByZeroException, which the catch
                                // turns into an error result.
                                res.NumericValue = izq.NumericValue / der.NumericValue;
                                break;
                            // Comparisons give a number, 1 for true and 0 for false, so they can
                            // feed further arithmetic.
                            case ">":
                                if (izq.NumericValue > der.NumericValue)
                                    res.NumericValue = decimal.One;
                                else
                                    res.NumericValue = decimal.Zero;
                                break;
                            case "<":
                                if (izq.NumericValue < der.NumericValue)
                                    res.NumericValue = decimal.One;
                                else
                                    res.NumericValue = decimal.Zero;
                                break;
                            case ">=":
                                if (izq.NumericValue >= der.NumericValue)
                                    res.NumericValue = decimal.One;
                                else
                                    res.NumericValue = decimal.Zero;
                                break;
                            case "<=":
                                if (izq.NumericValue <= der.NumericValue)
                                    res.NumericValue = decimal.One;
                                else
                                    res.NumericValue = decimal.Zero;
                                break;
                            case "==":
                                if (izq.NumericValue == der.NumericValue)
                                    res.NumericValue = decimal.One;
                                else
                                    res.NumericValue = decimal.Zero;
                                break;
                            case "!=":
                                if (izq.NumericValue != der.NumericValue)
                                    res.NumericValue = decimal.One;
                                else
                                    res.NumericValue = decimal.Zero;
                                break;
                            default:
                                res.Error("Operador inválido");
                                break;
                        }
                        break;
                    case DataTypes.String:
                        switch (op.SymbolString)
                        {
                            case "+":
                                res.StringValue = izq.StringValue + der.StringValue;
                                break;
                            case "==":
                                if (izq.StringValue == der.StringValue)
                                    res.NumericValue = decimal.One;
                                else
                                    res.NumericValue = decimal.Zero;
                                break;
                            case "!=":
                                if (izq.StringValue != der.StringValue)
                                    res.NumericValue = decimal.One;
                                else
                                    res.NumericValue = decimal.Zero;
                                break;
                            default:
                                res.Error("Operación de cadenas inválida");
                                break;
                        }
                        break;
                    default:
                        // Null and error operands never combine; any operator on them gives an
                        // error result.
                        res.Error("No se pueden realizar operaciones con NULL o en estado de error"); break;
                }
            }
            catch (Exception err)
            {
                // Exceptions from the arithmetic, such as decimal overflow, come back as an error
                // DataItem instead of being thrown.
                res.Error(err.Message);
            }

            return res;
        }
        #endregion


    }
}
