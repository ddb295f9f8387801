/*
 * Base class for SAT-style catalogs whose entries are each backed by one string-keyed dictionary
 * parsed from JSON. Load reads a JSON array file, optionally keeps only items whose field matches
 * a value, and wraps each dictionary in a new T. Find then looks entries up by clave. Subclasses
 * add typed properties through GetAtt and its Bool, DateTime and SiNoOpcional variants, which map
 * absent or null attributes to null, false or No. Clave, Valor and ToString need the "clave" and
 * "valor" keys to be present.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using Devkron.Serialize;
    using Devkron.WebClient;
    using System.Reflection.Emit;

    /// <summary>
    /// Tri-state flag read by GetAttAsSiNoOpcional; Opcional is deliberately 99 so it never
    /// collides with the 0/1 pair.
    /// </summary>
    public enum SiNoOpcional
    {
        No = 0,
        Si = 1,
        Opcional = 99
    }

    /// <summary>
    /// The self-referencing constraint lets static Load and Find return the concrete subclass, and
    /// new() lets Load build an instance before it assigns the dictionary.
    /// </summary>
    public abstract class Base<T> where T : Base<T>, new()
    {
        /// <summary>
        /// Throws if the dictionary is null or lacks "clave"; Valor has the same requirement for
        /// "valor".
        /// </summary>
        public string Clave
        {
            get { return Dictionary["clave"].ToString(); }
            set { Dictionary["clave"] = value; }
        }

        public string Valor
        {
            get { return Dictionary["valor"].ToString(); }
            set { Dictionary["valor"] = value; }
        }

        // Constructor por omision
        public Base()
        {
        }

        // Constructor con parametros
        public Base(string clave, string valor)
        {
            // Only this constructor creates a dictionary; the parameterless one leaves Dictionary
            // null until Load or a caller sets it.
            Dictionary = new Dictionary<string, object>();
            Dictionary["clave"] = clave;
            Dictionary["valor"] = valor;
        }

        // Constructor de copia
        public Base(IDictionary<string, object> src)
        {
            // Keeps the caller's dictionary instance, so later changes through either reference
            // affect both.
            Dictionary = src;
        }

        // Shell del Diccionario
        public IDictionary<string, object> Dictionary { get; set; }

        // Additional
        public override string ToString()
        {
            // Algunos cat\u00E1logos no tienen clave y esto solo confunde
            if (Clave == Valor)
            {
                // For example, clave "A" and valor "A" print as "A", while clave "01" and valor
                // "Efectivo" print as "01 - Efectivo".
                return Valor;
            }

            return Clave + " - " + Valor;
        }

        // Miembros estaticos de la clase
        public static IList<T> Load(string file, string filterField = "", string filterValue = "")
        {
            List<T> lst = new List<T>();
            var json = (File.ReadAllText(file));
            // The file must hold a top-level JSON array of objects; otherwise this cast or the
            // per-item dictionary casts throw.
            var list = (IList<object>)JSON.From(json);

            foreach (var item in list)
            {
                // Whitespace or empty filterField disables filtering and every item is returned in
                // file order.
                if (!string.IsNullOrWhiteSpace(filterField))
                {
                    // Si se proporciona filtro, entonces primero verificamos que exista ese campo en particular
                    IDictionary<string, object> shell = (IDictionary<string, object>)item;
                    // Items lacking the field are dropped; a null field value compares as "" and
                    // the match is exact and case-sensitive.
                    if (shell.ContainsKey(filterField))
                    {
                        // En este punto sabemos que el campo existe por lo tanto podemos comparar su valor con el que se proporciona filtro
                        if ((shell[filterField] ?? "").ToString() == filterValue)
                        {
                            // The parsed dictionary itself becomes the entry's backing store.
                            T t = new T();
                            t.Dictionary = (IDictionary<string, object>)item;
                            lst.Add(t);
                        }
                    }
                }
                else
                {
                    T t = new T();
                    t.Dictionary = (IDictionary<string, object>)item;
                    lst.Add(t);
                }
            }

            return lst;
        }

        /// <summary>
        /// Linear scan returning the first entry whose clave matches by ordinal equality, or null
        /// when none does, including on an empty sequence.
        /// </summary>
        public static T Find(IEnumerable<T> cat, string clave)
        {
            foreach (T item in cat)
            {
                if (item.Clave == clave)
                {
                    return item;
                }
            }

            return null;
        }

        public string GetAtt(string nm)
        {
            // Missing and null values both yield null, so callers cannot tell them apart.
            if (!Dictionary.ContainsKey(nm))
            {
                return null;
            }

            if (Dictionary[nm] == null)
            {
                return null;
            }

            return Dictionary[nm].ToString();
        }

        public DateTime GetAttAsDateTime(string nm)
        {
            // A null from GetAtt becomes DateTime.MinValue; text is parsed with the current
            // culture.
            return Convert.ToDateTime(GetAtt(nm));
        }

        public bool GetAttAsBool(string nm)
        {
            // Missing or null values count as false rather than throwing.
            if (!Dictionary.ContainsKey(nm))
            {
                return false;
            }

            if (Dictionary[nm] == null)
            {
                return false;
            }

            // For example, " Yes " becomes "yes" and returns true, while "no", "" or "2" fall to
            // false.
            switch (Dictionary[nm].ToString().Trim().ToLower()) // Eliminamos espacios, convertimos a minusculas para comparar
            {
                case "s":
                case "si":
                case "sí":
                case "t":
                case "y":
                case "yes":
                case "on":
                case "1":
                case "true":
                case "v":
                case "verdadero":
                case "ok":
                    return true;

                default:
                    return false;
            }
        }

        public SiNoOpcional GetAttAsSiNoOpcional(string nm)
        {
            if (!Dictionary.ContainsKey(nm))
            {
                // Missing, null and unrecognized values all map to No; only the literal "opcional"
                // gives Opcional.
                return SiNoOpcional.No;
            }

            if (Dictionary[nm] == null)
            {
                return SiNoOpcional.No;
            }

            switch (Dictionary[nm].ToString().Trim().ToLower()) // Eliminamos espacios, convertimos a minusculas para comparar
            {
                case "s":
                case "si":
                case "sí":
                case "t":
                case "y":
                case "yes":
                case "on":
                case "1":
                case "true":
                case "v":
                case "verdadero":
                case "ok":
                    return SiNoOpcional.Si;

                case "opcional":
                    return SiNoOpcional.Opcional;

                default:
                    return SiNoOpcional.No;
            }
        }
    }
}
