/*
 * Builds the notarios publicos complement as a tree of elements whose fields live as strings in
 * Attributes and whose sub-elements live in Childs under fixed keys. init creates the five fixed
 * children that the typed properties later cast back, so each constructor calls it before anything
 * else. The xPathNode constructor reads an existing complement with XPath queries. Every element
 * child of DescInmuebles becomes a DescInmueble, and operation and notary attributes are parsed
 * into typed properties. For seller and buyer, either the co-ownership list or the single-person
 * fields are filled. getAtt reads one attribute and maps absence to null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace talnoza.cfdi.v33.complementos
{
	public class NotariosPublicos : Complemento
	{
		private void init()
		{
			// Adds the "Version" attribute, then one child per section under the keys that the
			// five properties below look up. Renaming a key here breaks the matching property.
			Attributes.Add("Version", "1.0");

			// Prefix and Id are set here for three of the children; DatosOperacion and
			// DatosNotario take theirs from their own constructors.
			DescInmuebles _desc = new DescInmuebles();
			_desc.Prefix = "notariospublicos";
			_desc.Id = "DescInmuebles";

			DatosOperacion _dos = new DatosOperacion();

			DatosNotario _dno = new DatosNotario();

			DatosEnajenante _den = new DatosEnajenante();
			_den.Prefix = "notariospublicos";
			_den.Id = "DatosEnajenante";
			
			DatosAdquiriente _dad = new DatosAdquiriente();
			_dad.Prefix = "notariospublicos";
			_dad.Id = "DatosAdquiriente";

			Childs.Add("DescInmuebles", _desc);
			Childs.Add("DatosOperacion", _dos);
			Childs.Add("DatosNotario", _dno);
			Childs.Add("DatosEnajenante", _den);
			Childs.Add("DatosAdquiriente", _dad);
		}

		/// <summary>
		/// Passes the fixed Id, prefix, namespace URI and schema URL to the Complemento
		/// constructor; init then adds the sections.
		/// </summary>
		public NotariosPublicos():base("NotariosPublicos", "notariospublicos", "http://www.sat.gob.mx/notariospublicos", "http://www.sat.gob.mx/sitio_internet/cfd/notariospublicos/notariospublicos.xsd")
		{
			init();
		}

		public NotariosPublicos(xPathNode node) : base("NotariosPublicos", "notariospublicos", "http://www.sat.gob.mx/notariospublicos", "http://www.sat.gob.mx/sitio_internet/cfd/notariospublicos/notariospublicos.xsd")
		{
			init();

			// Paths are relative to node.Navigator, which must sit on the element that contains
			// notariospublicos:NotariosPublicos. The prefix must also be declared in
			// node.NameSpaceManager for the query to resolve.
			XPathNodeIterator descInmuebles = node.Navigator.Select(@"notariospublicos:NotariosPublicos/notariospublicos:DescInmuebles", node.NameSpaceManager);
			if (descInmuebles.Count != 0)
			{
				foreach (XPathNavigator i in descInmuebles)
				{
					// The cast needs a navigator built over an XmlDocument, so that
					// UnderlyingObject is the XmlElement itself. A navigator over any other source
					// would not yield an XmlElement here.
					XmlElement descInmueblesElement = (XmlElement)i.UnderlyingObject;
					// Only element children are read; comment and whitespace nodes are skipped.
					foreach (XmlElement inmueble in descInmueblesElement.ChildNodes.OfType<XmlElement>())
					{
						// Each element child becomes a DescInmueble whatever its name. An
						// attribute it lacks, such as NoInterior, is left null because getAtt
						// returns null.
						DescInmueble descInmueble = new DescInmueble();
						descInmueble.TipoInmueble = getAtt(inmueble, "TipoInmueble");
						descInmueble.Calle = getAtt(inmueble, "Calle");
						descInmueble.NoExterior = getAtt(inmueble, "NoExterior");
						descInmueble.NoInterior = getAtt(inmueble, "NoInterior");
						descInmueble.Colonia = getAtt(inmueble, "Colonia");
						descInmueble.Localidad = getAtt(inmueble, "Localidad");
						descInmueble.Referencia = getAtt(inmueble, "Referencia");
						descInmueble.Municipio = getAtt(inmueble, "Municipio");
						descInmueble.Estado = getAtt(inmueble, "Estado");
						descInmueble.CodigoPostal = getAtt(inmueble, "CodigoPostal");
						descInmueble.Pais = getAtt(inmueble, "Pais");
						// Added in document order, each under its own Guid key.
						descinmuebles.Agregar(descInmueble);
					}
				}
			}

			// int.Parse throws FormatException for non-integer text and ArgumentNullException for
			// null. So a missing or malformed NumInstrumentoNotarial, if getValue yields null or
			// such text, makes the whole constructor throw.
			datosoperacion.NumInstrumentoNotarial = int.Parse(node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosOperacion/@NumInstrumentoNotarial"));
			// DateTime.Parse uses the current culture; the setter then keeps only the date part,
			// as yyyy-MM-dd.
			datosoperacion.FechaInstNotarial = DateTime.Parse(node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosOperacion/@FechaInstNotarial"));
			// Parsed with the invariant culture, so "1500.50" reads as 1500.50 and null text
			// becomes 0. The setter then re-stores the value in the current culture's format.
			datosoperacion.MontoOperacion = Convert.ToDecimal(node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosOperacion/@MontoOperacion"), CultureInfo.InvariantCulture);
			datosoperacion.Subtotal = Convert.ToDecimal(node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosOperacion/@Subtotal"), CultureInfo.InvariantCulture);
			datosoperacion.IVA = Convert.ToDecimal(node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosOperacion/@IVA"), CultureInfo.InvariantCulture);

			datosnotario.CURP = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosNotario/@CURP");
			// NumNotaria follows the same int.Parse rules as NumInstrumentoNotarial. The three
			// text fields are copied exactly as getValue returns them.
			datosnotario.NumNotaria = int.Parse(node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosNotario/@NumNotaria"));
			datosnotario.EntidadFederativa = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosNotario/@EntidadFederativa");
			datosnotario.Adscripcion = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosNotario/@Adscripcion");


			// A DatosEnajenantesCopSC element decides the branch. When present, each of its
			// element children becomes one co-owner, with Porcentaje kept as text. When absent,
			// the single-seller fields are read instead.
			XPathNodeIterator datosEnajenantesCopSC = node.Navigator.Select(@"notariospublicos:NotariosPublicos/notariospublicos:DatosEnajenante/notariospublicos:DatosEnajenantesCopSC", node.NameSpaceManager);
			if (datosEnajenantesCopSC.Count != 0)
			{
				foreach (XPathNavigator i in datosEnajenantesCopSC)
				{
					XmlElement datosEnajenantesCopSCElement = (XmlElement)i.UnderlyingObject;
					foreach (XmlElement enajenante in datosEnajenantesCopSCElement.ChildNodes.OfType<XmlElement>())
					{
						DatosEnajenanteCopSC descEnajenante = new DatosEnajenanteCopSC();
						descEnajenante.Nombre = getAtt(enajenante, "Nombre");
						descEnajenante.ApellidoPaterno = getAtt(enajenante, "ApellidoPaterno");
						descEnajenante.ApellidoMaterno = getAtt(enajenante, "ApellidoMaterno");
						descEnajenante.RFC = getAtt(enajenante, "RFC");
						descEnajenante.CURP = getAtt(enajenante, "CURP");
						descEnajenante.Porcentaje = getAtt(enajenante, "Porcentaje");
						
						// Appended to the list child that DatosEnajenante created in its
						// constructor.
						datosenajenante.DatosEnajenantesCopSC.addDatosEnajenanteCopSC(descEnajenante);
					}
				}
			}
			else
			{
				// Runs only when no co-ownership element was found; the co-ownership child then
				// stays as DatosEnajenante created it.
				datosenajenante.DatosUnEnajenante.Nombre = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosEnajenante/notariospublicos:DatosUnEnajenante/@Nombre");
				datosenajenante.DatosUnEnajenante.ApellidoPaterno = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosEnajenante/notariospublicos:DatosUnEnajenante/@ApellidoPaterno");
				datosenajenante.DatosUnEnajenante.ApellidoMaterno = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosEnajenante/notariospublicos:DatosUnEnajenante/@ApellidoMaterno");
				datosenajenante.DatosUnEnajenante.RFC = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosEnajenante/notariospublicos:DatosUnEnajenante/@RFC");
				datosenajenante.DatosUnEnajenante.CURP = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosEnajenante/notariospublicos:DatosUnEnajenante/@CURP");
			}
			// Read in either branch, since CoproSocConyugalE is an attribute of DatosEnajenante
			// itself.
			datosenajenante.CoproSocConyugalE = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosEnajenante/@CoproSocConyugalE");

			// Mirrors the seller logic for the buyer, using the DatosAdquiriente paths and its
			// datosAdquirientesCopSC and datosUnAdquiriente children.
			XPathNodeIterator datosAdquirientesCopSC = node.Navigator.Select(@"notariospublicos:NotariosPublicos/notariospublicos:DatosAdquiriente/notariospublicos:DatosAdquirientesCopSC", node.NameSpaceManager);
			if (datosAdquirientesCopSC.Count != 0)
			{
				foreach (XPathNavigator i in datosAdquirientesCopSC)
				{
					XmlElement datosAdquirientesCopSCElement = (XmlElement)i.UnderlyingObject;
					foreach (XmlElement adquiriente in datosAdquirientesCopSCElement.ChildNodes.OfType<XmlElement>())
					{
						DatosAdquirienteCopSC descAdquiriente = new DatosAdquirienteCopSC();
						descAdquiriente.Nombre = getAtt(adquiriente, "Nombre");
						descAdquiriente.ApellidoPaterno = getAtt(adquiriente, "ApellidoPaterno");
						descAdquiriente.ApellidoMaterno = getAtt(adquiriente, "ApellidoMaterno");
						descAdquiriente.RFC = getAtt(adquiriente, "RFC");
						descAdquiriente.CURP = getAtt(adquiriente, "CURP");
						descAdquiriente.Porcentaje = getAtt(adquiriente, "Porcentaje");
						
						datosadquiriente.datosAdquirientesCopSC.addDatosAdquirienteCopSC(descAdquiriente);
					}
				}
			}
			else
			{
				datosadquiriente.datosUnAdquiriente.Nombre = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosAdquiriente/notariospublicos:DatosUnAdquiriente/@Nombre");
				datosadquiriente.datosUnAdquiriente.ApellidoPaterno = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosAdquiriente/notariospublicos:DatosUnAdquiriente/@ApellidoPaterno");
				datosadquiriente.datosUnAdquiriente.ApellidoMaterno = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosAdquiriente/notariospublicos:DatosUnAdquiriente/@ApellidoMaterno");
				datosadquiriente.datosUnAdquiriente.RFC = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosAdquiriente/notariospublicos:DatosUnAdquiriente/@RFC");
				datosadquiriente.datosUnAdquiriente.CURP = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosAdquiriente/notariospublicos:DatosUnAdquiriente/@CURP");

			}
			datosadquiriente.CoproSocConyugalE = node.getValue("notariospublicos:NotariosPublicos/notariospublicos:DatosAdquiriente/@CoproSocConyugalE");


		}
		/// <summary>
		/// The XmlAttributeCollection name indexer returns null for an absent attribute, so .Value
		/// throws NullReferenceException, which the catch turns into null. Names match exactly and
		/// case-sensitively.
		/// </summary>
		private string getAtt(XmlElement element, string attname)
		{
			string att;
			try
			{
				att = element.Attributes[attname].Value;
				return att;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Descripción de los Inmuebles Objeto de la Enajenación
		/// </summary>
		public DescInmuebles descinmuebles
		{
			get
			{
				// Casts the child stored under "DescInmuebles". The setter replaces that child,
				// dropping any inmuebles added to the old one.
				return (DescInmuebles)Childs["DescInmuebles"];
			}
			set
			{
				Childs["DescInmuebles"] = value;
			}
		}

		/// <summary>
		/// Datos de la operación
		/// </summary>
		public DatosOperacion datosoperacion
		{
			get
			{
				// The getter casts, so storing an object of another type under this key makes it
				// throw InvalidCastException.
				return (DatosOperacion)Childs["DatosOperacion"];
			}
			set
			{
				Childs["DatosOperacion"] = value;
			}

		}

		/// <summary>
		/// Datos de la Notaria
		/// </summary>
		public DatosNotario datosnotario
		{
			get
			{
				return (DatosNotario)Childs["DatosNotario"];
			}
			set
			{
				Childs["DatosNotario"] = value;
			}

		}

		/// <summary>
		/// Datos del Enajenante
		/// </summary>
		public DatosEnajenante datosenajenante
		{
			get
			{
				// Replacing this child also replaces the single-seller and co-ownership children
				// that live inside it.
				return (DatosEnajenante)Childs["DatosEnajenante"];
			}
			set
			{
				Childs["DatosEnajenante"] = value;
			}


		}

		/// <summary>
		/// Datos del Adquiriente
		/// </summary>
		public DatosAdquiriente datosadquiriente
		{
			get
			{
				// Returns the child created in init, whose co-ownership list or single buyer the
				// xPathNode constructor fills.
				return (DatosAdquiriente)Childs["DatosAdquiriente"];
			}
			set
			{
				Childs["DatosAdquiriente"] = value;
			}


		}



	}

	/// <summary>
	/// Descripción de los Inmuebles Objeto de la Enajenación
	/// </summary>
	public class DescInmuebles : ElementCFDI
	{
		public DescInmuebles()
		{
			Prefix = "notariospublicos";
			Id = "DescInmuebles";
		}

		/// <summary>
		/// Agrega un inmueble a la enajenación
		/// </summary>
		/// <param name="obj"></param>
		public void Agregar(DescInmueble obj)
		{
			// Format "N" gives 32 hex digits with no hyphens, and a fresh Guid per call keeps the
			// keys distinct.
			string _id = Guid.NewGuid().ToString("N");
			Childs.Add(_id, obj);
		}

		/// <summary>
		/// Obtiene los inmuebles objeto de la enajenación
		/// </summary>
		public IEnumerable<ElementCFDI> Inmuebles
		{
			get
			{
				// Returns every child typed as ElementCFDI; callers cast to DescInmueble to reach
				// the address properties.
				return Childs.Values;
			}
		}

	}

	/// <summary>
	/// Inmueble objetos de la Enajenación
	/// </summary>
	public class DescInmueble : ElementCFDI
	{
		/// <summary>
		/// Constructor de la clase
		/// </summary>
		public DescInmueble()
		{
			Prefix = "notariospublicos";
			Id = "DescInmueble";
			// All eleven keys start null. The xPathNode constructor overwrites each one, writing
			// null for attributes the source element lacks.
			Attributes.Add("TipoInmueble", null);
			Attributes.Add("Calle", null);
			Attributes.Add("NoExterior", null);
			Attributes.Add("NoInterior", null);
			Attributes.Add("Colonia", null);
			Attributes.Add("Localidad", null);
			Attributes.Add("Referencia", null);
			Attributes.Add("Municipio", null);
			Attributes.Add("Estado", null);
			Attributes.Add("Pais", null);
			Attributes.Add("CodigoPostal", null);
		}
		
		/// <summary>
		/// Tipo de Inmueble
		/// </summary>
		public string TipoInmueble
		{
			get
			{
				return Attributes["TipoInmueble"];
			}
			set
			{
				Attributes["TipoInmueble"] = value;
			}
		}

		/// <summary>
		/// Calle del Inmueble
		/// </summary>
		public string Calle
		{
			get
			{
				return Attributes["Calle"];
			}
			set
			{
				Attributes["Calle"] = value;
			}
		}


		/// <summary>
		/// Número del Exterior
		/// </summary>
		public string NoExterior
		{
			get
			{
				return Attributes["NoExterior"];
			}
			set
			{
				Attributes["NoExterior"] = value;
			}
		}

		/// <summary>
		/// Número Interior
		/// </summary>
		public string NoInterior
		{
			get
			{
				return Attributes["NoInterior"];
			}
			set
			{
				Attributes["NoInterior"] = value;
			}
		}

		/// <summary>
		/// Colonia 
		/// </summary>
		public string Colonia
		{
			get
			{
				return Attributes["Colonia"];
			}
			set
			{
				Attributes["Colonia"] = value;
			}
		}

		/// <summary>
		/// Localidad
		/// </summary>
		public string Localidad
		{
			get
			{
				return Attributes["Localidad"];
			}
			set
			{
				Attributes["Localidad"] = value;
			}
		}

		/// <summary>
		/// Referencia
		/// </summary>
		public string Referencia
		{
			get
			{
				return Attributes["Referencia"];
			}
			set
			{
				Attributes["Referencia"] = value;
			}
		}

		/// <summary>
		/// Municipio
		/// </summary>
		public string Municipio
		{
			get
			{
				return Attributes["Municipio"];
			}
			set
			{
				Attributes["Municipio"] = value;
			}
		}

		/// <summary>
		/// Estado
		/// </summary>
		public string Estado
		{
			get
			{
				return Attributes["Estado"];
			}
			set
			{
				Attributes["Estado"] = value;
			}
		}
				
		/// <summary>
		/// País
		/// </summary>
		public string Pais
		{
			get
			{
				return Attributes["Pais"];
			}
			set
			{
				Attributes["Pais"] = value;
			}
		}

		/// <summary>
		/// Código Postal
		/// </summary>
		public string CodigoPostal
		{
			get
			{
				return Attributes["CodigoPostal"];
			}
			set
			{
				Attributes["CodigoPostal"] = value;
			}
		}

		public override string ToString()
		{
			// Joins six fields with single spaces. Concatenation turns a null field into an empty
			// string, so a missing Colonia leaves two spaces together. NoInterior, Localidad,
			// Referencia, Estado and Pais are left out.
			return this.TipoInmueble + " " + this.Calle + " " + this.NoExterior + " " + this.Colonia + " " + this.Municipio + " " + this.CodigoPostal;
		}

	}

	/// <summary>
	/// Datos de la Operación
	/// </summary>
	public class DatosOperacion : ElementCFDI
	{
		/// <summary>
		/// Constructor de la clase
		/// </summary>
		public DatosOperacion()
		{
			Prefix = "notariospublicos";
			Id = "DatosOperacion";
			// All five keys start null, and each getter below handles null: integers and decimals
			// read as 0, the date as DateTime.MinValue.
			Attributes.Add("NumInstrumentoNotarial", null);
			Attributes.Add("FechaInstNotarial", null);
			Attributes.Add("MontoOperacion", null);
			Attributes.Add("Subtotal", null);
			Attributes.Add("IVA", null);
		}

		/// <summary>
		/// Número del Instrumento Notarial
		/// </summary>
		public int NumInstrumentoNotarial
		{
			get
			{
				return Convert.ToInt32(Attributes["NumInstrumentoNotarial"]);
			}
			set
			{
				Attributes["NumInstrumentoNotarial"] = value.ToString();
			}
		}

		/// <summary>
		/// Fecha del instrumento notarial
		/// </summary>
		public DateTime FechaInstNotarial
		{
			get
			{
				return Convert.ToDateTime(Attributes["FechaInstNotarial"]);
			}
			set
			{
				// Only the date part is stored, so a value with a time of day reads back at
				// midnight through Convert.ToDateTime.
				Attributes["FechaInstNotarial"] = value.ToString("yyyy-MM-dd");
			}
		}

		/// <summary>
		/// Monto de la Operación
		/// </summary>
		public decimal MontoOperacion
		{
			get
			{
				// Null reads as 0. Otherwise the text is parsed with the current culture, the same
				// culture the setter writes with, so a value written and read on one machine
				// round-trips.
				return (Attributes["MontoOperacion"] == null ? 0 : Convert.ToDecimal(Attributes["MontoOperacion"]));
			}
			set
			{
				Attributes["MontoOperacion"] = value.ToString();
			}
		}

		/// <summary>
		/// Subtotal
		/// </summary>
		public decimal Subtotal
		{
			get
			{
				return (Attributes["Subtotal"] == null ? 0 : Convert.ToDecimal(Attributes["Subtotal"]));
			}
			set
			{
				Attributes["Subtotal"] = value.ToString();
			}
		}

		/// <summary>
		/// IVA
		/// </summary>
		public decimal IVA
		{
			get
			{
				return (Attributes["IVA"] == null ? 0 : Convert.ToDecimal(Attributes["IVA"]));
			}
			set
			{
				Attributes["IVA"] = value.ToString();
			}
		}

	}

	/// <summary>
	/// Datos del Notario
	/// </summary>
	public class DatosNotario : ElementCFDI
	{
		/// <summary>
		/// Constructor de la clase
		/// </summary>
		public DatosNotario()
		{
			Prefix = "notariospublicos";
			Id = "DatosNotario";
			Attributes.Add("CURP", null);
			Attributes.Add("NumNotaria", null);
			Attributes.Add("EntidadFederativa", null);
			Attributes.Add("Adscripcion", null);
		}


		/// <summary>
		/// CURP del notario
		/// </summary>
		public string CURP
		{
			get
			{
				return Attributes["CURP"];
			}
			set
			{
				Attributes["CURP"] = value;
			}
		}

		/// <summary>
		/// Número de la notaria
		/// </summary>
		public int NumNotaria
		{
			get
			{
				// A null entry converts to 0; non-integer text throws FormatException.
				return Convert.ToInt32(Attributes["NumNotaria"]);
			}
			set
			{
				Attributes["NumNotaria"] = value.ToString();
			}
		}

		/// <summary>
		/// Entidad federativa de la notaria
		/// </summary>
		public string EntidadFederativa
		{
			get
			{
				return Attributes["EntidadFederativa"];
			}
			set
			{
				Attributes["EntidadFederativa"] = value;
			}
		}

		/// <summary>
		/// Adscripción del Notario
		/// </summary>
		public string Adscripcion
		{
			get
			{
				return Attributes["Adscripcion"];
			}
			set
			{
				Attributes["Adscripcion"] = value;
			}
		}
	}

	/// <summary>
	/// Datos del enajenante
	/// </summary>
	public class DatosEnajenante : ElementCFDI
	{
		/// <summary>
		/// Constructor de la clase
		/// </summary>
		public DatosEnajenante()
		{
			Prefix = "notariospublicos";
			Id = "DatosEnajenante";
			// Both the single-seller and the co-ownership children are created up front, so the
			// xPathNode constructor can fill either without creating it. The one it does not fill
			// keeps its initial state.
			Attributes.Add("CoproSocConyugalE", null);
			DatosUnEnajenante _unaDatos = new DatosUnEnajenante();
			DatosEnajenantesCopSC _copDatos = new DatosEnajenantesCopSC();
			_copDatos.Prefix = "notariospublicos";
			_copDatos.Id = "DatosEnajenantesCopSC";
			Childs.Add("DatosUnEnajenante", _unaDatos);
			Childs.Add("DatosEnajenantesCopSC", _copDatos);
		}

		/// <summary>
		/// Copropiedad con el Cónyugue
		/// </summary>
		public string CoproSocConyugalE
		{
			get
			{
				return Attributes["CoproSocConyugalE"];
			}
			set
			{
				Attributes["CoproSocConyugalE"] = value;
			}
		}

		/// <summary>
		/// Un Enajenante
		/// </summary>
		public DatosUnEnajenante DatosUnEnajenante
		{
			get
			{
				// Casts the child under "DatosUnEnajenante". The setter swaps that child and
				// leaves the co-ownership child in place.
				return (DatosUnEnajenante)Childs["DatosUnEnajenante"];
			}
			set
			{
				Childs["DatosUnEnajenante"] = value;
			}
		}
		/// <summary>
		/// Copropiedad con sociedad Conyugal, para el enajenante
		/// </summary>
		public DatosEnajenantesCopSC DatosEnajenantesCopSC
		{
			get
			{
				// Same pattern for the co-ownership child, whose addDatosEnajenanteCopSC calls
				// collect the parsed co-owners.
				return (DatosEnajenantesCopSC)Childs["DatosEnajenantesCopSC"];
			}
			set
			{
				Childs["DatosEnajenantesCopSC"] = value;
			}
		}
	}
}
