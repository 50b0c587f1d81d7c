// Stand-in for the Microsoft.AppCenter.Analytics package, which no registry here serves: the
// service type that the app hands to AppCenter.Start, and nothing more.
namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}
