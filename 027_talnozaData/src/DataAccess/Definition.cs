using System.Collections.Generic;
using talnoza.Data.DataModel;

namespace talnoza.Data.DataAccess
{
    /// <summary>
    /// Contract for building and changing the database schema; each method reports success as a
    /// boolean.
    /// </summary>
    public interface Definition
    {
        /// <summary>
        /// Creates the requested database
        /// </summary>
        /// <param name="name">The name of the database to create</param>
        /// <returns>true if the database was created, false otherwise</returns>
        bool createDatabase(string name);

        /// <summary>
        /// Creates a new table in the underlying database
        /// </summary>
        /// <param name="name">The name of the new table to create</param>
        /// <returns>true if the new table was successfully created</returns>
        bool createTable(string name);

        /// <summary>
        /// Add new fields in a table in the underlying database.
        /// </summary>
        /// <param name="table">The table where to add the new fields</param>
        /// <param name="fields">A List of field definitions objects with
        /// the new field definitions</param>
        /// <returns>a true boolean value indicating that the change could be done,
        /// false otherwise</returns>
        bool addFields(string table, List<object> fields);

        /// <summary>
        /// Drops a field from a table in the underlying database.
        /// </summary>
        /// <param name="table">the name of the table where the field is.</param>
        /// <param name="field">the name of the field to be deleted.</param>
        /// <returns>a true boolean value indicating that the change could be done,
        /// false otherwise</returns>
        bool dropField(string table, string field);


        /// <summary>
        ///  Creates a new Index on a table in the underlying database 
        /// </summary>
        /// <param name="table">The target table </param>
        /// <param name="idxname">The name for the new index</param>
        /// <param name="fields">A TipSQLFldList object containing the fields to be indexing</param>
        /// <param name="unique">If the index is unique (A boolean value)</param>
        /// <returns>a true boolean value indicating that the change could be done,
        /// false otherwise</returns>
        bool addIndex(string table, string idxname, string fields, bool unique);

        /// <summary>
        /// Drops an index from a table in the underlying database
        /// </summary>
        /// <param name="table">The table where to drop the index</param>
        /// <param name="idxname">The index to drop</param>
        /// <returns></returns>
        bool dropIndex(string table, string idxname);

        /// <summary>
        /// Drops a table from the database schema
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        bool dropTable(string table);

        /// <summary>
        /// Drops a db from the database schema
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool dropDatabase(string name);

        /// <summary>
        /// Creates the sys_session table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_session();

        /// <summary>
        /// Creates the sys_catalog table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_catalog();

        /// <summary>
        /// Creates the sys_lockInfo table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_lockinfo();

        /// <summary>
        /// Creates the sys_tuser table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_tuser();

        /// <summary>
        /// Creates the sys_temp_permissions table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_temp_permissions();

        /// <summary>
        /// Creates the sys_batch table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_batch();

        /// <summary>
        /// Creates the sys_batch_task table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_batch_task();

        /// <summary>
        /// Creates the sys_batch_log table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_batch_log();

        /// <summary>
        /// Creates the sys_batch_task_log table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_sys_batch_task_log();

        /// <summary>
        /// Creates the enum_sys_batch_state table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_enum_sys_batch_state();

        /// <summary>
        /// Creates the enum_sys_task_state table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_enum_sys_task_state();

        /// <summary>
        /// Creates the enum_sys_batch_schedule table in the underlying database.
        /// </summary>
        /// <returns>Returns true if the table could be created, false otherwise</returns>
        bool create_enum_sys_batch_schedule();

        /// <summary>
        /// Creates system functions, procedures and views in the underlying database.
        /// Normally this method is called ,when required, from the other create methods.
        /// </summary>
        /// <returns>Returns true if the functions, procedures or views could be created, 
        /// false otherwise</returns>
        bool create_func_proc_view_system();

        /// <summary>
        /// updates a table in the underlying database. The table to be updated.
        /// is the physical name received in the name parameter equal to the table
        /// in the system catalog.
        /// </summary>
        /// <param name="name">The physical name of the table equal to the table in the system catalog
        /// to update.</param>
        /// <returns>a true boolean value indicating that the table could be updated,
        /// false otherwise</returns>
        bool update_table(string name);
        /// <summary>
        /// gets or sets a value indicating if the Commands should be 
        /// recorded or not to be displayed
        /// </summary>
        bool logCommands { get; set; }

        /// <summary>
        /// gets a lis of all SQL commands
        /// </summary>
        List<string> Commands { get; }
        /// <summary>
        /// Funcion para la creacion de la tabla para los valores enum
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="DataEnum"></param>
        /// <returns></returns>
        bool createEnumTable(string Name, Dictionary<string, int> DataEnum);
        /// <summary>
        /// Funcion para la creacion de la tabla de un campo enum
        /// </summary>
        /// <param name="eObj"></param>
        /// <returns></returns>
        bool createEnumTable(System.Enum eObj);
        /// <summary>
        /// Crear un constraint en una tabla
        /// </summary>
        /// <param name="sourceTable"></param>
        /// <param name="sourceField"></param>
        /// <param name="targetTable"></param>
        /// <param name="targetField"></param>
        /// <returns></returns>
        bool createConstraint(string sourceTable, string sourceField, string targetTable, string targetField);
        /// <summary>
        /// Funcion para actualizar el nombre de un campo sin perder datos
        /// </summary>
        /// <param name="Table"></param>
        /// <param name="currName"></param>
        /// <param name="newField"></param>
        /// <returns></returns>
        bool updateField(string Table, string currName, FieldDef newField);
        /// <summary>
        /// Funcion para comprobar si una tabla existe en el motor
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        bool tableExist(string Name);
        /// <summary>
        /// Funcion para comprobar si un campo existe en el motor
        /// </summary>
        /// <param name="nameTable"></param>
        /// <param name="nameField"></param>
        /// <returns></returns>
        bool fieldExist(string nameTable, string nameField);
        /// <summary>
        /// Funcion para comprobar si un indice existe en el motor
        /// </summary>
        /// <param name="nameTable"></param>
        /// <param name="nameIndex"></param>
        /// <returns></returns>
        bool indexExist(string nameTable, string nameIndex);
        /// <summary>
        /// Funcion para comprobar si una constraint existe en el motor
        /// </summary>
        /// <param name="nameTable"></param>
        /// <param name="nameConstraint"></param>
        /// <returns></returns>
        bool constraintExist(string nameTable, string nameConstraint);
        /// <summary>
        /// Funcion para eliminar una constraint
        /// </summary>
        /// <param name="nameTable"></param>
        /// <param name="nameConstraint"></param>
        /// <returns></returns>
        bool dropConstraint(string nameTable, string nameConstraint);
        /// <summary>
        /// Funcion para comprobar si una entidad es del sistema o pertenece a la aplicacion
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        bool EntityObjectSystem(string sName);
    }
}
