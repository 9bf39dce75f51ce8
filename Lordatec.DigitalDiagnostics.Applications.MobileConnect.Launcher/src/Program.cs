/*
 * Hosts a WebServiceHost in a console process: Main creates and starts it, reads keys until Escape
 * is pressed, then stops it. Start and Stop share the static field and do nothing while it is
 * null.
 */
using System;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Launcher
{
    class Program
    {
        private static WebServiceHost _service;
        static void Main()
        {
            _service = new WebServiceHost();
            Start();
            Console.WriteLine("Press the Escape (Esc) key to quit:");
            // Any key other than Escape is echoed and ignored.
            do
            {
                
            } while (Console.ReadKey().Key != ConsoleKey.Escape);

            Stop();
        }
        private static void Start()
        {
            if (_service == null)
            {
                return;
            }
            _service.Start();
        }

        private static void Stop()
        {
            if (_service == null)
            {
                return;
            }
            _service.Stop();
        }
    }
}
