/*
 * Answers HTTP requests on the appSettings address from one background thread, so requests are
 * handled one after another. The path picks a connector call, the query string gives its
 * arguments, and the result goes back as JSON. Unknown paths get 404 and any exception from the
 * call gets 500 with its message as plain text.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Database;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn;
using Version;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.Launcher
{
    /// <summary>
    /// Serves the connector's answers as JSON over HTTP, one request at a time, on the address of
    /// the App.config's appSettings.
    /// </summary>
    public class WebServiceHost
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Built with the host and shared by every request.
        /// </summary>
        private readonly Connector _connector = new Connector(new DatabaseConfiguration(), new Translator());

        public void Start()
        {
            var address = ConfigurationManager.AppSettings["address"];
            _listener.Prefixes.Add(address);
            _listener.Start();
            // A background thread, so the process can exit without Stop.
            new Thread(Serve) { IsBackground = true }.Start();
            Console.WriteLine("Listening on {0}, version {1}", address, VersionInfo.VersionString);
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until a request arrives; Answer runs on this same thread, so the next
                    // request waits for it.
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    // Stop() ends the wait.
                    return;
                }

                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            var status = 200;
            string body;
            try
            {
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/studies":
                        // A missing culture parameter makes GetCultureInfo throw, which becomes a
                        // 500.
                        body = JsonSerializer.Serialize(_connector.Studies.GetStudies(query["practiceId"], query["patientId"], CultureInfo.GetCultureInfo(query["culture"])));
                        break;
                    case "/layout":
                        // int.Parse throws on a missing or non-numeric width or height, answered
                        // with 500.
                        var canvasSize = new Size(int.Parse(query["width"]), int.Parse(query["height"]));
                        body = JsonSerializer.Serialize(_connector.LayoutDataParser.ParseLayoutDefinition(query["definition"], canvasSize, query["practiceId"]));
                        break;
                    case "/imageids":
                        body = JsonSerializer.Serialize(_connector.LayoutDataParser.GetListOfImageIds(query["definition"], query["practiceId"]));
                        break;
                    default:
                        status = 404;
                        body = "Not found";
                        break;
                }
            }
            catch (Exception exception)
            {
                status = 500;
                body = exception.Message;
            }

            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            // Only a 200 body is JSON; 404 and 500 bodies are plain text.
            context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
