using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.servicioparcial
{
    /// <summary>
    /// Establece el domicilio del inmueble de los servicios parciales de construcción prestados. Nodo hijo del complemento PARCIALES DE CONSTRUCCIÓN.
    /// </summary>
    public class Inmueble : Element
    {
        /// <summary> Tag name complete: servicioparcial:Inmueble. </summary>
        new public static string tagName { get { return "servicioparcial:Inmueble"; } }
        /// <summary> Constructs a new empty element with a tagName: servicioparcial:Inmueble. </summary>
        public Inmueble() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Inmueble(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: servicioparcial:Inmueble. </summary>
        public override void Init()
        {
            // Init runs after the dictionary constructor has loaded attributes, so the tag name is
            // fixed here and no attribute value is reset.
            this.TagName = tagName;
        }
        //***** Attributes **************************

        /// <summary> Atributo requerido para indicar la calle en la donde se encuentra el inmueble de los servicios parciales
        /// de construcción prestados. Longitud mínima de 1 caracter y máxima de 150. </summary>
        public string Calle
        {
            get
            {
                return this.GetAttribute("Calle");
            }
            set
            {
                // A null value throws a NullReferenceException here rather than the length
                // message. Length counts UTF-16 code units, so a character outside the Basic
                // Multilingual Plane counts as 2.
                if (value.Length < 1 || value.Length > 150)
                {
                    throw new System.Exception(@"El valor de Calle no es válido, la longitud máxima permitida es de 150 caracteres y mínima de 1");
                }
                this.SetAttribute("Calle", value);
            }
        }
        /// <summary> Atributo requerido para indicar el número exterior en donde se encuentra el inmueble de los servicios
        /// parciales de construcción prestados. Longitud mínima de 1 caracter y máxima de 55. </summary>
        public string NoExterior
        {
            get
            {
                return this.GetAttribute("NoExterior");
            }
            set
            {
                // Same 1 to 55 rule as Calle. An empty string throws, so the only way to leave
                // this attribute out is never to set it.
                if (value.Length < 1 || value.Length > 55)
                {
                    throw new System.Exception(@"El valor de No. Exterior no es válido, la longitud máxima permitida es de 55 caracteres y mínima de 1");
                }
                this.SetAttribute("NoExterior", value);
            }
        }
        /// <summary> Atributo condicional para indicar el número interior en donde se encuentra el inmueble de los servicios
        /// parciales de construcción prestados. Longitud mínima de 1 caracter y máxima de 30. </summary>
        public string NoInterior
        {
            get
            {
                return this.GetAttribute("NoInterior");
            }
            set
            {
                // This attribute is conditional, yet an empty string still throws. Leave it unset
                // when it does not apply instead of clearing it with "".
                if (value.Length < 1 || value.Length > 30)
                {
                    throw new System.Exception(@"El valor de No. Interior no es válido, la longitud máxima permitida es de 30 caracteres y mínima de 1");
                }
                this.SetAttribute("NoInterior", value);
            }
        }
        /// <summary> Atributo requerido para indicar la colonia en la que se encuentra el inmueble de los servicios parciales
        /// de construcción prestados. Longitud mínima de 1 caracter y máxima de 100. </summary>
        public string Colonia
        {
            get
            {
                return this.GetAttribute("Colonia");
            }
            set
            {
                if (value.Length < 1 || value.Length > 100)
                {
                    throw new System.Exception(@"El valor de Colonia no es válido, la longitud máxima permitida es de 100 caracteres y mínima de 1");
                }
                this.SetAttribute("Colonia", value);
            }
        }
        /// <summary> Atributo requerido para indicar la localidad en donde se encuentre el inmueble de los servicios
        /// parciales de construcción prestados. Longitud mínima de 1 caracter y máxima de 100. </summary>
        public string Localidad
        {
            get
            {
                return this.GetAttribute("Localidad");
            }
            set
            {
                if (value.Length < 1 || value.Length > 100)
                {
                    throw new System.Exception(@"El valor de Localidad no es válido, la longitud máxima permitida es de 100 caracteres y mínima de 1");
                }
                this.SetAttribute("Localidad", value);
            }
        }
        /// <summary> Atributo condicional para indicar alguna referencia para identificar el domicilio del inmueble
        /// de los servicios parciales de construcción prestados. Longitud mínima de 1 caracter y máxima de 100. </summary>
        public string Referencia
        {
            get
            {
                return this.GetAttribute("Referencia");
            }
            set
            {
                // Conditional like NoInterior. Leave it unset when there is no reference, because
                // "" fails the minimum length of 1.
                if (value.Length < 1 || value.Length > 100)
                {
                    throw new System.Exception(@"El valor de Referencia no es válido, la longitud máxima permitida es de 100 caracteres y mínima de 1");
                }
                this.SetAttribute("Referencia", value);
            }
        }
        /// <summary> Atributo requerido para indicar el municipio en donde se encuentre el inmueble de los servicios
        /// parciales de construcción prestados. Longitud mínima de 1 caracter y máxima de 100. </summary>
        public string Municipio
        {
            get
            {
                return this.GetAttribute("Municipio");
            }
            set
            {
                if (value.Length < 1 || value.Length > 100)
                {
                    throw new System.Exception(@"El valor de Municipio no es válido, la longitud máxima permitida es de 100 caracteres y mínima de 1");
                }
                this.SetAttribute("Municipio", value);
            }
        }
        /// <summary> Atributo requerido para indicar la clave del estado en donde se encuentre el inmueble de los servicios parciales
        /// de construcción prestados. Longitud de dos caracteres numéricos . Ejemplo: 01, 02, ... 32. </summary>
        public string Estado
        {
            get
            {
                return this.GetAttribute("Estado");
            }
            set
            {
                // Only the length is checked. "AB" or "99" are accepted even though the message
                // asks for two digits from 01 to 32.
                if (value.Length != 2 )
                {
                    throw new System.Exception(@"El valor de Estado no es válido, debe contener una longitud de 2 caracteres numéricos. Ejemplo: 01, 02, ... 32");
                }
                this.SetAttribute("Estado", value);
            }
        }
    }
}
