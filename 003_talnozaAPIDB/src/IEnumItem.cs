using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;

namespace talnoza.API.DB
{
    /// <summary>
    /// Define formalmente los requisitos de un elemento de enumeración
    /// </summary>
    public interface IEnumItem
    {
        /// <summary>
        /// Valor de la enumeración
        /// </summary>
        int Value { get; set; }
        /// <summary>
        /// Texto con el que se presenta el valor
        /// </summary>
        string Text { get; set; }
    }
}
