using System.Dynamic;
using talnoza.Data.DataAccess;

namespace talnoza.Data.DataModel
{
    /// <summary>
    /// Factoria de objetos a partir de un string
    /// </summary>
    /// <param name="entityType"></param>
    /// <returns></returns>
    public delegate Entity EntityFactory(string entityType);

    /// <summary>
    /// Interfaz para implementar drivers de acceso a datos
    /// </summary>
    public interface IDataAccessDriver
    {
        /// <summary>
        /// Builds entities from a type name, for drivers that create objects by name.
        /// </summary>
        EntityFactory Factory { get; set; }

        /// <summary>
        /// Propiedad para acceder a las funciones de Access
        /// </summary>
        Access Access { get; }

        /// <summary>
        /// Devuelve el objeto a partir del nombre
        /// </summary>
        /// <param name="EntityName"></param>
        /// <returns></returns>
        object GetEntityObject(string EntityName);

        /// <summary>
        /// Propiedad para acceder a las funciones de Manipulación de datos
        /// </summary>
        Manipulation Manipulation { get;  }

        /// <summary>
        /// Propiedad para acceder a las funciones de Consulta de datos
        /// </summary>
        Query Query { get; }

        /// <summary>
        /// Propiedad para acceder a las funciones de Estructura
        /// </summary>
        IStructInfo Struct { get; }

        /// <summary>
        /// Inicializa el objeto
        /// </summary>
        /// <param name="Access"></param>
        void Initialize(Access Access);
    }
}
