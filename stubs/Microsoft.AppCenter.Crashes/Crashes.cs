// Stand-in for the Microsoft.AppCenter.Crashes package, which no registry here serves: a tracked
// error is written to standard error instead of being sent to App Center.
using System;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception)
        {
            Console.Error.WriteLine("Crashes.TrackError: " + exception);
        }
    }
}
