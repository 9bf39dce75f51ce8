/*
 * Creates the test database once, in the static constructor, which runs before the first use of
 * Layout or Connector. It runs the schema script, inserts fixed groups and pictures, and then
 * exposes a connector over that database.
 */
using System;
using System.Configuration;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Database;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn;

namespace Tests
{
    /// <summary>
    /// Practice "1" of the test App.config, made once from stubs/imaging-db.sql and filled with two
    /// patients' groups and the pictures of a two-picture layout.
    /// </summary>
    internal static class TestDatabase
    {
        /// <summary>
        /// Two segments naming pictures 2 and 3; the tests expect them to resolve to E-2 and E-3.
        /// </summary>
        public static readonly string Layout = "2_OTHER;162%175;381;679;328 / 3_XRAY;38%282;428;307;328";

        public static readonly Connector Connector;

        static TestDatabase()
        {
            var configuration = new DatabaseConfiguration();
            // overwrite: true gives each run a fresh, empty database.
            FbConnection.CreateDatabase(ConfigurationManager.ConnectionStrings["1"].ConnectionString, overwrite: true);
            using (var connection = configuration.GetConnection("1"))
            {
                connection.Open();
                // The script is cut at every ';', so no statement may contain one itself; the
                // blank piece after the final ';' is skipped.
                foreach (var statement in File.ReadAllText("imaging-db.sql").Split(';'))
                {
                    if (statement.Trim() != "")
                    {
                        Execute(connection, statement);
                    }
                }

                // Columns in order: group id, patient id, name, date; patient 7 gets three groups,
                // patient 8 one.
                const string group = "INSERT INTO GRUPPE VALUES (@p0, @p1, @p2, @p3)";
                Execute(connection, group, 11, 7, "Check-up", new DateTime(2024, 3, 7));
                Execute(connection, group, 12, 7, "Implant", new DateTime(2024, 5, 1));
                Execute(connection, group, 13, 7, "First visit", new DateTime(2023, 1, 2));
                Execute(connection, group, 21, 8, "Check-up", new DateTime(2024, 6, 1));
                const string picture = "INSERT INTO XRAYVIDEO VALUES (@p0, @p1, @p2)";
                // Picture 3 has two rows differing in the second value; the tests expect the row
                // with 1, E-3.
                Execute(connection, picture, 2, 0, "E-2");
                Execute(connection, picture, 3, 0, "E-3-OTHER");
                Execute(connection, picture, 3, 1, "E-3");
            }

            Connector = new Connector(configuration, new Translator());
        }

        private static void Execute(FbConnection connection, string sql, params object[] values)
        {
            using (var command = new FbCommand(sql, connection))
            {
                for (var i = 0; i < values.Length; i++)
                {
                    // Parameters are named @p0, @p1 and so on in argument order, matching the
                    // placeholders in the SQL.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }

                command.ExecuteNonQuery();
            }
        }
    }
}
