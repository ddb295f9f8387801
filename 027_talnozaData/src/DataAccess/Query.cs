namespace talnoza.Data.DataAccess
{
    /// <summary>
    /// Objeto para ejecutar comandos
    /// </summary>
    public interface Query
    { 
        /// <summary>
        /// Time allowed to each command before it is cancelled.
        /// </summary>
        int CommandTimeout { get; set; }
        /// <summary>
        /// Executes a scalar command with parameters.
        /// That commando should return a unique field without any other details, Like:
        /// select count(*) from thetable
        /// </summary>
        /// <param name="idcmd">The scalar command to execute</param>
        /// <param name="pars">The parameters that the command needs </param>
        /// <returns></returns>
        object scalar(string idcmd, Parameters pars);

        /// <summary>
        /// Executes a query command and returns a DataReader object.
        /// Normally this method is used when the command with its own parameters 
        /// is a select command so the query objects can be enumerated from 
        /// the returned DataReader. Example:
        /// 
        /// PdaDataReader dr = (PdaDataReader) qry.rowset("get_users" , parameters);
        /// while(dr.read())
        /// {
        ///     //process a row
        /// } 
        /// 
        /// </summary>
        /// <param name="idcmd">the command to execute (ussualy select commands)</param>
        /// <param name="pars">parameters that the command needs</param>
        /// <returns></returns>
        object rowset(string idcmd, Parameters pars);

        /// <summary>
        /// Executes a query command and returns a DataSet objectobject.
        /// In this case all objects are fetched from the table and neccesary joins are made.
        /// A DataSet object is similar to a bookmark that iterates only on the selected records.
        /// For Utility classes, this method is the favorite, because the can obtain al objects
        /// in blocks.
        /// </summary>
        /// <param name="idcmd">the commando to execute (usually select commands)</param>
        /// <param name="pars">parameters that the command needs</param>
        /// <returns></returns>
        object dataset(string idcmd, Parameters pars);

        /// <summary>
        /// Executes a query command and returns a DataSet objectobject.
        /// In this case all objects are fetched from the table and neccesary joins are made.
        /// A DataTable object is similar to a bookmark that iterates only on the selected records.
        /// For Utility classes, this method is the favorite, because the can obtain al objects
        /// in blocks.
        /// </summary>
        /// <param name="idcmd">the commando to execute (usually select commands)</param>
        /// <param name="pars">parameters that the command needs</param>
        /// <returns></returns>
        object datatable(string idcmd, Parameters pars);

        /// <summary>
        /// Executes a query command and return the effected rows count.
        /// Normally this method is used to execute Updates/Deletes/Inserts
        /// In this method ar executed all commands assuming the last output 
        /// parameter als the return code.
        /// </summary>
        /// <param name="idcmd">the command to execute (usually insert, delete, update)</param>
        /// <param name="pcol">the parameters that the command needs</param>
        /// <returns></returns>
        int execute(string idcmd, Parameters pcol);
    }
}
