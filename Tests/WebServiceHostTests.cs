/*
 * Starts a real host for each test and queries it over HTTP, checking the JSON for studies, layout
 * and image ids, and that failures give 500 or 404 without stopping the host. The client's base
 * address has to match the address the test App.config gives the host.
 */
using System;
using System.Net;
using System.Net.Http;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.Launcher;
using Xunit;

namespace Tests
{
    public class WebServiceHostTests
    {
        /// <summary>
        /// The definition holds spaces, ';', '%' and '/', so it must be escaped before going into a
        /// query string.
        /// </summary>
        private static readonly string Definition = Uri.EscapeDataString(TestDatabase.Layout);

        private static void WithHost(Action<HttpClient> ask)
        {
            var host = new WebServiceHost();
            host.Start();
            try
            {
                using (var client = new HttpClient { BaseAddress = new Uri("http://localhost:18080/") })
                {
                    ask(client);
                }
            }
            finally
            {
                // Stopping in finally frees the port for the next test even when an assertion
                // fails.
                host.Stop();
            }
        }

        [Fact]
        public void ServesTheConnectorsAnswersAsJson()
        {
            WithHost(client =>
            {
                Assert.Equal(
                    "[{\"Id\":\"0\",\"Name\":\"All images\",\"Date\":\"\",\"Comment\":\"\",\"Views\":[]},{\"Id\":\"21\",\"Name\":\"Check-up\",\"Date\":\"6/1/2024\",\"Comment\":\"\",\"Views\":[{\"Id\":\"SV_21\",\"Name\":null,\"Date\":null,\"Comment\":null,\"Views\":null}]}]",
                    client.GetStringAsync("studies?practiceId=1&patientId=8&culture=en-US").Result);
                Assert.Equal(
                    "[{\"DatabaseId\":\"E-2\",\"Left\":87,\"Top\":190,\"Width\":339,\"Height\":164},{\"DatabaseId\":\"E-3\",\"Left\":141,\"Top\":214,\"Width\":153,\"Height\":164}]",
                    client.GetStringAsync("layout?practiceId=1&width=427&height=1000&definition=" + Definition).Result);
                Assert.Equal("[\"E-2\",\"E-3\"]", client.GetStringAsync("imageids?practiceId=1&definition=" + Definition).Result);
            });
        }

        [Fact]
        public void AFailedRequestGets500WithTheMessageAndServingGoesOn()
        {
            WithHost(client =>
            {
                // A picture unknown to the database makes the connector throw; the host answers
                // 500 with that message.
                var failed = client.GetAsync("imageids?practiceId=1&definition=" + Uri.EscapeDataString(TestDatabase.Layout + " / 9_XRAY;1%1;1;1;1")).Result;
                Assert.Equal(HttpStatusCode.InternalServerError, failed.StatusCode);
                Assert.Equal("Database entry vorgnr: 9, ityp: 1 not found.", failed.Content.ReadAsStringAsync().Result);
                // This later request still gets an answer, so the serving thread survived the
                // failure.
                Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("other").Result.StatusCode);
            });
        }
    }
}
