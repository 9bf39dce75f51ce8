/*
 * Builds the two services the host uses, a study provider and a layout parser, both reaching
 * practice databases through the same configuration object; only the study provider gets the
 * translator.
 */
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Database;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.ImageMetaData;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Layout.Implementation;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector
{
    /// <summary>
    /// What the host creates: hands out the connector's study provider and layout parser.
    /// </summary>
    public class Connector
    {
        public Connector(IProvideDatabaseConfiguration databaseConfiguration, ITranslate generalTranslator)
        {
            Studies = new StudyProvider(databaseConfiguration, generalTranslator);
            LayoutDataParser = new LayoutDataParserOldFormat(databaseConfiguration);
        }

        /// <summary>
        /// Assigned once in the constructor; the private setters keep callers from swapping the
        /// implementation.
        /// </summary>
        public IProvideStudies Studies { get; private set; }

        public IParseLayoutData LayoutDataParser { get; private set; }
    }
}
