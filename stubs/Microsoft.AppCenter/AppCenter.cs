// Stand-in for the Microsoft.AppCenter package, which no registry here serves. App Center is an
// analytics and crash service: this plain stand-in only records that the app started it.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static bool Configured { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
        }
    }
}
