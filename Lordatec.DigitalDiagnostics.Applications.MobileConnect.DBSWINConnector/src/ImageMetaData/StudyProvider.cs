/*
 * Builds the list of image studies for one patient from a practice's Firebird database. The
 * constructor loads translations from a "language" folder beside the executing assembly.
 * GetStudies sets the translator's language from the caller's culture and puts a synthetic
 * all-images study first. It then appends one study per GRUPPE row for the patient, most recently
 * changed first, each holding a single view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Database;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn;
using FirebirdSql.Data.FirebirdClient;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.ImageMetaData
{
    public class StudyProvider : IProvideStudies
    {
        public StudyProvider(IProvideDatabaseConfiguration databaseConfiguration, ITranslate generalTranslator)
        {
            DatabaseConfig = databaseConfiguration;
            GeneralTranslator = generalTranslator;
            // Init runs only here, so every later Translate call depends on this folder and file
            // name.
            GeneralTranslator.Init(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "language"), "MobileConnect.trn");
        }

        private IProvideDatabaseConfiguration DatabaseConfig { get; set; }
        private ITranslate GeneralTranslator { get; set; }

        /// <summary>
        /// Returns a new object on each read, and its Name is translated with whatever Locale is
        /// set at that moment.
        /// </summary>
        private Study AllImagesStudy
        {
            get
            {
                return new Study()
                {
                    Comment = "",
                    Date = "",
                    Id = "0",
                    Name = GeneralTranslator.Translate("studyAllImages"),
                    Views = new List<Study>()
                };
            }
        }

        #region IProvideStudies Members

        public IEnumerable<Study> GetStudies(string practiceId, string patientId, CultureInfo culture)
        {
            var studies = new List<Study>();
            // Must run before AllImagesStudy is read on the next line, or its name would use the
            // previous caller's language.
            GeneralTranslator.Locale = culture.TwoLetterISOLanguageName;
            studies.Add(AllImagesStudy);

            using (var connection = DatabaseConfig.GetConnection(practiceId))
            {
                connection.Open();

                using (var command = new FbCommand("SELECT * FROM GRUPPE WHERE PNR = @pnr ORDER BY LASTCHANGE DESC", connection))
                {
                    command.Parameters.AddWithValue("@pnr", patientId);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var study = new Study()
                            {
                                Id = reader["GID"].ToString(),
                                Name = reader["GRUPPENNAME"].ToString(),
                                Views = new List<Study>()
                                { 
                                    new Study() {
                                        // A GID of 17, for example, gives study Id "17" and view
                                        // Id "SV_17".
                                        Id = "SV_" + reader["GID"]
                                        }
                                },
                                Comment = ""
                            };

                            var date = (DateTime)reader["LASTCHANGE"];
                            // Uses the caller's culture for both the short date pattern and its
                            // symbols, matching the language used for translation.
                            study.Date = date.ToString(culture.DateTimeFormat.ShortDatePattern, culture.DateTimeFormat);
                            studies.Add(study); 
                        }
                    }
                }
            }

            // The all-images entry comes first even when the patient has no rows, so the list is
            // never empty.
            return studies;
        }

        #endregion
    }
}
