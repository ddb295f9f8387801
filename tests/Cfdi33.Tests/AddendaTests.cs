/*
 * Builds an addenda with two labels, attaches it to a new CFDI and writes the invoice XML. It then
 * pulls the addenda node back out of that text and deserializes it. Finally it checks the fields,
 * a second round trip through Serialize, and the rejection of XML that is not an addenda.
 */
using System.Linq;
using talnoza.cfdi.addenda;
using talnoza.cfdi.v33;
using Xunit;

namespace Cfdi33.Tests
{
    public class AddendaTests
    {
        [Fact]
        public void AddendaBasica_SeEscribeEnElCfdiYSeLeeDeEl()
        {
            var adenda = new addenda { id = "ADD-1", notas = "Entregar en almacén" };
            adenda.etiqueta.Add(new addendaEtiqueta { id = "NumLetraTotalDocumento", titulo = "Total con letras", valor = "(CIENTO DIECISEIS PESOS MEXICANOS 00/100 MXN)" });
            adenda.etiqueta.Add(new addendaEtiqueta { id = "Pedido", titulo = "Pedido", valor = "P-77", valor2 = "Sucursal 3" });

            var cfdi = new CFDI("NIC-PRUEBA", "");
            cfdi.AgregarAddenda(addenda.GetElementCFDI(adenda));
            string xml = cfdi.XML();

            // Read back from the invoice text, as payroll reads a stored addenda.
            string nodo = CFDI.ObtenerAddenda(xml);
            // ObtenerAddenda reports failure through the static OcurrioError flag rather than by
            // throwing, so the flag is checked and its message shown if set.
            Assert.False(CFDI.OcurrioError, CFDI.MensajeDeError);
            var leida = addenda.Deserialize(nodo);
            Assert.Equal("ADD-1", leida.id);
            Assert.Equal("Entregar en almacén", leida.notas);
            // Sorted so the check does not rely on the order of the labels read back.
            Assert.Equal(new[] { "NumLetraTotalDocumento", "Pedido" }, leida.etiqueta.Select(e => e.id).OrderBy(i => i));
            var pedido = leida.etiqueta.Single(e => e.id == "Pedido");
            Assert.Equal("P-77", pedido.valor);
            Assert.Equal("Sucursal 3", pedido.valor2);

            // Its own serialized form reads back the same way; text that is not an addenda does not.
            Assert.Equal(2, addenda.Deserialize(leida.Serialize()).etiqueta.Count);
            addenda mala;
            System.Exception error;
            // The out overload returns false and hands back the exception instead of throwing.
            Assert.False(addenda.Deserialize("<otra/>", out mala, out error));
            Assert.NotNull(error);
        }
    }
}
