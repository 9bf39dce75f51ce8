/*
 * Lists a patient's studies in one practice, with names and dates formatted for the culture.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn
{
    public interface IProvideStudies
    {
        IEnumerable<Study> GetStudies(string practiceId, string patientId, CultureInfo culture);
    }
}
