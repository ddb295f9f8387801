/*
 * Renders a two-file template through Processor into an output file and checks the exact text. The
 * main template gives titulo a default, prints the object's own mark and a global mark, and
 * repeats a sub-template for each child object. BeforePropertySet rewrites a value before it is
 * placed, and BeforeApplyTemplate can skip a child. The temporary directory is deleted in finally
 * even when the assertion fails.
 */
using System.IO;
using talnoza.Engines.strMarks;
using Xunit;

namespace Core.Tests
{
    public class StrMarksTests
    {
        [Fact]
        public void ProcessesTemplateWithMarksAndPropertyEvents()
        {
            string dir = Path.Combine(Path.GetTempPath(), "strmarks_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "main.txt"), "##default<titulo=Sin titulo>Cliente: #<nombre> (#<titulo>) #ANIO##foreach<linea.txt>");
                File.WriteAllText(Path.Combine(dir, "linea.txt"), "- #<articulo> de #<!nombre>");

                SourceObject cliente = new SourceObject();
                cliente.Properties["nombre"] = "acme";
                foreach (string a in new[] { "tornillo", "tuerca" })
                {
                    SourceObject l = new SourceObject { Parent = cliente };
                    l.Properties["articulo"] = a;
                    cliente.Objects[a] = l;
                }

                Processor p = new Processor { TemplatePath = dir };
                p.GlobalMarks["ANIO"] = "2024";
                // Uppercases "nombre" wherever it is placed. This includes the child line's
                // #<!nombre>: the child has no nombre of its own, and the output shows the
                // parent's value there.
                p.BeforePropertySet += (s, e) => { if (e.PropertyName == "nombre") e.PropertyValue = e.PropertyValue.ToUpper(); };
                p.BeforeApplyTemplate += (s, e) => e.Skip = e.Current.Properties["articulo"] == "tuerca";

                string output = Path.Combine(dir, "out.txt");
                p.Build(cliente, Path.Combine(dir, "main.txt"), output, System.Text.Encoding.UTF8);

                // "tuerca" is skipped, so only one line follows. "Sin titulo" comes from the
                // default because no titulo was set. The CRLF before the line comes from the
                // processor, since the template has none.
                Assert.Equal("Cliente: ACME (Sin titulo) 2024\r\n- tornillo de ACME", File.ReadAllText(output));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
