using talnoza.Data.DataModel;

namespace talnoza.Data.DataAccess
{ 
    /// <summary>
    /// Contract for a database connection driver; it connects, sets up the session, selects the
    /// database and gives out the other drivers.
    /// </summary>
    public interface Access 
    {
        /// <summary>
        /// Whether password hashing uses MD5 over the Unicode bytes of the text.
        /// </summary>
        bool UseHashMD5Unicode { get; set; }
        /// <summary>
        /// Peroperty that returns a Session object
        /// with information about that session
        /// </summary>
        Session Session { get; }

        /// <summary>
        /// The engine object that the Driver is using
        /// </summary>
        Engine Engine { get; }

        /// <summary>
        /// Returns the last AccessException that has occurred
        /// </summary>
        AccessException LastException { get; }
        /// <summary>
        /// Connects to a DataBase Engine
        /// The DataDriver object has to create an 
        /// instance of the corresponding DataBase Engine that is passed 
        /// as engine parameter in this method.
        /// </summary>
        /// <param name="engine">The Data Base Engine object to create in this method</param>
        /// <returns>true if the object was connected successfully, false otherwise</returns>
        bool connect(object engine);

        /// <summary>
        /// Authenticates the underlying Database Engine with a password
        /// and with a user name. Depending on the configuration of the underlying
        /// database, this method can or can not be required. The user name and the
        /// password will be used to create a session in the target database, that will be
        /// closed using the logOut() method.
        /// </summary>
        /// <param name="userid">The user name to use in the authentication process</param>
        /// <param name="password">The password to use in the authorization process</param>
        /// <param name="ip">Ip of the client app</param>
        /// <returns>true if the Driver is authenticated in the underlying Database Engine</returns>
        bool logIn(string userid, string password, string ip);

        /// <summary>
        /// Authentication via session ID
        /// </summary>
        /// <param name="IdSession"></param>
        /// <returns></returns>
        string logIn(string IdSession);

        /// <summary>
        /// Closes the sesion created with the logIn() method in the underlying
        /// Database Engine
        /// </summary>
        /// <returns></returns>
        bool logOut();

        /// <summary>
        /// Indicates if the current connection is alive. This is obtained by 
        /// calling the underlying Engine Ping() method.
        /// </summary>
        /// <returns></returns>
        bool ping();

        /// <summary>
        /// Disconnects from the Database Engine
        /// </summary>
        /// <returns></returns>
        bool disconnect();

        /// <summary>
        /// Configures the Enigine for preparing the environment to work. This method
        /// sets a database for futher work. The name of the database is specified as
        /// a string parameter.
        /// </summary>
        /// <param name="name">Name of the database to use</param>
        /// <returns>true if the database was configured successfully, false otherwise</returns>
        bool setDB(string name);

        /// <summary>
        /// Returns an instance of the DataDefinition object that this driver
        /// must carry, witch is an abstraction of the database structure.
        /// </summary>
        /// <returns>An instance of an object of type Definition</returns>
        object getDataDefinition();

        /// <summary>
        /// Returns an instance of the DataManipulation object that this driver
        /// must carry, witch is an abstraction of the database data.
        /// </summary>
        /// <returns>An instance of an object of type Manipulation</returns>
        object getDataManipulation();

        /// <summary>
        /// Return an instance of the DataQuery object that this driver
        /// must carry, witch is an abstraction for executing commands
        /// </summary>
        /// <returns></returns>
        object getDataQuery();

    }
}
