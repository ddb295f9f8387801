/*
 * Models the nomina12 payroll complement as a tree of ElementCFDI nodes, with one class per XML
 * element. Typed properties read and write string attributes through Attribute, single nested
 * elements through Child, and repeated ones through ElementList. Setters turn numbers and dates
 * into fixed invariant-culture text, rounding money to two decimals, days and percentages to
 * three, and share prices to six, while getters parse that text back. Nomina12 either builds a
 * fresh tree holding version 1.2 and empty Emisor and Receptor, or rebuilds the whole tree from a
 * parsed document by matching each element's local name to a class named Nomina12 plus that name.
 * Receptor and Emisor drop blank optional attributes in place just before they serialize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace talnoza.cfdi.v33.complementos
{
    /// <summary>
    /// Root element of the complement. The base constructor receives the element name, prefix,
    /// namespace and schema location, and both constructors run Init before doing anything else.
    /// </summary>
    public class Nomina12 : Complemento
    {
        /// <summary>
        /// Turns the time between inicio and ahora into an ISO 8601 duration that counts only whole
        /// weeks. The time of day also counts, because TotalDays keeps the fractional part.
        /// </summary>
        public static string CadenaDeAntiguedad(DateTime ahora, DateTime inicio)
        {
            double dias = (ahora - inicio).TotalDays;
            // Truncation drops a partial week toward zero. For example, 19 days give 2.71 and then
            // 2, so the result is P2W, and 6.9 days give P0W. If inicio is later than ahora, -10
            // days give -1.43, which truncates to -1 and yields P-1W.
            dias = Math.Truncate(dias / 7d);
            return "P" + Convert.ToInt32(dias) + "W";
        }

        /// <summary>
        /// Builds a new, empty complement, which Init fills with Version 1.2 and blank Emisor and
        /// Receptor children.
        /// </summary>
        public Nomina12() : base("Nomina", "nomina12", "http://www.sat.gob.mx/nomina12", "http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina12.xsd")
        {
            Init();
        }

        /// <summary>
        /// Runs the same Init as the parameterless constructor, then takes the attributes and
        /// children of the parsed node in their place.
        /// </summary>
        public Nomina12(xPathNode node) : base("Nomina", "nomina12", "http://www.sat.gob.mx/nomina12", "http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina12.xsd")
        {
            // Init runs first so that its defaults remain for any attribute the source lacks. The
            // Emisor and Receptor it creates are then discarded by the Childs.Clear inside Cargar.
            Init();
            // Loading starts at the root element of the document that owns node, not at node
            // itself, so whatever that root holds is copied into this object.
            Cargar(node.Document.DocumentElement, this);
        }

        /// <summary>
        /// Copies the attributes of node into dest and builds each child element as the Nomina12
        /// class of its name (Percepcion as Nomina12Percepcion). The first child of a name is kept
        /// under that name, as Child() finds it; the next ones of the list under a GUID.
        /// </summary>
        private static void Cargar(XmlElement node, ElementCFDI dest)
        {
            // Attributes are keyed by their qualified Name, so a prefixed attribute keeps its
            // prefix. A value that is already set, such as Version from Init, is overwritten when
            // the source has an attribute of the same name. Namespace declarations are part of
            // XmlElement.Attributes, so they are copied as well.
            foreach (XmlAttribute att in node.Attributes)
                dest.Attributes[att.Name] = att.Value;
            // Clearing first means the loaded tree holds only the elements found in the XML.
            // Children that a constructor created by default do not survive, for example Emisor
            // and Receptor from Init.
            dest.Childs.Clear();
            // Only element nodes are walked. Text, comments and whitespace between elements are
            // skipped.
            foreach (XmlElement el in node.ChildNodes.OfType<XmlElement>())
            {
                // The class name is the full name of Nomina12 followed by the local name, whatever
                // the element's depth. So a SubContratacion under Receptor resolves to
                // Nomina12SubContratacion, and HorasExtra resolves to Nomina12HorasExtra.
                // Assembly.GetType returns null when no such class exists.
                Type tipo = typeof(Nomina12).Assembly.GetType(typeof(Nomina12).FullName + el.LocalName);
                // A class that is found is built with its parameterless constructor, which sets
                // its own Id and the nomina12 prefix regardless of the prefix used in the source.
                // An unknown element becomes a plain ElementCFDI that carries the source's local
                // name and prefix.
                ElementCFDI hijo = tipo != null ? (ElementCFDI)Activator.CreateInstance(tipo) : new ElementCFDI { Id = el.LocalName, Prefix = el.Prefix };
                // The recursion fills in the child's attributes and children before the child is
                // attached. Any defaults set by the child's constructor are therefore replaced in
                // the same way as the root's.
                Cargar(el, hijo);
                // For three Percepcion siblings, the keys are Percepcion followed by two distinct
                // 32-digit hex strings, so Add never meets a duplicate key.
                dest.Childs.Add(dest.Childs.ContainsKey(el.LocalName) ? Guid.NewGuid().ToString("N") : el.LocalName, hijo);
            }
        }

        /// <summary>
        /// TipoNomina and Version are stored exactly as given, with no check on their value.
        /// </summary>
        public String TipoNomina
        {
            get { return (String)Attribute("TipoNomina"); }
            set { Attribute("TipoNomina", value); }
        }

        public String Version
        {
            get { return (String)Attribute("Version"); }
            set { Attribute("Version", value); }
        }

        /// <summary>
        /// Dates are stored as yyyy-MM-dd in the invariant culture. The setter therefore drops the
        /// time of day, and the getter throws for text in any other form.
        /// </summary>
        public DateTime FechaPago
        {
            get { return DateTime.ParseExact(Attribute("FechaPago"), "yyyy-MM-dd", CultureInfo.InvariantCulture); }
            set { Attribute("FechaPago", value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)); }
        }

        public DateTime FechaInicialPago
        {
            get { return DateTime.ParseExact(Attribute("FechaInicialPago"), "yyyy-MM-dd", CultureInfo.InvariantCulture); }
            set { Attribute("FechaInicialPago", value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)); }
        }

        public DateTime FechaFinalPago
        {
            get { return DateTime.ParseExact(Attribute("FechaFinalPago"), "yyyy-MM-dd", CultureInfo.InvariantCulture); }
            set { Attribute("FechaFinalPago", value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Days keep three decimals, and Math.Round uses banker's rounding. So 14.5005 becomes
        /// 14.500, 14.5015 becomes 14.502, and a whole 15 is written as 15.000.
        /// </summary>
        public decimal NumDiasPagados
        {
            get { return Convert.ToDecimal(Attribute("NumDiasPagados")); }
            set { Attribute("NumDiasPagados", Math.Round(value, 3).ToString("#0.000", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Money totals are rounded to two decimals with banker's rounding and written with at
        /// least one integer digit and no grouping. So 1234.565 gives 1234.56, 1234.575 gives
        /// 1234.58, and 0.5 gives 0.50.
        /// </summary>
        public decimal TotalPercepciones
        {
            get { return Convert.ToDecimal(Attribute("TotalPercepciones")); }
            set { Attribute("TotalPercepciones", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal TotalDeducciones
        {
            get { return Convert.ToDecimal(Attribute("TotalDeducciones")); }
            set { Attribute("TotalDeducciones", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal TotalOtrosPagos
        {
            get { return Convert.ToDecimal(Attribute("TotalOtrosPagos")); }
            set { Attribute("TotalOtrosPagos", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Getters cast whatever Child holds under the key, so a child of another type stored there
        /// makes the getter throw InvalidCastException.
        /// </summary>
        public Nomina12Receptor Receptor
        {
            get { return (Nomina12Receptor)Child("Receptor"); }
            set { Child("Receptor", value); }
        }

        public Nomina12Emisor Emisor
        {
            get { return (Nomina12Emisor)Child("Emisor"); }
            set { Child("Emisor", value); }
        }

        /// <summary>
        /// Percepciones, Deducciones, OtrosPagos and Incapacidades are not created by Init. They
        /// exist only when set through these properties or loaded from XML.
        /// </summary>
        public Nomina12Percepciones Percepciones
        {
            get { return (Nomina12Percepciones)Child("Percepciones"); }
            set { Child("Percepciones", value); }
        }

        public Nomina12Deducciones Deducciones
        {
            get { return (Nomina12Deducciones)Child("Deducciones"); }
            set { Child("Deducciones", value); }
        }

        public Nomina12OtrosPagos OtrosPagos
        {
            get { return (Nomina12OtrosPagos)Child("OtrosPagos"); }
            set { Child("OtrosPagos", value); }
        }
        public Nomina12Incapacidades Incapacidades
        {
            get { return (Nomina12Incapacidades)Child("Incapacidades"); }
            set { Child("Incapacidades", value); }
        }

        /// <summary>
        /// Version is written straight into Attributes. The two totals are registered through
        /// AddConditionalNumAttribute, the same call the section classes below make for their own
        /// totals.
        /// </summary>
        private void Init()
        {
            Attributes["Version"] = "1.2";

            // Emisor and Receptor go through the property setters, so they are stored with Child
            // under the same keys that the getters read.
            Emisor = new Nomina12Emisor();
            Receptor = new Nomina12Receptor();

            AddConditionalNumAttribute("TotalPercepciones");
            AddConditionalNumAttribute("TotalDeducciones");
        }
    }

    /// <summary>
    /// Receiving party of the complement. Its XML() prunes blank optional attributes before the
    /// base serializer runs.
    /// </summary>
    public class Nomina12Receptor : ElementCFDI
    {

        /// <summary>
        /// The removal changes Attributes itself, not a copy. After one call, the blank keys are
        /// gone from this object and not only from the output.
        /// </summary>
        public override string XML()
        {

            // Only these five keys are pruned, and any other attribute left blank is passed on as
            // it is. A value made only of spaces also counts as blank, because IsNullOrWhiteSpace
            // is used.
            if (Attributes.ContainsKey("Antigüedad"))
            {
                if (String.IsNullOrWhiteSpace(Attributes["Antigüedad"])) Attributes.Remove("Antigüedad");
            }
            if (Attributes.ContainsKey("NumSeguridadSocial"))
            {
                if (String.IsNullOrWhiteSpace(Attributes["NumSeguridadSocial"])) Attributes.Remove("NumSeguridadSocial");
            }
            if (Attributes.ContainsKey("SalarioDiarioIntegrado"))
            {
                if (String.IsNullOrWhiteSpace(Attributes["SalarioDiarioIntegrado"])) Attributes.Remove("SalarioDiarioIntegrado");
            }
            if (Attributes.ContainsKey("RiesgoPuesto"))
            {
                if (String.IsNullOrWhiteSpace(Attributes["RiesgoPuesto"])) Attributes.Remove("RiesgoPuesto");
            }
            if (Attributes.ContainsKey("FechaInicioRelLaboral"))
            {
                if (String.IsNullOrWhiteSpace(Attributes["FechaInicioRelLaboral"])) Attributes.Remove("FechaInicioRelLaboral");
            }

            return base.XML();
        }

        /// <summary>
        /// Sets the Id and prefix that are written as the element name.
        /// </summary>
        public Nomina12Receptor()
        {
            Prefix = "nomina12";
            Id = "Receptor";
        }

        public String Curp
        {
            get { return (String)Attribute("Curp"); }
            set { Attribute("Curp", value); }
        }

        public String NumSeguridadSocial
        {
            get { return (String)Attribute("NumSeguridadSocial"); }
            set { Attribute("NumSeguridadSocial", value); }
        }

        /// <summary>
        /// The setter always writes a full date. A blank value that XML() would drop can therefore
        /// only come from loaded XML or from direct writes to Attributes.
        /// </summary>
        public DateTime FechaInicioRelLaboral
        {
            get { return DateTime.ParseExact(Attribute("FechaInicioRelLaboral"), "yyyy-MM-dd", CultureInfo.InvariantCulture); }
            set { Attribute("FechaInicioRelLaboral", value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Stored as given. CadenaDeAntiguedad on Nomina12 produces text in the PnW form that can
        /// be assigned here.
        /// </summary>
        public String Antigüedad
        {
            get { return (String)Attribute("Antigüedad"); }
            set { Attribute("Antigüedad", value); }
        }

        public String TipoContrato
        {
            get { return (String)Attribute("TipoContrato"); }
            set { Attribute("TipoContrato", value); }
        }

        public String Sindicalizado
        {
            get { return (String)Attribute("Sindicalizado"); }
            set { Attribute("Sindicalizado", value); }
        }

        public String TipoJornada
        {
            get { return (String)Attribute("TipoJornada"); }
            set { Attribute("TipoJornada", value); }
        }

        public String TipoRegimen
        {
            get { return (String)Attribute("TipoRegimen"); }
            set { Attribute("TipoRegimen", value); }
        }

        public String NumEmpleado
        {
            get { return (String)Attribute("NumEmpleado"); }
            set { Attribute("NumEmpleado", value); }
        }

        public String Departamento
        {
            get { return (String)Attribute("Departamento"); }
            set { Attribute("Departamento", value); }
        }

        public String Puesto
        {
            get { return (String)Attribute("Puesto"); }
            set { Attribute("Puesto", value); }
        }

        public String RiesgoPuesto
        {
            get { return (String)Attribute("RiesgoPuesto"); }
            set { Attribute("RiesgoPuesto", value); }
        }

        public String PeriodicidadPago
        {
            get { return (String)Attribute("PeriodicidadPago"); }
            set { Attribute("PeriodicidadPago", value); }
        }

        public String Banco
        {
            get { return (String)Attribute("Banco"); }
            set { Attribute("Banco", value); }
        }

        public String CuentaBancaria
        {
            get { return (String)Attribute("CuentaBancaria"); }
            set { Attribute("CuentaBancaria", value); }
        }

        public decimal SalarioBaseCotApor
        {
            get { return Convert.ToDecimal(Attribute("SalarioBaseCotApor")); }
            set { Attribute("SalarioBaseCotApor", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// The setter always produces digits such as 0.00, so a blank value pruned by XML() never
        /// comes from this property.
        /// </summary>
        public decimal SalarioDiarioIntegrado
        {
            get { return Convert.ToDecimal(Attribute("SalarioDiarioIntegrado")); }
            set { Attribute("SalarioDiarioIntegrado", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public String ClaveEntFed
        {
            get { return (String)Attribute("ClaveEntFed"); }
            set { Attribute("ClaveEntFed", value); }
        }

        /// <summary>
        /// Each get wraps this element in a new ElementList of Nomina12SubContratacion. No list is
        /// kept in a field.
        /// </summary>
        public ElementList<Nomina12SubContratacion> SubContrataciones
        {
            get { return new ElementList<Nomina12SubContratacion>(this); }
        }
    }

    public class Nomina12Percepciones : ElementCFDI
    {
        /// <summary>
        /// Only the retirement and severance totals are registered with AddConditionalNumAttribute.
        /// TotalSueldos, TotalGravado and TotalExento are set only through their properties.
        /// </summary>
        public Nomina12Percepciones()
        {
            Id = "Percepciones";
            Prefix = "nomina12";
            AddConditionalNumAttribute("TotalJubilacionPensionRetiro");
            AddConditionalNumAttribute("TotalSeparacionIndemnizacion");
        }

        public decimal TotalSueldos
        {
            get { return Convert.ToDecimal(Attribute("TotalSueldos")); }
            set { Attribute("TotalSueldos", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal TotalSeparacionIndemnizacion
        {
            get { return Convert.ToDecimal(Attribute("TotalSeparacionIndemnizacion")); }
            set { Attribute("TotalSeparacionIndemnizacion", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal TotalJubilacionPensionRetiro
        {
            get { return Convert.ToDecimal(Attribute("TotalJubilacionPensionRetiro")); }
            set { Attribute("TotalJubilacionPensionRetiro", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal TotalGravado
        {
            get { return Convert.ToDecimal(Attribute("TotalGravado")); }
            set { Attribute("TotalGravado", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal TotalExento
        {
            get { return Convert.ToDecimal(Attribute("TotalExento")); }
            set { Attribute("TotalExento", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public ElementList<Nomina12Percepcion> Conceptos
        {
            get { return new ElementList<Nomina12Percepcion>(this); }
        }

        /// <summary>
        /// Linear scan in the order that Conceptos.List() yields. The first Percepcion whose
        /// TipoPercepcion equals the argument under case-sensitive ordinal comparison is returned,
        /// and later duplicates are never reached. The method returns null when nothing matches or
        /// the list is empty.
        /// </summary>
        public Nomina12Percepcion BuscarXTipo(String tipoPercepcionSAT)
        {
            foreach (var x in Conceptos.List())
                if (x.TipoPercepcion == tipoPercepcionSAT)
                    return x;
            return null;
        }

        /// <summary>
        /// Single child stored under the key JubilacionPensionRetiro. This is the same key Cargar
        /// gives the first loaded element of that name.
        /// </summary>
        public Nomina12JubilacionPensionRetiro JubilacionPensionRetiro
        {
            get
            {
                return (Nomina12JubilacionPensionRetiro)Child("JubilacionPensionRetiro");
            }
            set
            {
                Child("JubilacionPensionRetiro", value);
            }
        }

        public Nomina12SeparacionIndemnizacion SeparacionIndemnizacion
        {
            get
            {
                return (Nomina12SeparacionIndemnizacion)Child("SeparacionIndemnizacion");
            }
            set
            {
                Child("SeparacionIndemnizacion", value);
            }
        }
    }

    public class Nomina12SeparacionIndemnizacion : ElementCFDI
    {
        /// <summary>
        /// Sets the Id and prefix, and registers no conditional attributes.
        /// </summary>
        public Nomina12SeparacionIndemnizacion()
        {
            Id = "SeparacionIndemnizacion";
            Prefix = "nomina12";
        }

        public decimal TotalPagado
        {
            get { return Convert.ToDecimal(Attribute("TotalPagado")); }
            set { Attribute("TotalPagado", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Whole years are written with invariant digits and no decimals. Convert.ToInt32 in the
        /// getter throws on text such as 7.5.
        /// </summary>
        public int NumAñosServicio
        {
            get { return Convert.ToInt32(Attribute("NumAñosServicio")); }
            set { Attribute("NumAñosServicio", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public decimal UltimoSueldoMensOrd
        {
            get { return Convert.ToDecimal(Attribute("UltimoSueldoMensOrd")); }
            set { Attribute("UltimoSueldoMensOrd", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal IngresoAcumulable
        {
            get { return Convert.ToDecimal(Attribute("IngresoAcumulable")); }
            set { Attribute("IngresoAcumulable", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal IngresoNoAcumulable
        {
            get { return Convert.ToDecimal(Attribute("IngresoNoAcumulable")); }
            set { Attribute("IngresoNoAcumulable", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }
    }

    public class Nomina12JubilacionPensionRetiro : ElementCFDI
    {
        /// <summary>
        /// All three payment amounts are registered with AddConditionalNumAttribute.
        /// IngresoAcumulable and IngresoNoAcumulable are not registered.
        /// </summary>
        public Nomina12JubilacionPensionRetiro()
        {
            Id = "JubilacionPensionRetiro";
            Prefix = "nomina12";
            AddConditionalNumAttribute("TotalUnaExhibicion");
            AddConditionalNumAttribute("TotalParcialidad");
            AddConditionalNumAttribute("MontoDiario");
        }

        public decimal TotalUnaExhibicion
        {
            get { return Convert.ToDecimal(Attribute("TotalUnaExhibicion")); }
            set { Attribute("TotalUnaExhibicion", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal TotalParcialidad
        {
            get { return Convert.ToDecimal(Attribute("TotalParcialidad")); }
            set { Attribute("TotalParcialidad", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal MontoDiario
        {
            get { return Convert.ToDecimal(Attribute("MontoDiario")); }
            set { Attribute("MontoDiario", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal IngresoAcumulable
        {
            get { return Convert.ToDecimal(Attribute("IngresoAcumulable")); }
            set { Attribute("IngresoAcumulable", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal IngresoNoAcumulable
        {
            get { return Convert.ToDecimal(Attribute("IngresoNoAcumulable")); }
            set { Attribute("IngresoNoAcumulable", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }
    }

    /// <summary>
    /// One entry of Percepciones.Conceptos. It may hold a single AccionesOTitulos child and a list
    /// of HorasExtra.
    /// </summary>
    public class Nomina12Percepcion : ElementCFDI
    {
        public Nomina12Percepcion()
        {
            Id = "Percepcion";
            Prefix = "nomina12";
        }

        public String TipoPercepcion
        {
            get { return (String)Attribute("TipoPercepcion"); }
            set { Attribute("TipoPercepcion", value); }
        }

        public String Clave
        {
            get { return (String)Attribute("Clave"); }
            set { Attribute("Clave", value); }
        }

        public String Concepto
        {
            get { return (String)Attribute("Concepto"); }
            set { Attribute("Concepto", value); }
        }

        public decimal ImporteGravado
        {
            get { return Convert.ToDecimal(Attribute("ImporteGravado")); }
            set { Attribute("ImporteGravado", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal ImporteExento
        {
            get { return Convert.ToDecimal(Attribute("ImporteExento")); }
            set { Attribute("ImporteExento", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Stored with Child under AccionesOTitulos. When loaded, it resolves to
        /// Nomina12AccionesOTitulos by the name lookup in Cargar.
        /// </summary>
        public Nomina12AccionesOTitulos AccionesOTitulos
        {
            get { return (Nomina12AccionesOTitulos)Child("AccionesOTitulos"); }
            set { Child("AccionesOTitulos", value); }
        }

        /// <summary>
        /// A new ElementList over this element is built on each get.
        /// </summary>
        public ElementList<Nomina12HorasExtra> HorasExtra
        {
            get { return new ElementList<Nomina12HorasExtra>(this); }
        }
    }

    /// <summary>
    /// One entry of Deducciones.Conceptos, holding its type, key, description and a two-decimal
    /// amount.
    /// </summary>
    public class Nomina12Deduccion : ElementCFDI
    {
        public Nomina12Deduccion()
        {
            Id = "Deduccion";
            Prefix = "nomina12";
        }

        public String TipoDeduccion
        {
            get { return (String)Attribute("TipoDeduccion"); }
            set { Attribute("TipoDeduccion", value); }
        }

        public String Clave
        {
            get { return (String)Attribute("Clave"); }
            set { Attribute("Clave", value); }
        }

        public String Concepto
        {
            get { return (String)Attribute("Concepto"); }
            set { Attribute("Concepto", value); }
        }

        public decimal Importe
        {
            get { return Convert.ToDecimal(Attribute("Importe")); }
            set { Attribute("Importe", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }
    }

    public class Nomina12HorasExtra : ElementCFDI
    {
        public Nomina12HorasExtra()
        {
            Id = "HorasExtra";
            Prefix = "nomina12";
        }

        /// <summary>
        /// Integer attributes are written with the invariant culture, so 3 is stored as 3 with no
        /// decimals.
        /// </summary>
        public int Dias
        {
            get { return Convert.ToInt32(Attribute("Dias")); }
            set { Attribute("Dias", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public String TipoHoras
        {
            get { return (String)Attribute("TipoHoras"); }
            set { Attribute("TipoHoras", value); }
        }

        /// <summary>
        /// The property _HorasExtra maps to the attribute named HorasExtra, without the underscore.
        /// </summary>
        public int _HorasExtra
        {
            get { return Convert.ToInt32(Attribute("HorasExtra")); }
            set { Attribute("HorasExtra", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public decimal ImportePagado
        {
            get { return Convert.ToDecimal(Attribute("ImportePagado")); }
            set { Attribute("ImportePagado", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }
    }

    public class Nomina12AccionesOTitulos : ElementCFDI
    {
        public Nomina12AccionesOTitulos()
        {
            Id = "AccionesOTitulos";
            Prefix = "nomina12";
        }

        /// <summary>
        /// Share values keep six decimals and always show all six. For example, 12.5 becomes
        /// 12.500000, and 0.0000005 rounds to even as 0.000000.
        /// </summary>
        public decimal ValorMercado
        {
            get { return Convert.ToDecimal(Attribute("ValorMercado")); }
            set { Attribute("ValorMercado", Math.Round(value, 6).ToString("0.000000", CultureInfo.InvariantCulture)); }
        }

        public decimal PrecioAlOtorgarse
        {
            get { return Convert.ToDecimal(Attribute("PrecioAlOtorgarse")); }
            set { Attribute("PrecioAlOtorgarse", Math.Round(value, 6).ToString("0.000000", CultureInfo.InvariantCulture)); }
        }
    }

    public class Nomina12Deducciones : ElementCFDI
    {
        /// <summary>
        /// Registers both totals with AddConditionalNumAttribute when the element is created,
        /// before any value is set.
        /// </summary>
        public Nomina12Deducciones()
        {
            Id = "Deducciones";
            Prefix = "nomina12";
            AddConditionalNumAttribute("TotalOtrasDeducciones");
            AddConditionalNumAttribute("TotalImpuestosRetenidos");
        }

        public decimal TotalOtrasDeducciones
        {
            get { return Convert.ToDecimal(Attribute("TotalOtrasDeducciones")); }
            set { Attribute("TotalOtrasDeducciones", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        public decimal TotalImpuestosRetenidos
        {
            get { return Convert.ToDecimal(Attribute("TotalImpuestosRetenidos")); }
            set { Attribute("TotalImpuestosRetenidos", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Returns a fresh list wrapper over this element on every access.
        /// </summary>
        public ElementList<Nomina12Deduccion>
            Conceptos
        {
            get { return new ElementList<Nomina12Deduccion>(this); }
        }
    }

    public class Nomina12OtrosPagos : ElementCFDI
    {
        public Nomina12OtrosPagos()
        {
            Id = "OtrosPagos";
            Prefix = "nomina12";
        }

        /// <summary>
        /// The list property is named _OtrosPagos, and each get wraps this element as a new
        /// ElementList of Nomina12OtroPago.
        /// </summary>
        public ElementList<Nomina12OtroPago> _OtrosPagos
        {
            get { return new ElementList<Nomina12OtroPago>(this); }
        }
    }

    public class Nomina12OtroPago : ElementCFDI
    {
        public Nomina12OtroPago()
        {
            Id = "OtroPago";
            Prefix = "nomina12";
        }

        /// <summary>
        /// TipoOtroPago, Clave and Concepto are stored as given, with no check.
        /// </summary>
        public String TipoOtroPago
        {
            get { return (String)Attribute("TipoOtroPago"); }
            set { Attribute("TipoOtroPago", value); }
        }

        public String Clave
        {
            get { return (String)Attribute("Clave"); }
            set { Attribute("Clave", value); }
        }

        public String Concepto
        {
            get { return (String)Attribute("Concepto"); }
            set { Attribute("Concepto", value); }
        }

        public decimal Importe
        {
            get { return Convert.ToDecimal(Attribute("Importe")); }
            set { Attribute("Importe", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// SubsidioAlEmpleo and CompensacionSaldosAFavor are independent children. Nothing here
        /// prevents both from being set at once.
        /// </summary>
        public Nomina12SubsidioAlEmpleo SubsidioAlEmpleo
        {
            get { return (Nomina12SubsidioAlEmpleo)Child("SubsidioAlEmpleo"); }
            set { Child("SubsidioAlEmpleo", value); }
        }

        public Nomina12CompensacionSaldosAFavor CompensacionSaldosAFavor
        {
            get { return (Nomina12CompensacionSaldosAFavor)Child("CompensacionSaldosAFavor"); }
            set { Child("CompensacionSaldosAFavor", value); }
        }
    }

    public class Nomina12CompensacionSaldosAFavor : ElementCFDI
    {
        public Nomina12CompensacionSaldosAFavor()
        {
            Id = "CompensacionSaldosAFavor";
            Prefix = "nomina12";
        }

        public decimal SaldoAFavor
        {
            get { return Convert.ToDecimal(Attribute("SaldoAFavor")); }
            set { Attribute("SaldoAFavor", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// The year is stored as a plain invariant integer, so a value such as 2.5 in the source
        /// makes the getter throw.
        /// </summary>
        public int Año
        {
            get { return Convert.ToInt32(Attribute("Año")); }
            set { Attribute("Año", value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Rounded to two decimals with banker's rounding, like the other amounts.
        /// </summary>
        public decimal RemanenteSalFav
        {
            get { return Convert.ToDecimal(Attribute("RemanenteSalFav")); }
            set { Attribute("RemanenteSalFav", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }
    }

    public class Nomina12SubsidioAlEmpleo : ElementCFDI
    {
        public Nomina12SubsidioAlEmpleo()
        {
            Id = "SubsidioAlEmpleo";
            Prefix = "nomina12";
        }

        /// <summary>
        /// The only amount in this element, rounded to two decimals.
        /// </summary>
        public decimal SubsidioCausado
        {
            get { return Convert.ToDecimal(Attribute("SubsidioCausado")); }
            set { Attribute("SubsidioCausado", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }
    }

    public class Nomina12Incapacidades : ElementCFDI
    {
        public Nomina12Incapacidades()
        {
            Id = "Incapacidades";
            Prefix = "nomina12";
        }

        /// <summary>
        /// The list property is named _Incapacidades and wraps this element as a new ElementList of
        /// Nomina12Incapacidad on each get.
        /// </summary>
        public ElementList<Nomina12Incapacidad> _Incapacidades
        {
            get { return new ElementList<Nomina12Incapacidad>(this); }
        }
    }

    public class Nomina12Incapacidad : ElementCFDI
    {
        public Nomina12Incapacidad()
        {
            Id = "Incapacidad";
            Prefix = "nomina12";
        }

        /// <summary>
        /// A whole number of days, written with invariant digits.
        /// </summary>
        public int DiasIncapacidad
        {
            get { return Convert.ToInt32(Attribute("DiasIncapacidad")); }
            set { Attribute("DiasIncapacidad", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public String TipoIncapacidad
        {
            get { return (String)Attribute("TipoIncapacidad"); }
            set { Attribute("TipoIncapacidad", value); }
        }

        public decimal ImporteMonetario
        {
            get { return Convert.ToDecimal(Attribute("ImporteMonetario")); }
            set { Attribute("ImporteMonetario", Math.Round(value, 2).ToString("#0.00", CultureInfo.InvariantCulture)); }
        }
    }

    public class Nomina12SubContratacion : ElementCFDI
    {
        public Nomina12SubContratacion()
        {
            Prefix = "nomina12";
            Id = "SubContratacion";
        }

        public String RfcLabora
        {
            get { return (String)Attribute("RfcLabora"); }
            set { Attribute("RfcLabora", value); }
        }

        /// <summary>
        /// The percentage keeps three decimals with banker's rounding. So 33.3335 becomes 33.334,
        /// and 50 becomes 50.000.
        /// </summary>
        public decimal PorcentajeTiempo
        {
            get
            {
                return Convert.ToDecimal(Attribute("PorcentajeTiempo"));
            }
            set
            {
                Attribute("PorcentajeTiempo", Math.Round(value, 3).ToString("#0.000", CultureInfo.InvariantCulture));
            }
        }

    }

    public class Nomina12Emisor : ElementCFDI
    {
        public Nomina12Emisor()
        {
            Prefix = "nomina12";
            Id = "Emisor";
        }

        public String Curp
        {
            get { return (String)Attribute("Curp"); }
            set { Attribute("Curp", value); }
        }

        public string RegistroPatronal
        {
            get { return (string)Attribute("RegistroPatronal"); }
            set { Attribute("RegistroPatronal", value); }
        }
        public string RfcPatronOrigen
        {
            get { return (string)Attribute("RfcPatronOrigen"); }
            set { Attribute("RfcPatronOrigen", value); }
        }

        /// <summary>
        /// The getter casts to Nomina12EntidadSNCF, which is the class Cargar looks up for an
        /// EntidadSNCF element.
        /// </summary>
        public Nomina12EntidadSNCF EntidadSNCF
        {
            get { return (Nomina12EntidadSNCF)Child("EntidadSNCF"); }
            set { Child("EntidadSNCF", value); }
        }
        /// <summary>
        /// Only RegistroPatronal is pruned when blank, in place as in Nomina12Receptor.XML(). Curp
        /// and RfcPatronOrigen are passed on even when empty.
        /// </summary>
        public override string XML()
        {
            if (Attributes.ContainsKey("RegistroPatronal"))
            {
                if (String.IsNullOrWhiteSpace(Attributes["RegistroPatronal"])) Attributes.Remove("RegistroPatronal");
            }
            return base.XML();
        }

    }
}
