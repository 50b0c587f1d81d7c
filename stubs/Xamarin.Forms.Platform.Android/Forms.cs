// Stand-in for the Android platform of Xamarin.Forms, a device and host program that is not rebuilt
// here: Forms.Init gives Xamarin.Forms the services of a phone, and FormsAppCompatActivity hosts the
// application as the renderers would, laying its pages out at a phone's size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(object activity, object bundle)
        {
            Device.PlatformServices = new PhoneServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
        }
    }

    class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(360, 640);
        public override Size ScaledScreenSize => PixelScreenSize;
        public override double ScalingFactor => 1;
    }

    class PhoneResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class PhoneServices : IPlatformServices
    {
        // Work handed to the main thread runs when the host has finished the current touch.
        public static readonly Queue<Action> MainThread = new Queue<Action>();

        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => MainThread.Enqueue(action);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;

        // Text is 8 units a character and 20 high; other controls are 40 high.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(widthConstraint, 8 * ((view as Label)?.Text?.Length ?? 10)), view is Label ? 20 : 40));

        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
