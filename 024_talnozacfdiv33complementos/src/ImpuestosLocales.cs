/*
 * Models a local-taxes complement whose root holds two totals as invariant-culture decimal text,
 * plus any number of withholding and transfer entries kept as children. Entries are added through
 * AgregarRetencionesLocales and AgregarTrasladosLocales. They are read back through
 * RetencionesLocales and TrasladosLocales, which pick children by runtime type rather than by key.
 * Each entry class seeds its three attribute keys in Init, then assigns them through setters that
 * pass rate and amount through Utils.TruncateDecimal with 2 and format them with the invariant
 * culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;

namespace talnoza.cfdi.v33.complementos
{
    /// <summary>
    /// Complemento En declaración de Impuestos Locales
    /// </summary>
    public class ImpuestosLocales : Complemento
    {

        /// <summary>
        /// Total de retenciones
        /// </summary>
        public decimal TotaldeRetenciones {
            get
            {
            // Parsed with the invariant culture, so "12.5" reads as 12.5 on any machine, and a
            // null entry converts to 0. Neither constructor adds this key.
            return Convert.ToDecimal(Attributes["TotaldeRetenciones"], CultureInfo.InvariantCulture);
            }
            set
            {
                // Stored with the invariant culture's decimal separator, so 12.5 is always
                // written as "12.5".
                Attributes["TotaldeRetenciones"] = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Total de traslados
        /// </summary>
        public decimal TotaldeTraslados{
            get {
                // Same rules as TotaldeRetenciones: invariant parsing and formatting, and null
                // reads as 0.
                return Convert.ToDecimal(Attributes["TotaldeTraslados"], CultureInfo.InvariantCulture);
            }
            set {
                Attributes["TotaldeTraslados"] = value.ToString(CultureInfo.InvariantCulture);
            }
        }


        /// <summary>
        /// Catálogo de ImpuestosLocales de Retenciones
        /// </summary>
        public IList<ImpLocRetencionesLocales> RetencionesLocales {
            get {
                // Builds a new list on each call, in Childs enumeration order, from every child
                // whose runtime type is ImpLocRetencionesLocales. Adding to the returned list does
                // not add to the complement; use AgregarRetencionesLocales for that.
                return Childs.Select(itm => itm.Value).Where(w => w is ImpLocRetencionesLocales).Cast<ImpLocRetencionesLocales>().ToList();
                }
        }

        /// <summary>
        /// Catálogo de ImpuestosLocales de Traslados
        /// </summary>
        public IList<ImpLocTrasladosLocales> TrasladosLocales
        {
            get
            {
                // Filters the same Childs collection by type, so transfers and withholdings share
                // it without key conventions. The result is again a detached list.
                return Childs.Select(itm => itm.Value).Where(w => w is ImpLocTrasladosLocales).Cast<ImpLocTrasladosLocales>().ToList();
            }
        }

        /// <summary>
        /// Kept beside the "version" attribute; both constructors set it to "1.0".
        /// </summary>
        protected string stversion = "1.0";

        /// <summary>
        /// Inicializa la instancia del complemento
        /// </summary>
        public ImpuestosLocales()
        {
            Prefix = "implocal";
            Id = "ImpuestosLocales";
            stversion = "1.0";
            // stNamespace and stxsd are assigned before the schemaLocation and xmlns attributes
            // are built from them. Swapping the order would build those attributes from whatever
            // the fields held before. With these values the names become "xmlns:implocal", and
            // schemaLocation is the namespace, one space, then the xsd URL.
            stNamespace = "http://www.sat.gob.mx/implocal";
            stxsd = "http://www.sat.gob.mx/sitio_internet/cfd/implocal/implocal.xsd";
            Attributes.Add("version", "1.0");
            Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            Attributes.Add("xsi:schemaLocation", "" + stNamespace + " " + stxsd + "");
            Attributes.Add("xmlns:" + Prefix + "", stNamespace);
        }

        public ImpuestosLocales(string id, string prefix, string version, string xmlns, string xsd)
        {
            Id = id;
            Prefix = prefix;
            // This class uses the lowercase key "version", unlike INE's "Version". The attribute
            // names below use the prefix argument directly, just as Prefix was set from it.
            Attributes.Add("version", "1.0");
            Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            Attributes.Add("xsi:schemaLocation", "" + xmlns + " " + xsd + "");
            Attributes.Add("xmlns:" + prefix + "", xmlns);

            stNamespace = xmlns;
            stversion = "1.0";
            stxsd = xsd;
        }

        /// <summary>
        /// Agrega Retenciones Locales
        /// </summary>
        /// <param name="pRetencionesLocales"></param>
        public void AgregarRetencionesLocales(ImpLocRetencionesLocales pRetencionesLocales)
        {
            // Keyed by Utils.IdUnico rather than a fixed name. Lookups go through
            // RetencionesLocales, which ignores keys and selects by type.
            Childs.Add(Utils.IdUnico,pRetencionesLocales);
        }

        /// <summary>
        /// Agrega Traslados Locales
        /// </summary>
        /// <param name="pTrasladosLocales"></param>
        public void AgregarTrasladosLocales(ImpLocTrasladosLocales pTrasladosLocales)
        {
            // Draws keys from the same source as withholdings, so both kinds sit in one Childs
            // collection and are told apart only by their class.
            Childs.Add(Utils.IdUnico, pTrasladosLocales);
        }

    }

    /// <summary>
    /// Retenciones Locales
    /// </summary>
    public class ImpLocRetencionesLocales : ElementCFDI
    {
        /// <summary>
        /// Impuesto Local del documento
        /// </summary>
        public string ImpLocRetenido {
            get
            {
                return Attributes["ImpLocRetenido"];
            }
            set
            {
                Attributes["ImpLocRetenido"] = value;
            }
        }

        /// <summary>
        /// Tasa de Retencíon del documento
        /// </summary>
        public decimal TasadeRetencion {
            get
            {
                // Reads the stored invariant text, with null converting to 0 first, and runs it
                // through Utils.TruncateDecimal with 2 again, matching what the setter stored.
                return Utils.TruncateDecimal(Convert.ToDecimal(Attributes["TasadeRetencion"], CultureInfo.InvariantCulture),2);
            }
            set
            {
                Attributes["TasadeRetencion"] = Utils.TruncateDecimal(value,2).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Importe documento
        /// </summary>
        public decimal Importe {
            get {
                return Utils.TruncateDecimal(Convert.ToDecimal(Attributes["Importe"], CultureInfo.InvariantCulture), 2);
            }
            set {
                Attributes["Importe"] = Utils.TruncateDecimal(value, 2).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Inicializa la instancia del elemento
        /// </summary>
        public ImpLocRetencionesLocales()
        {
            // Init must run first: it sets Prefix and Id and creates the three null keys that the
            // setters below overwrite, giving an empty name and a zero rate and amount.
            Init();

            ImpLocRetenido = "";
            TasadeRetencion = 0;
            Importe = 0;
        }

        /// <summary>
        /// Inicializa la instancia del elemento
        /// </summary>
        /// <param name="pImpLocRetenido"></param>
        /// <param name="pTasadeRetencion"></param>
        /// <param name="pImporte"></param>
        public ImpLocRetencionesLocales(string pImpLocRetenido, decimal pTasadeRetencion, decimal pImporte)
        {
            // The values go through the setters, so rate and amount are processed by
            // Utils.TruncateDecimal with 2 before being stored.
            Init();

            ImpLocRetenido = pImpLocRetenido;
            TasadeRetencion = pTasadeRetencion;
            Importe = pImporte;
        }

        private void Init()
        {
            Prefix = "implocal";
            Id = "RetencionesLocales";

            Attributes.Add("ImpLocRetenido", null);
            Attributes.Add("TasadeRetencion", null);
            Attributes.Add("Importe", null);
        }

    }

    /// <summary>
    /// Traslados Locales
    /// </summary>
    public class ImpLocTrasladosLocales : ElementCFDI
    {
        /// <summary>
        /// Impuesto Local del documento
        /// </summary>
        public string ImpLocTrasladado
        {
            get
            {
                return Attributes["ImpLocTrasladado"];
            }
            set
            {
                Attributes["ImpLocTrasladado"] = value;
            }
        }

        /// <summary>
        /// Tasa de Traslado del documento
        /// </summary>
        public decimal TasadeTraslado
        {
            get
            {
                return Utils.TruncateDecimal(Convert.ToDecimal(Attributes["TasadeTraslado"], CultureInfo.InvariantCulture), 2);
            }
            set
            {
                Attributes["TasadeTraslado"] = Utils.TruncateDecimal(value, 2).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Importe documento
        /// </summary>
        public decimal Importe
        {
            get
            {
                return Utils.TruncateDecimal(Convert.ToDecimal(Attributes["Importe"], CultureInfo.InvariantCulture), 2);
            }
            set
            {
                Attributes["Importe"] = Utils.TruncateDecimal(value, 2).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Inicializa la instancia del elemento
        /// </summary>
        public ImpLocTrasladosLocales()
        {
            // As in ImpLocRetencionesLocales, Init precedes the setters so the keys exist before
            // they are assigned.
            Init();

            ImpLocTrasladado = "";
            TasadeTraslado = 0;
            Importe = 0;
        }

        /// <summary>
        /// Inicializa la instancia del elemento
        /// </summary>
        /// <param name="pImpLocTrasladado"></param>
        /// <param name="pTasadeTraslado"></param>
        /// <param name="pImporte"></param>
        public ImpLocTrasladosLocales(string pImpLocTrasladado, decimal pTasadeTraslado, decimal pImporte)
        {
            Init();

            ImpLocTrasladado = pImpLocTrasladado;
            TasadeTraslado = pTasadeTraslado;
            Importe = pImporte;
        }

        /// <summary>
        /// Same shape as the withholding Init, but the Id and the name key identify a transfer:
        /// "TrasladosLocales" and "ImpLocTrasladado".
        /// </summary>
        private void Init()
        {
            Prefix = "implocal";
            Id = "TrasladosLocales";
            Attributes.Add("ImpLocTrasladado", null);
            Attributes.Add("TasadeTraslado", null);
            Attributes.Add("Importe", null);
        }
    }
}
