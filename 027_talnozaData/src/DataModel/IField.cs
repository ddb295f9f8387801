using System;

namespace talnoza.Data.DataModel
{
    /// <summary>
    /// Field kinds; the numbers start at 1, so 0 is not a valid kind.
    /// </summary>
    public enum fieldTypes
    {
        Bool = 1, //todos los bools son nulos por defeccto
        Short = 2, //Short
        Int = 3, //enteros
        Long = 4, //enteros largos
        Decimal = 5, //decimal de cualquier longitud sin perdidas de decimales
        String = 6, // campo texto simple
        Binary =7, // campo multimedia para guardar archivos
        DateTime = 8, //Fecha/Hora
        Date = 9, //solo fecha
        Time = 10, //solo tiempo
        /// <summary>
        /// Stored as the referenced record's sys_pk.
        /// </summary>
        Entity = 11, //campo referencia a otra entidad
        /// <summary>
        /// Has no column of its own in a table.
        /// </summary>
        Collection = 12, //coleccion de elementos, generalmente lista de Entity
        /// <summary>
        /// Names that callers use beside the ones above: addField builds a Long field for INT8, a
        /// DateTime field for TIMESTAMP and a String field of 65535 for MEMO. No field class has
        /// the kind autoincremental (a key the engine fills), so addField builds none for it.
        /// </summary>
        autoincremental = 13,
        INT8 = 14,
        TIMESTAMP = 15,
        MEMO = 16,
    };

    public interface IField
    {
        /// <summary>
        /// Devuelve el nombre del objeto
        /// </summary>
        string name { get; }
        /// <summary>
        /// Devuelve o asigna el campo en la base de datos al que corresponde este objeto
        /// </summary>
        string field { get; }
        /// <summary>
        /// Devuelve si el campo debe ser requerido en la entidad
        /// </summary>
        bool required { get; }
        /// <summary>
        /// Devuelve si el campo tiene que tener valores únicos en la tabla
        /// </summary>
        bool unique { get; }
        /// <summary>
        /// Devuelve si el campo es de solo lectura
        /// </summary>
        bool onlyread { get; }
        /// <summary>
        /// Devuelve el tipo de campo
        /// </summary>
        fieldTypes type { get; }
        /// <summary>
        /// Resets the field's value.
        /// </summary>
        void clear();
        // Devuelve el valor actual del campo
        object getValue();
        // Devuelve el valor actual o crea el objeto si no existe. Solo diferente a getValue en el caso de Entity
        object getObject();

        /// <summary>
        /// Set when the value changes; isdirtyChange is raised each time it flips.
        /// </summary>
        Boolean isdirty { get; }
        /// <summary>
        /// Devuelve una copia del objeto
        /// </summary>
        /// <returns></returns>
        object clone();
        /// <summary>
        /// Evento que se ejecuta cuando isdirty cambia de valor
        /// </summary>
        event EventHandler<isdistyEventArgs> isdirtyChange;
        /// <summary>
        /// Función para cambiar el valor de isdirty
        /// </summary>
        /// <param name="value"></param>
        void setIsdirty(bool value);
    }
}
