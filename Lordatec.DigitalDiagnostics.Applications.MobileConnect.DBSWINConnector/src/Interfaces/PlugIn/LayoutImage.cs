/*
 * One placed picture: the database id it shows and its rectangle scaled to the canvas.
 */
namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn
{
    public class LayoutImage
    {
        public string DatabaseId { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
