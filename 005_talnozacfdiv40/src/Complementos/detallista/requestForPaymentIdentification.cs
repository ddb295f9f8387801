/*
 * Declares an empty class with only a parameterless constructor, and no base type, tag or
 * attributes.
 */
namespace talnoza.cfdi.v40.Complementos.detallista
{
    public class requestForPaymentIdentification
    {
        #region Constructores

        #region requestForPaymentIdentification
        public requestForPaymentIdentification()
        {
        }

        #endregion

        #endregion Constructores
    }
}
