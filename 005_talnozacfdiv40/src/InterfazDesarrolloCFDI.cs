namespace talnoza.cfdi.v40
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Member names keep their mixed casing; if their names are written out as text, changing the
    /// case changes that output.
    /// </summary>
    public enum TipoDeComprobante
    {
        ingreso, egreso, traslado, Nomina, Pago, Retencion
    }

    /// <summary>
    /// Numeric values follow the processing order: not sealed, then sealed, then stamped.
    /// </summary>
    public enum EstatusCFDI
    {
        sinSello = 0,
        Sellado = 1,
        Timbrado = 2
    }

    /// <summary>
    /// Esta interfaz es utilizada por las clases que derivan de <see cref="Element"/> para reflejar la
    /// estructura de un documento XML.
    /// </summary>
    /// <remarks>
    /// Se recomienda ver la referencia
    /// <see cref="http://www.w3schools.com/dom/dom_nodes_get.asp"/>
    /// </remarks>
    public interface IElement
    {
        void SetAttribute(string name, string value);
        string GetAttribute(string name, string defvalue);
        /// <summary>
        /// Generic form of GetAttribute; defvalue also fixes the type T.
        /// </summary>
        T GetAttribute<T>(string name, T defvalue);

        IDictionary<string, object> GetFirstChildByTagName(string tagname);
        bool RemoveFirstChildByTagName(string tagname);
        /// <summary>
        /// Returns whether a child with that tag name was found and replaced.
        /// </summary>
        bool ReplaceFirstChildByTagName(string tagname, IDictionary<string, object> child);

        void Init();

        IDictionary<string, object> Attributes { get; }

        IDictionary<string, object> ElementData { get; set; }
        string TagName { get; }
        IList<object> ChildNodes { get; }

        /// <summary>
        /// Funci\u00F3n auxiliar para localizar el primer elemento del tipo requerido.
        /// </summary>
        T GetChildByType<T>(string tagname, ref T shell) where T : Element, new();
    }
}
