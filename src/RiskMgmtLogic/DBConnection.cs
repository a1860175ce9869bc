using System.Configuration;

namespace RiskMgmtLogic
{
    /// <summary>
    /// The two databases the program talks to; each name is also the name of its connection
    /// string in the running program's .config.
    /// </summary>
    public enum ConnectionType
    {
        ProductionDB,
        ReplicateDB
    }

    public class DBConnection
    {
        /// <summary>
        /// The connection string named after dbType in the .config's connectionStrings section.
        /// </summary>
        public static string getConnection(ConnectionType dbType)
        {
            return ConfigurationManager.ConnectionStrings[dbType.ToString()].ConnectionString;
        }
    }
}
