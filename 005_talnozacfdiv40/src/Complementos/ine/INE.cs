/*
 * Wraps a dictionary-backed element as the INE complement and presents its child nodes as a list
 * of Entidad. Init always stamps the tag name and Version 1.1. The TipoProceso, TipoComite and
 * IdContabilidad setters check values before storing them as attributes. The list members read and
 * write the ChildNodes collection through each Entidad's ElementData, and every read builds a new
 * Entidad wrapper over the stored data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace talnoza.cfdi.v40.Complementos.ine
{
    public class INE : BaseComplemento, System.Collections.Generic.IList<Entidad>
    {
        public static string tagName { get { return "ine:INE"; } }
        public INE() { this.Init(); }
        public INE(IDictionary<string, object> element) : base(element) { this.Init(); }
        /// <summary>
        /// Both constructors call Init, so Version becomes 1.1 even when the object wraps existing
        /// element data that held another value.
        /// </summary>
        public override void Init() {
            this.TagName = tagName;
            this.SetAttribute("Version", "1.1");
        }
        public string Version { get { return this.GetAttribute("Version", (string)null); } }

        public string TipoProceso
        {
            get { return this.GetAttribute("TipoProceso", (string)null); }
            set
            {
                // The check is an exact, case-sensitive match against the three spellings, accents
                // included, so "campaña" or "Campana" throws and nothing is stored.
                if (value == "Ordinario" || value == "Precampaña" || value == "Campaña") this.SetAttribute("TipoProceso", value);
                else throw new Exception("El valor de Tipo Proceso no es válido, se esperaba: Ordinario, Precampaña ó Campaña");
            }
        }

        public string TipoComite
        {
            get { return this.GetAttribute("TipoComite", (string)null); }
            set
            {
                if (value == "Ejecutivo Nacional" || value == "Ejecutivo Estatal" || value == "Directivo Estatal") this.SetAttribute("TipoComite", value);
                else throw new Exception("El valor de Tipo Comité no es válido, se esperaba: Ejecutivo Nacional, Ejecutivo Estatal ó Directivo Estatal");
            }
        }

        public int? IdContabilidad
        {
            get { return this.GetAttribute<int?>("IdContabilidad", null); }
            set
            {
                // The check is on text length, so 123456 passes while 12345 or 1234567 throws
                // before anything is stored.
                if (value.ToString().Length != 6) throw new Exception("El valor de Id Contabilidad no es válido, debe contener 6 caracteres numéricos");
                this.SetAttribute("IdContabilidad", value.HasValue ? value.ToString() : null);
            }
        }

        public int IndexOf(Entidad item) { return (ChildNodes.IndexOf(item.ElementData)); }
        public void Insert(int index, Entidad item)
        {
            // The item takes this complement's Raiz before its data is stored, so the new child
            // resolves the same root as its parent.
            item.Raiz = this.Raiz;
            ChildNodes.Insert(index, item.ElementData);
        }
        public void RemoveAt(int index) { ChildNodes.RemoveAt(index); }
        public void Add(Entidad item)
        {
            item.Raiz = this.Raiz;
            ChildNodes.Add(item.ElementData);
        }
        public void Clear() { ChildNodes.Clear(); }
        public bool Contains(Entidad item) { return (ChildNodes.Contains(item.ElementData)); }
        /// <summary>
        /// The enumerator fills the array from arrayIndex onward, one fresh wrapper per child, in
        /// ChildNodes order.
        /// </summary>
        public void CopyTo(Entidad[] array, int arrayIndex) { foreach (Entidad item in this) { array[arrayIndex] = item; arrayIndex++; } }
        public int Count { get { return (ChildNodes.Count); } }
        public bool IsReadOnly { get { return (false); } }
        public bool Remove(Entidad item) { return (ChildNodes.Remove(item.ElementData)); }
        public IEnumerator<Entidad> GetEnumerator()
        {
            // It iterates a ToArray snapshot, so a change to ChildNodes during the loop does not
            // disturb the loop. Each stored object must be an IDictionary<string, object> or the
            // cast throws.
            foreach (object item in ChildNodes.ToArray())
            {
                Entidad elem = new Entidad() { ElementData = (IDictionary<string, object>)item };
                elem.Init();
                elem.Raiz = this.Raiz;
                yield return (elem);
            }
        }
        IEnumerator IEnumerable.GetEnumerator() { return (this.GetEnumerator()); }
        public Entidad this[int index]
        {
            get {
                // The getter builds a new wrapper on each call, runs Init on it and sets Raiz. Two
                // reads of the same index therefore return different Entidad objects.
                Entidad elem = new Entidad() { ElementData = (IDictionary<string, object>)ChildNodes[index] };
                elem.Init();
                elem.Raiz = this.Raiz;
                return (elem);
            }
            set { ChildNodes[index] = value.ElementData; }
        }
    }
}
