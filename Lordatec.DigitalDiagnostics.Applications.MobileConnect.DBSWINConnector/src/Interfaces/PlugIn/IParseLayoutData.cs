/*
 * Turns a layout definition into image placements scaled to a canvas, or only into the image ids
 * it names.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn
{
    public interface IParseLayoutData
    {
        LayoutData ParseLayoutDefinition(string layoutDefinition, Size canvasSize, string practiceId);

        IEnumerable<string> GetListOfImageIds(string layoutDefinition, string practiceId);
    }
}
