using System;

namespace talnoza.Formulas
{
    /// <summary>
    /// Nodo atómico
    /// </summary>
    public class TokenNode
    {
        /// <summary>
        /// Posición en la expresión original
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// A token keeps its text and kind from construction onward; only Position can be set
        /// later.
        /// </summary>
        private TypeOfTokens ptipo = TypeOfTokens.Desconocido;
        private string ptoken = "";

        /// <summary>
        /// Constructor del token
        /// </summary>
        /// <param name="s">El token</param>
        /// <param name="t">El tipo de token</param>
        public TokenNode(string s, TypeOfTokens t)
        {
            ptoken = s;
            ptipo = t;
        }

        /// <summary>
        /// Tipo del token.
        /// </summary>
        public TypeOfTokens Type { get { return ptipo; } }

        /// <summary>
        /// Valor del token
        /// </summary>
        public string Token { get { return ptoken; } }
    }
}
