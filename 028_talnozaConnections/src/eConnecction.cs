namespace talnoza.Connections
{
    /// <summary>
    /// Where Manager.Storage reads the connection definitions from: Local and AMS_Access read the
    /// local connections file; sqldic, Native and AccessThroughAPIREST read the connections
    /// database named by Manager.QNameStorage, with the statements of Manager.SqlDicPath.
    /// </summary>
    public enum eConnecction
    {
        sqldic,
        Native,
        Local,
        AMS_Access,
        AccessThroughAPIREST
    }
}
