// Stand-in for the Abertay Analytics package, which can't be had here: each event is a line of analytics.log in the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Abertay.Analytics
{
    public static class AnalyticsManager
    {
        static string user;

        public static void Initialise(string userName)
        {
            user = userName;
        }

        public static void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
        {
            string line = $"user={user} event={eventName}" + string.Concat(parameters.Select(p => FormattableString.Invariant($" {p.Key}={p.Value}")));
            File.AppendAllText("analytics.log", line + Environment.NewLine);
        }
    }
}
