// Stand-in for the vendor's server log, SMS gateway and mail server: one line per event on the console
// (OTPs, verification codes and reset links are read from here).
using System;

namespace BraroVan.Server
{
    public static class Log
    {
        private static readonly object gate = new object();

        public static void Line(string text)
        {
            lock (gate)
            {
                Console.WriteLine(text);
                Console.Out.Flush();
            }
        }
    }
}
