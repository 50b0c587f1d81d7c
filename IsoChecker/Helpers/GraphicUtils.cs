/*
 * Draws a chart comparing two min/max ranges, a left and a right Pair, as two vertical bars on a
 * SkiaSharp canvas sized from a view. GetGraphic scales the canvas to the requested pixel width.
 * It pins to the top or bottom the bar edge whose value IsoUtils.IsMaximum picks over the other
 * three, and places the remaining edges with IsoUtils.GetDisplayValue against half the view
 * height. It then draws the striped, noise-textured bars, zero line, axis, arrowed tick and value
 * labels, rotates the canvas for the unit label and frees the native drawing objects it created.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace IsoChecker.Helpers
{
    public static class GraphicUtils
    {
        public static SKCanvas GetGraphic(SKCanvas canvas, SKCanvasView canvasview, Pair leftPair, Pair rightPair, int width)
        {
            //размер холста
            var canvasWidth = canvasview.Width;
            var canvasHeight = canvasview.Height;

            // Ratio of the target pixel width to the view width in view units; all later
            // coordinates are in view units, so after Scale they land in pixels. For example,
            // width 600 on a 200-unit view gives a scale of 3.
            var scale = (float)(width / canvasWidth);
            canvas.Scale(scale);
            // -999 marks an edge not yet placed; a passing maximum check may pin an edge, and any
            // edge still at -999 is placed by GetDisplayValue afterwards.
            var lowerEdgeLeft = -999f;
            var upperEdgeLeft = -999f;
            var lowerEdgeRight = -999f;
            var upperEdgeRight = -999f;
            //заливаем фон
            canvas.Clear(SKColor.Parse("#E2DCD0"));

            //ширина самого большого окна
            decimal maxWidth = 0;

            // смотрим какие окна наибольшие для левой и правой сторон
            if (IsoUtils.IsMaximum(leftPair.minVal, leftPair.maxVal, rightPair.minVal, rightPair.maxVal))
            {
                // Each check tests one value against the other three, and a later passing check
                // overwrites maxWidth. A winning edge goes to the bottom (view height) when
                // negative and to the top (0) otherwise.
                maxWidth = leftPair.minVal;
                lowerEdgeLeft = leftPair.minVal < 0 ? (float)canvasHeight : 0;
            }

            if (IsoUtils.IsMaximum(leftPair.maxVal, leftPair.minVal, rightPair.minVal, rightPair.maxVal))
            {
                maxWidth = leftPair.maxVal;
                upperEdgeLeft = leftPair.maxVal < 0 ? (float)canvasHeight : 0;
            }

            if (IsoUtils.IsMaximum(rightPair.minVal, leftPair.maxVal, leftPair.minVal, rightPair.maxVal))
            {
                maxWidth = rightPair.minVal;
                lowerEdgeRight = rightPair.minVal < 0 ? (float)canvasHeight : 0;
            }

            if (IsoUtils.IsMaximum(rightPair.maxVal, leftPair.maxVal, leftPair.minVal, rightPair.minVal))
            {
                maxWidth = rightPair.maxVal;
                upperEdgeRight = rightPair.maxVal < 0 ? (float)canvasHeight : 0;
            }
            // Taken as an absolute value, so a negative extreme still gives a positive reference
            // width for GetDisplayValue.
            maxWidth = Math.Abs(maxWidth);

            //если значение вообще не заполнено - надо установить 0 позиции 
            if (lowerEdgeLeft == -999) lowerEdgeLeft = IsoUtils.GetDisplayValue(leftPair.minVal, maxWidth, canvasview.Height / 2);
            // Half the view height is passed as the range because the zero line is drawn at mid
            // height.
            if (upperEdgeLeft == -999) upperEdgeLeft = IsoUtils.GetDisplayValue(leftPair.maxVal, maxWidth, canvasview.Height / 2);
            if (lowerEdgeRight == -999) lowerEdgeRight = IsoUtils.GetDisplayValue(rightPair.minVal, maxWidth, canvasview.Height / 2);
            if (upperEdgeRight == -999) upperEdgeRight = IsoUtils.GetDisplayValue(rightPair.maxVal, maxWidth, canvasview.Height / 2);

            //рамочка для левой стороны
            var rectFrameLeft = SKRect.Create(55, upperEdgeLeft, 30, lowerEdgeLeft - upperEdgeLeft);

            //градиент
          
            var colorLeft = new SKColor[]
                {
                   new SKColor(255,255,255),new SKColor(85, 27,140),new SKColor(255,255,255),new SKColor(85, 27,140),
                   new SKColor(255,255,255),new SKColor(85, 27,140),new SKColor(255,255,255),new SKColor(85, 27,140),
                   new SKColor(255,255,255),new SKColor(85, 27,140),new SKColor(255,255,255),new SKColor(85, 27,140),
                   new SKColor(255,255,255),new SKColor(85, 27,140),new SKColor(255,255,255),new SKColor(85, 27,140),
                   new SKColor(255,255,255),new SKColor(85, 27,140),new SKColor(255,255,255),new SKColor(85, 27,140),
                   new SKColor(255,255,255),new SKColor(85, 27,140),new SKColor(255,255,255),new SKColor(85, 27,140),
                };

            // The 24 alternating white and purple stops are spread over the short diagonal from
            // (128,128) to (150,150), and Repeat tiles that band across the whole bar, giving thin
            // diagonal stripes.
            SKShader stripesLeft = SKShader.CreateLinearGradient(new SKPoint(128, 128), new SKPoint(150, 150), colorLeft, null, SKShaderTileMode.Repeat);

            // generate the Perlin noise
            SKShader noise = SKShader.CreatePerlinNoiseTurbulence(0, 0, 4, 0);

            // create a composite shader of both options
            SKShader fillLeft = SKShader.CreateCompose(stripesLeft, noise);

            // create a new "paint" for the shader
            SKPaint paintLeft = new SKPaint
            {
                Shader = fillLeft
            };

            var colorRight = new SKColor[]
                {
                   new SKColor(255,255,255),new SKColor(33,119,170),new SKColor(255,255,255),new SKColor(33,119,170),
                   new SKColor(255,255,255),new SKColor(33,119,170),new SKColor(255,255,255),new SKColor(33,119,170),
                   new SKColor(255,255,255),new SKColor(33,119,170),new SKColor(255,255,255),new SKColor(33,119,170),
                   new SKColor(255,255,255),new SKColor(33,119,170),new SKColor(255,255,255),new SKColor(33,119,170),
                   new SKColor(255,255,255),new SKColor(33,119,170),new SKColor(255,255,255),new SKColor(33,119,170),
                   new SKColor(255,255,255),new SKColor(33,119,170),new SKColor(255,255,255),new SKColor(33,119,170),
                };
            // Same stripes with blue stops and the end points swapped, so the gradient runs the
            // other way; the one noise shader is shared by both composites.
            SKShader stripesRight = SKShader.CreateLinearGradient(new SKPoint(150, 150), new SKPoint(128, 128), colorRight, null, SKShaderTileMode.Repeat);
            SKShader fillRight = SKShader.CreateCompose(stripesRight, noise);
            SKPaint paintRight = new SKPaint
            {
                Shader = fillRight
            };

            //рамочка для правой стороны
            var rectFrameRight = SKRect.Create(95,upperEdgeRight, 30, lowerEdgeRight - upperEdgeRight);

            //настройка кисточки
            var paint = new SKPaint()
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.Black,
            };

            var paintBrush = new SKPaint()
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColors.Black,
                StrokeWidth = 1
            };

            //геометрические фигуры
            var middle = (float)canvasview.Height / 2;
            // The zero line runs from the axis at x 25 to the view's right edge.
            var zeroLineStart = new SKPoint(25, middle);
            var zeroLineEnd = new SKPoint((float)canvasview.Width, middle);

            var axisTop = new SKPoint(25, 0);
            var axisBottom = new SKPoint(25, middle * 2);

            //рисуем рамочки 
            canvas.DrawRect(rectFrameLeft, paintLeft);
            //разметка между правыми и левыми значениями
            canvas.DrawLine(zeroLineStart, zeroLineEnd, paintBrush);
            //верт. разметка по центру для координат
            canvas.DrawLine(axisTop, axisBottom, paintBrush);
            //0 по краям
            canvas.DrawText("0", new SKPoint() { X = zeroLineStart.X + 2, Y = zeroLineEnd.Y - 3 }, paint);
   

            // The right bar is drawn after the zero line and axis, so it covers them where they
            // overlap, while the left bar, drawn first, lies beneath them.
            canvas.DrawRect(rectFrameRight, paintRight);

            //лево начало
            //верх и низ меток
            var tickTop = new SKPoint(15, middle - 15);
            // The tick at x 15 spans 15 units above and below the middle.
            var tickBottom = new SKPoint(15, middle + 15);
            //черточки - метки
            canvas.DrawLine(tickTop, tickBottom, paintBrush);

            //значения слева
            canvas.DrawText(leftPair.minVal.ToString(),
                new SKPoint() { X = 36, Y = lowerEdgeLeft + 10 > canvasview.Height ? lowerEdgeLeft - 10 : lowerEdgeLeft + 10 }, paint);

            // Each of the four labels sits 10 units below its edge unless that would pass the view
            // height, in which case it sits 10 above; for example, an edge pinned at a height of
            // 300 puts its label at 290.
            canvas.DrawText(leftPair.maxVal.ToString(),
                new SKPoint() { X = 36, Y = upperEdgeLeft + 10 > canvasview.Height ? upperEdgeLeft - 10 : upperEdgeLeft + 10 }, paint);

            //значения справа
            canvas.DrawText(rightPair.minVal.ToString(),
                new SKPoint() { X = 130, Y = lowerEdgeRight + 10 > canvasview.Height ? lowerEdgeRight - 10 : lowerEdgeRight + 10 }, paint);

            canvas.DrawText(rightPair.maxVal.ToString(),
                new SKPoint() { X = 130, Y = upperEdgeRight + 10 > canvasview.Height ? upperEdgeRight - 10 : upperEdgeRight + 10 }, paint);


            //рисуем стрелки
            var path = new SKPath();
            // Small triangles with tips 18 units from the middle and bases at 15 cap both ends of
            // the tick; paintBrush strokes them rather than filling them.
            path.MoveTo(15, middle - 18);
            path.LineTo(18, middle - 15);
            path.LineTo(12, middle - 15);
            path.LineTo(15, middle - 18);
            path.Close();

           
            var pathDown = new SKPath();
            pathDown.MoveTo(15, middle + 18);
            pathDown.LineTo(18, middle + 15);
            pathDown.LineTo(12, middle + 15);
            pathDown.LineTo(15, middle + 18);
            pathDown.Close();

            canvas.DrawPath(pathDown, paintBrush);
            canvas.DrawPath(path, paintBrush);

            // Rotates 270 degrees about the view centre so the unit label reads bottom to top;
            // this rotation and the earlier scale stay on the returned canvas for any later
            // drawing.
            canvas.RotateDegrees(270, (float)canvasview.Width / 2, middle);

            // The label offsets are in the rotated frame, so wide views place the label further
            // from the centre than narrow ones.
            if (canvasview.Width > 200)
            {
                canvas.DrawText("μm", (float)canvasview.Width / 2 - 6, -120, paint);
            }

            else
            {
                canvas.DrawText("μm", (float)canvasview.Width / 2 - 5, -15, paint);
            }

            // The shaders, paints and paths hold native memory, so they are released once drawn.
            foreach (var drawn in new IDisposable[] { stripesLeft, noise, fillLeft, stripesRight, fillRight, paintLeft, paintRight, paint, paintBrush, path, pathDown })
                drawn.Dispose();

            // The canvas is not disposed here; it belongs to the caller.
            return canvas;
        }
    }
}
