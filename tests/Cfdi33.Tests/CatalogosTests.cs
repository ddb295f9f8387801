/*
 * Checks the CFDI 3.3 catalogs. A product key resolves to its description and VAT flag, while a
 * key one digit short throws with the key in brackets in its message. Text filters return
 * dictionaries keyed by code, and the postal-code filter is narrowed further by a second argument.
 */
using System;
using System.Linq;
using talnoza.cfdi.v33.cat;
using Xunit;

namespace Cfdi33.Tests
{
    public class CatalogosTests
    {
        [Fact]
        public void Catalogos33_ValidanYFiltran()
        {
            var clave = ClaveProdServ.Validar("84111506");
            Assert.Equal("Servicios de facturación", clave.Descripcion);
            Assert.Equal(talnoza.cfdi.v40.Catalogos.SiNoOpcional.Si, clave.IVATrasladado);
            var ex = Assert.Throws<Exception>(() => ClaveProdServ.Validar("8411150"));
            Assert.Contains("[8411150]", ex.Message);
            Assert.Equal(new[] { "84111505", "84111506" }, ClaveProdServ.Filtrar("Servicios").Keys.OrderBy(k => k));

            Assert.Equal("H87", Assert.Single(ClaveUnidad.Filtrar("Pieza")).Key);

            Assert.Equal(new[] { "01000", "06000" }, CodigoPostal.Filtrar("DIF").Keys.OrderBy(k => k));
            Assert.Equal("06000", Assert.Single(CodigoPostal.Filtrar("DIF", "015")).Key);
            Assert.Throws<Exception>(() => CodigoPostal.Validar("99999"));

            Assert.Equal(talnoza.cfdi.v40.Catalogos.Ambito.Federal, Impuesto.Validar("002").Ambito);
        }
    }
}
