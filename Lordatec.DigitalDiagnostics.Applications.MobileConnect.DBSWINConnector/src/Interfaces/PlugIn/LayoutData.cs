/*
 * The placed pictures of one parsed layout, as a plain list.
 */
using System.Collections.Generic;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn
{
    public class LayoutData : List<LayoutImage>
    {
    }
}
