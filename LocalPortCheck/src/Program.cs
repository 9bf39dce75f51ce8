/*
 * Scans upward from the port in the first argument for the first one no local TCP listener uses
 * and returns it as the exit code, or -1 with no argument.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace LocalPortCheck {
    class Program {
        static int Main(string[] args) {
            if (args.Length == 0) {
                return -1;
            }
            int nPort = Convert.ToInt32(args[0]);
            bool bFound = false;
            // Example: starting from 8080 with 8080 and 8081 in use, this returns 8082.
            do {
                if (IsPortAvailable(nPort)) {
                    bFound = true;
                }
                else {
                    ++nPort;
                }
            } while (bFound == false && nPort < 65535);

            return nPort;
        }

        private static bool IsPortAvailable(int nPort) {
            bool bPortAvailable = true;
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            // Matches on port only, whatever address the listener is bound to.
            IPEndPoint[] ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();
            foreach (IPEndPoint endPoint in ipEndPoints) {
                if (endPoint.Port == nPort) {
                    bPortAvailable = false;
                    break;
                }
            }
            return bPortAvailable;
        }
    }
}
