using System;
using System.Collections.Generic;

namespace talnoza.Formulas
{
    /// <summary>
    /// Analizador léxico muy básico
    /// </summary>
    public class Lexer
    {
        /// <summary>
        /// Este error indica que se ha enocntrado un caracter no válido
        /// Por fuera de un delimitador de cadena o no está entre 0 a 9 o no esta en las lista de operadores
        /// </summary>
        const int ERROR_CARACTER_INVALIDO = 1;

        /// <summary>
        /// Este error indica que la constante de cadena fue mal formada o falta de cerrarla
        /// </summary>
        const int ERROR_CADENA_SIN_TERMINAR = 2;

        /// <summary>
        /// Este error indica que la constante de cadena está mal construida o la secuencia de escape es inválida
        /// </summary>
        const int ERROR_SECUENCIA_ESCAPE_INVALIDA = 3;

        const char cComillaSimple = '\'';
        const char cComilla = '"';
        /// <summary>
        /// Si se espeficía true se incluirá un token para los saltos de línea, de lo contrario
        /// estos serán entendidos como caracteres en blanco (vacíos)
        /// Por defecto: false
        /// </summary>
        public bool TratarFinLineaComoToken { get; set; }

        /// <summary>
        /// Token utilizado para las finalizaciones de linea
        /// Por defecto: \r\n
        /// </summary>
        public string TokenFinLinea { get; set; }

        /// <summary>
        /// Desea utilizar la sintaxis "!= '+'" como alternativa a "!= \"+\""
        /// </summary>
        public bool UsarSimpleYDobleComilla { get; set; }

        /// <summary>
        /// Desea utilizar la sintaxis estilo C de los escapes: \t => TAB
        /// </summary>
        public bool UsarEscapeEstiloC { get; set; }

        /// <summary>
        /// Para excluir los comentarios estilo C:  //  y  /*   */
        /// </summary>
        public bool ExcluirComentariosTipoC { get; set; }

        private void Init()
        {
            TokenFinLinea = "\r\n";
            // The alphabet is built once from the operator, letter and digit sets plus the dot and
            // both quote marks. If Alfabeto is set later, Tokens rejects any character not in it.
            cAlfabeto = cOperadores + cLetras + cNumeros + cPunto.ToString() + "\"'";
        }

        /// <summary>
        /// Total de caracteres permitidos
        /// </summary>
        public string Alfabeto
        {
            get { return cAlfabeto; }
            set { cAlfabeto = value; }
        }


        /// <summary>
        /// Tabla de errores
        /// </summary>
        string[] ErrorSintaxis = {
							"Error 1 - Caracter inválido, no forma parte del alfabeto o está fuera de una constante de cadena",
                            "Error 2 - Cadena sin terminar, falta delimitador",   
                            "Error 3 - Secuencia de escape inválida en cadena" 
						};

        /// <summary>
        /// Número de Error actual
        /// </summary>
        int pNumError = 0;


        /// <summary>
        /// Operadores
        /// </summary>
        string cOperadores = "+-*/()=<>,;![]#$%&~^{}:";

        /// <summary>
        /// Letras
        /// </summary>
        string cLetras = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_@";

        /// <summary>
        /// Números
        /// </summary>
        string cNumeros = "0123456789";

        /// <summary>
        /// Punto
        /// </summary>
        char cPunto = '.';

        /// <summary>
        /// Caracter en blanco
        /// </summary>
        char cBlanco = ' ';

        /// <summary>
        /// Signo menos
        /// </summary>
        char cMenos = '-';

        /// <summary>
        /// Alfabeto de símbolos soportados
        /// </summary>
        string cAlfabeto = "";

        /// <summary>
        /// La expresión de entrada
        /// </summary>
        string sExpresion = "";
        int idx = 0;

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public Lexer()
        {
            Init();
            sExpresion = "";
        }

        /// <summary>
        /// Constructor de la clase con información
        /// </summary>
        /// <param name="expr">La expresión a analizar</param>
		public Lexer(string expr)
        {
			Init();
            sExpresion = expr;
        }

        /// <summary>
        /// Expresión 
        /// </summary>
        public string Expression { get { return sExpresion; } set { sExpresion = value; } }

        /// <summary>
        /// Limpia el número de error
        /// </summary>
        public void ClearErrors()
        {
            pNumError = 0;
        }

        /// <summary>
        /// Obtener código de error de sintáxis
        /// </summary>
        public int ErrorCode
        {
            get { return pNumError; }
        }

        /// <summary>
        /// Devolver indice del caracter actual
        /// </summary>
        public int CharIndex
        {
            get { return idx; }
        }

        /// <summary>
        /// Obtener mensaje a partir del código
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                if (pNumError < 1)
                    return "";
                else
                    return ErrorSintaxis[pNumError - 1];
            }
        }

        /// <summary>
        /// Método que obtiene la lista de tokens de la sintaxis de la expresión de entrada
        /// </summary>
        /// <returns></returns>

        public IList<TokenNode> Tokens()
        {
            IList<TokenNode> t = new List<TokenNode>();
            char c = '\0';
            TokenNode tn = null;
            ClearErrors();
            idx = 0;
            // Caracter folds every control character and space into a blank, so the loop ends only
            // at the real end of the text.
            c = Caracter(false);
            while (c != '\0')
            {

                if (TratarFinLineaComoToken && (c == '\r' || c == '\n'))
                {

                    // A CRLF pair is taken as one line break.
                    if (Ver_Siguiente(false) == '\n')
                        idx++;

                    // Runs of line breaks collapse into one token, and a break before any other
                    // token is dropped.
                    if (t.Count > 0)
                        if (t[t.Count - 1].Token != TokenFinLinea)
                        {
                            tn = new TokenNode(TokenFinLinea, TypeOfTokens.Operador);
                            tn.Position = idx;
                            t.Add(tn);
                        }
                    idx++;
                }
                else if (EsBlanco(c)) /* eliminar blancos y ignorarlos*/
                {
                    idx++;
                }
                else if (cAlfabeto.IndexOf(c) < 0)
                {
                    pNumError = ERROR_CARACTER_INVALIDO;
                    return null;
                }
                else if (cLetras.IndexOf(c) >= 0)
                {
                    tn = Token_Identificador();
                    if (tn == null)
                        return null;
                    t.Add(tn);
                }
                else if ((cNumeros.IndexOf(c) >= 0) || (c == cPunto) == true)
                {
                    tn = Token_Numero();
                    if (tn == null)
                        return null;
                    t.Add(tn);
                }
                else if ((EsNumeroNegativo(c, tn) && ((cNumeros + cPunto).IndexOf(Ver_Siguiente(true)) >= 0)))
                {
                    tn = Token_Numero();
                    if (tn == null)
                        return null;
                    t.Add(tn);
                }
                else if (cOperadores.IndexOf(c) >= 0)
                {
                    // A slash starts a comment only when this option is set and the next character
                    // is a slash or a star; otherwise it is the divide operator.
                    if (ExcluirComentariosTipoC && c == '/' && (Ver_Siguiente(false) == '/' || Ver_Siguiente(false) == '*'))
                    {
                        ExcluirComentario(Ver_Siguiente(false) == '*');
                    }
                    else
                    {
                        tn = new TokenNode(c.ToString(), TypeOfTokens.Operador);
                        tn.Position = idx;
                        t.Add(tn);
                        idx++;
                    }


                }
                else if (c == cComilla || (UsarSimpleYDobleComilla && c == cComillaSimple))
                {

                    tn = Token_Cadena(UsarSimpleYDobleComilla && c == cComillaSimple);
                    if (tn == null)
                        return null;
                    t.Add(tn);
                }

                c = Caracter(false);
            }
            return t;

        }

        private void ExcluirComentario(bool multiline)
        {
            idx++; idx++;
            // Passing true lets line-break characters through so a single-line comment can stop at
            // them.
            for (char c = Caracter(true); c != '\0'; c = Caracter(true))
            {
                if (multiline && c == '*' && Ver_Siguiente(false) == '/')
                {
                    idx++; idx++;
                    return;
                }
                else if (!multiline && (c == '\r' || c == '\n'))
                {
                    // The line break is left in place so the main loop can still turn it into a
                    // token.
                    return;
                }

                idx++;
            }


        }

        private TokenNode Token_Cadena(bool useSimpleQuote)
        {
            string st = "";
            char c;
            char quoteChar = cComilla;
            int nPosIni = idx;
            if (useSimpleQuote)
                quoteChar = cComillaSimple;

            idx++;
            c = Caracter(false);

            while (c != quoteChar && c != '\0')
            {
                if (c == '\\' && UsarEscapeEstiloC)
                {
                    c = ReplaceEscape();
                    // "\0" yields a null character, so only the error code tells it apart from an
                    // invalid escape.
                    if (c == '\0' && pNumError > 0)
                        return null;
                }

                st += c.ToString();
                idx++;
                c = Caracter(false);
            }

            // Reaching the end of the text before the closing quote means the string was never
            // closed.
            if (c != quoteChar)
            {
                pNumError = ERROR_CADENA_SIN_TERMINAR;
                return null;

            }
            idx++;
            TokenNode tn = new TokenNode(st, TypeOfTokens.Cadena);
            // The position recorded is the opening quote.
            tn.Position = nPosIni;
            return tn;
        }

        private char ReplaceEscape() //caracter actual es el slash
        {
            char c;

            switch (Ver_Siguiente(true))
            {

                case 'n': //linea nueva 
                    c = '\n';
                    break;
                case 't': //tab
                    c = '\t';
                    break;
                case 'v': //vertical tab
                    c = (char)0xB;
                    break;
                case 'b'://backspace
                    c = (char)0x8;
                    break;
                case 'r'://retorno
                    c = (char)0xD;
                    break;
                case 'f'://formfeed
                    c = (char)0xC;
                    break;
                case 'a': //alert
                    c = (char)0x7;
                    break;
                case '\\':
                    c = '\\';
                    break;
                case '\'':
                    c = '\'';
                    break;
                case '"':
                    c = '\"';
                    break;
                case '0':
                    c = '\0';
                    break;
                default:
                    pNumError = ERROR_SECUENCIA_ESCAPE_INVALIDA;
                    return '\0';
            }
            idx++;
            return c;
        }

        private TokenNode Token_Identificador()
        {
            string st = "";
            char c;
            int nPosIni = idx;
            c = Caracter(false);
            // An identifier takes letters, digits and dots, so a name like a.b is a single token.
            while (cNumeros.IndexOf(c) >= 0 || c == cPunto || cLetras.IndexOf(c) >= 0)
            {
                st += c.ToString();
                idx++;
                c = Caracter(false);
            }
            TokenNode tn = new TokenNode(st, TypeOfTokens.Identificador);
            tn.Position = nPosIni;
            return tn;
        }

        private bool EsNumeroNegativo(char c, TokenNode tk)
        {
            if (c != cMenos)
                return false;
            else if (tk == null)
                return true;
            else if (tk.Type == TypeOfTokens.Operador && tk.Token != ")")
                return true;
            else
                return false;
        }

        private TokenNode Token_Numero()
        {
            string st = "";
            char c;
            bool punto = false;
            int nPosIni = idx;
            c = Caracter(false);
            if (c == cMenos)
            {
                st += c.ToString();
                idx++;
                // Skip blanks after the minus so "- 5" reads as -5; the blanks are not copied into
                // the text.
                for (; idx <= sExpresion.Length - 1; idx++)
                {
                    if (!EsBlanco(sExpresion[idx]))
                    {
                        c = Caracter(false);
                        break;
                    }
                }
            }

            while (cNumeros.IndexOf(c) >= 0 || c == cPunto)
            {
                st += c.ToString();
                // A second dot makes the number invalid and stops tokenizing.
                if (punto && c == cPunto)
                {
                    pNumError = ERROR_CARACTER_INVALIDO;
                    return null;
                }
                if (c == cPunto)
                    punto = true;
                idx++;

                c = Caracter(false);

            }

            TokenNode tn = new TokenNode(st, TypeOfTokens.Numero);
            tn.Position = nPosIni;
            return tn;
        }

        private void irAlPrincipio()
        {
            idx = 0;
        }

        private bool EsBlanco(char c)
        {
            // Every character up to and including the space counts as blank, so tabs and line
            // breaks are treated as blanks too.
            if (c <= cBlanco)
                return true;
            return false;
        }

        private char sig_caracter()
        {
            if (sExpresion == null)
                return '\0';
            if (idx + 1 > sExpresion.Length - 1)
                return '\0';
            idx++;

            return sExpresion[idx - 1];
        }

        private char Ver_Siguiente(bool flg)
        {
            if (sExpresion == null)
                return '\0';
            if (idx + 1 > sExpresion.Length - 1)
                return '\0';

            // With true, blanks are skipped to find the next visible character; with false, only
            // the character right after the current one is looked at.
            if (flg)
            {
                int i = idx + 1;
                for (; i <= sExpresion.Length - 1; i++)
                {
                    if (!EsBlanco(sExpresion[i]))
                        return sExpresion[i];
                }
            }
            else
            {
                if (EsBlanco(sExpresion[idx + 1]))
                {
                    if (TratarFinLineaComoToken && (sExpresion[idx + 1] == '\r' || sExpresion[idx + 1] == '\n'))
                        return sExpresion[idx + 1];
                    return cBlanco;
                }
                else
                    return sExpresion[idx + 1];
            }

            return '\0';
        }

        private char Caracter(bool flinea = false)
        {
            if (sExpresion == null)
                return '\0';

            if (idx > sExpresion.Length - 1)
                return '\0';

            if (EsBlanco(sExpresion[idx]))
            {
                // Line breaks are returned as themselves only when they are tokens or when the
                // caller asks for them; every other blank comes back as a space.
                if ((TratarFinLineaComoToken | flinea))
                    if (sExpresion[idx] == '\r' || sExpresion[idx] == '\n')
                        return sExpresion[idx];
                return cBlanco;
            }
            return sExpresion[idx];
        }
    }
}
