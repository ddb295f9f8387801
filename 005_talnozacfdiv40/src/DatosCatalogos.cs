/*
 * Loads the currency catalog on first access from basePath combined with cMoneda and keeps it in a
 * static field, so later reads return the same list without reloading.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public static class DatosCatalogos
    {
        private static IList<talnoza.cfdi.v40.Catalogos.Moneda> _Monedas;
        public static IList<talnoza.cfdi.v40.Catalogos.Moneda> Monedas
        {
            get
            {
                if (_Monedas == null)
                {
                    _Monedas = talnoza.cfdi.v40.Catalogos.Base<talnoza.cfdi.v40.Catalogos.Moneda>.Load(System.IO.Path.Combine(talnoza.cfdi.v40.Catalogos.Configuracion.basePath, talnoza.cfdi.v40.Catalogos.Configuracion.cMoneda), "", "");
                }
                return _Monedas;
            }
        }

    }
}
