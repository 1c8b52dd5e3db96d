namespace at.zenterix.uwwtd2008.DataAccess
{
    /// <summary>
    /// Kind of database connection that DataAccessFactory creates. The first value is the default
    /// of an unset field, so a provider that is neither OleDb nor Odbc leaves the factory without
    /// a type.
    /// </summary>
    public enum DataConnectionType
    {
        none,
        oledb,
        odbc
    }
}
