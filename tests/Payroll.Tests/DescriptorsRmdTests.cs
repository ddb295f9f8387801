/*
 * Reads the UI-framework, code-snippet and constants XML through their classes. It checks template
 * lookup, member kinds and captions, rejection of duplicate snippets and renaming of snippet
 * targets, and that each object keeps its values through Serialize and Deserialize.
 */
using talnoza.Descriptors.RMD;
using talnoza.Descriptors.RMD.Imperative;
using Xunit;

namespace Payroll.Tests
{
    /// <summary>010 Descriptors.RMD: its XML files read through the classes added from their uses.</summary>
    public class DescriptorsRmdTests
    {
        [Fact]
        public void FrameworkCodeAndConstantsReadTheirElements()
        {
            framework f = framework.Deserialize(
                "<framework xmlns=\"http://dev.schemas.example/xsd/uiframework.xsd\" id=\"web\" lang=\"cs\">"
                + "<template name=\"cabecera\">// {name}</template><file name=\"main\" template=\"{name}.cs\"/>"
                + "<class name=\"form\" template=\"{name}Form\" caption=\"Formulario\"/></framework>");
            Assert.Equal("// {name}", f.getTemplate("cabecera"));
            // An unknown template name gives an empty string, not null.
            Assert.Equal("", f.getTemplate("otro"));
            Assert.Equal(codeMemberTypes.file, f.file[0].MemberType);
            Assert.Equal(codeMemberTypes.@class, f.@class[0].MemberType);
            // A class member's ToString gives its caption.
            Assert.Equal("Formulario", f.@class[0].ToString());
            Assert.Equal("{name}Form", framework.Deserialize(f.Serialize()).@class[0].template);

            code c = code.Deserialize("<code xmlns=\"http://dev.schemas.example/xsd/uicodesnip.xsd\" lang=\"cs\">"
                + "<snip id=\"btnGuardar.click\" target=\"btnGuardar\">guardar();</snip></code>");
            // AddSnip returns false when a snip with that id already exists.
            Assert.False(c.AddSnip(new t_snip { id = "btnGuardar.click", target = "btnGuardar" }));
            c.changeObjectName("btnGuardar", "btnAceptar");
            // The rename changed the snip's id prefix as well as its target, since Get finds it
            // under the new name.
            Assert.Equal("guardar();", c.Get("btnAceptar.click").text);
            Assert.Equal("btnAceptar", code.Deserialize(c.Serialize()).snip[0].target);

            var k = new RIAModuleConstants();
            k.List.Add(new t_list { id = "meses" });
            k.List[0].Item.Add(new t_item { value = "1", text = "Enero" });
            k = RIAModuleConstants.Deserialize(k.Serialize());
            Assert.Equal("meses", k.List[0].id);
            // An item prints as its value in brackets followed by its text.
            Assert.Equal("[1] Enero", k.List[0].Item[0].ToString());
        }
    }
}
