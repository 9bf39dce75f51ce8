using System.Configuration;
using FirebirdSql.Data.FirebirdClient;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Database
{
    /// <summary>
    /// Each practice's database is the connection string of that name in the program's App.config.
    /// </summary>
    public class DatabaseConfiguration : IProvideDatabaseConfiguration
    {
        public FbConnection GetConnection(string practiceId)
        {
            return new FbConnection(ConfigurationManager.ConnectionStrings[practiceId].ConnectionString);
        }
    }
}
