// Stand-in for the Microsoft.AppCenter package, which no registry here serves. App Center is an
// analytics and crash service: this plain stand-in does nothing when the app starts it.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}
