/*
 * Maps a practice id to a Firebird connection for that practice's database.
 */
using FirebirdSql.Data.FirebirdClient;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Database
{
    public interface IProvideDatabaseConfiguration
    {
        FbConnection GetConnection(string practiceId);
    }
}
