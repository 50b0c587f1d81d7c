using System;
using Xamarin.Forms.Platform.Android;

namespace IsoChecker.Droid
{
    // The Android head's activity, as it runs here on the stand-in of the Android platform: each
    // argument name=value is one touch on the element of that x:Name, then the screen is printed.
    public class MainActivity : FormsAppCompatActivity
    {
        protected void OnCreate(object savedInstanceState)
        {
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App(null));
        }

        public static void Main(string[] args)
        {
            var activity = new MainActivity();
            activity.OnCreate(null);
            foreach (var arg in args)
            {
                var touch = arg.Split(new[] { '=' }, 2);
                activity.Touch(touch[0], touch.Length > 1 ? touch[1] : string.Empty);
            }
            activity.PrintScreen(Console.Out);
        }
    }
}
