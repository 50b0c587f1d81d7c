// Stand-in for the Android platform of Xamarin.Forms: the activity that hosts the application. It
// attaches every element as its renderer would, lays the pages out at a phone's size, takes touches
// by x:Name and shows the screen as text, with what each SKCanvasView drew written to a PNG file.
using System;
using System.IO;
using System.Linq;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Unlike the real activity, which sizes pages to the device's display through Android
    /// renderers, this stub lays the pages out on a fixed 360 x 640 screen itself. It also adds
    /// Touch and PrintScreen, which the real activity does not have.
    /// </summary>
    public class FormsAppCompatActivity
    {
        static readonly Rectangle Screen = new Rectangle(0, 0, 360, 640);

        Application application;

        MasterDetailPage Root => (MasterDetailPage)application.MainPage;

        Page[] Pages => new[] { Root.Master, ((NavigationPage)Root.Detail).CurrentPage };

        protected void LoadApplication(Application application)
        {
            this.application = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show();
            };
            Show();
            application.SendStart();
        }

        public void Touch(string name, string value)
        {
            switch (Pages.Select(page => page.FindByName<Element>(name)).FirstOrDefault(element => element != null))
            {
                case Entry entry:
                    entry.Text = value;
                    break;
                case Picker picker:
                    picker.SelectedItem = value;
                    break;
                case Button button:
                    button.SendClicked();
                    break;
                default:
                    Console.Error.WriteLine($"{name} is not on the page");
                    break;
            }
            Show();
        }

        void Show()
        {
            Attach(Root);
            Root.MasterBounds = new Rectangle(0, 0, 300, Screen.Height);
            Root.DetailBounds = Screen;
            Root.Layout(Screen);
            Pages[1].ForceLayout();
            while (PhoneServices.MainThread.Count > 0)
                PhoneServices.MainThread.Dequeue()();
        }

        static void Attach(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Attach(child);
        }

        public void PrintScreen(TextWriter output)
        {
            foreach (var page in Pages)
            {
                output.WriteLine($"[{page.Title}]");
                Print(page, output);
            }
        }

        static void Print(Element element, TextWriter output)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    output.WriteLine(label.Text);
                    break;
                case Entry entry:
                    output.WriteLine($"Entry {entry.StyleId}: {entry.Text}");
                    break;
                case Picker picker:
                    output.WriteLine($"Picker {picker.StyleId}: {picker.SelectedItem}");
                    break;
                case Button button:
                    output.WriteLine($"Button {button.StyleId}: {button.Text}");
                    break;
                case SKCanvasView canvas when canvas.Image != null:
                    using (var file = File.Create(canvas.StyleId + ".png"))
                        canvas.Image.Encode(SKEncodedImageFormat.Png, 100).SaveTo(file);
                    output.WriteLine($"Canvas {canvas.StyleId}: {canvas.StyleId}.png");
                    break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Print(child, output);
        }
    }
}
