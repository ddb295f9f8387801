using System.Collections;
using System.Collections.Generic;
using System.Data;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;

namespace talnoza.API.DB
{
    /// <summary>
    /// Registro de datos flexible. 
    /// </summary>
    public interface IRecord : IDictionary<string, object>
    {
        /// <summary>
        /// Añade los datos de src a la propiedad Data del objeto IDataRecord actual
        /// </summary>
        /// <param name="src">Origen de datos de los datos a añadir</param>
        void AddFrom(IDictionary<string, object> src);
        /// <summary>
        /// Retorna el elemento actual como entidad utilizando el nombre presentado en el argumento "name"
        /// </summary>
        /// <param name="name">El nombre de la entidad</param>
        Entity ToEntity(string name);
    }
}
