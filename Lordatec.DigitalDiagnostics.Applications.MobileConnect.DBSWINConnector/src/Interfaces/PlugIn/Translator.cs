using System.Collections.Generic;
using System.IO;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn
{
    /// <summary>
    /// Reads lines of the form &lt;language&gt;;&lt;key&gt;;&lt;text&gt;. A language or key that the
    /// file lacks falls back to the English entry, and a key without one to the key itself.
    /// </summary>
    public class Translator : ITranslate
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public string Locale { get; set; } = "en";

        public void Init(string folder, string fileName)
        {
            foreach (var line in File.ReadAllLines(Path.Combine(folder, fileName)))
            {
                var parts = line.Split(';', 3);
                if (parts.Length == 3)
                {
                    _texts[parts[0] + ";" + parts[1]] = parts[2];
                }
            }
        }

        public string Translate(string key)
        {
            string text;
            if (_texts.TryGetValue(Locale + ";" + key, out text) || _texts.TryGetValue("en;" + key, out text))
            {
                return text;
            }

            return key;
        }
    }
}
