// Stand-in for the SkiaSharp.Views.Forms package, which no registry here serves. It does what the
// view's renderer does, with the real SkiaSharp: once laid out with a size, each InvalidateSurface
// and each change of size paints a surface of Width x Height pixels and keeps the drawn image.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public SKImage Image { get; private set; }

        public void InvalidateSurface()
        {
            if (Width <= 0 || Height <= 0)
                return;
            var info = new SKImageInfo((int)Width, (int)Height);
            using (var surface = SKSurface.Create(info))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
                Image = surface.Snapshot();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }
}
