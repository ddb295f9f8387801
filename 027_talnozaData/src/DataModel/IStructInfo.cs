using System;
using System.Collections.Generic;

namespace talnoza.Data.DataModel
{
    /// <summary>
    /// Crea la base de datos y las tablas necesarias
    /// </summary>
    public interface IStructInfo
    {
        //Valor para saber si se guardan los comandos
        bool logCommands { get; set; }
        /// <summary>
        /// Creates the tables for every known entity.
        /// </summary>
        bool CreateAllTables();
        bool CreateDatabase(string name);
        bool CreateTable(Entity E);
        bool CreateTable(string EntityName);
        bool CreateEnum(System.Enum E);
        /// <summary>
        /// Returns entity information keyed by entity name.
        /// </summary>
        Dictionary<string, EntityInfo> getEntitiesInfo();
        /// <summary>
        /// Changes an existing table to match the current definition of the entity.
        /// </summary>
        bool UpdateTable(Entity E);
        bool UpdateTable(string EntityName);
        /// <summary>
        /// Devuelve una lista con los comandos utilizados en este objeto
        /// </summary>
        /// <returns></returns>
        List<string> Commands();
    }
}
