/*
 * Turns keys into text for the Locale, from a file named through Init.
 */
namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn
{
    public interface ITranslate
    {
        void Init(string folder, string fileName);

        string Locale { get; set; }

        string Translate(string key);
    }
}
