/*
 * A study entry for the client; Views holds nested Study objects, which the served JSON fills only
 * with an Id.
 */
using System.Collections.Generic;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn
{
    public class Study
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Date { get; set; }
        public string Comment { get; set; }
        public List<Study> Views { get; set; }
    }
}
