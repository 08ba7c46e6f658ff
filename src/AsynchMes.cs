/*
 * Builds an asynchronous-message arrow: a 10-pixel-high ContentControl whose content is a canvas
 * with a horizontal line and two short strokes forming an open head. Only the three-argument Draw
 * makes the shape. Its length comes from the distance between two x positions, and leftright puts
 * the head at the right end with 15 pixels trimmed, or at the left end with 5 trimmed.
 */
using System;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;

namespace Sequence
{
    class AsynchMes:IElement
    {
        public ContentControl Element;
        Line line1;
        Line line2;
        Line line3;

        public AsynchMes()
        {
            Element = new ContentControl();
        }

        public string Name
        {
            get { return "Асинхронное сообщение"; }
        }

        public int Height
        {
            get
            {
                // Convert.ToInt32 rounds to nearest with ties to even, so 12.5 reads as 12; while
                // Height is unset it is NaN and the conversion throws OverflowException.
                return Convert.ToInt32(Element.Height);
            }
            set
            {
                Element.Height = value;
            }
        }

        public int Width
        {
            get
            {
                return Convert.ToInt32(Element.Width);
            }
            set
            {
                Element.Width = value;
            }
        }

        public bool Resizeable
        {
            get { return true; }
        }

        public int ZIndex
        {
            get { return 3; }
        }

        /// <summary>
        /// Left empty: this element takes its geometry only from the end coordinates given to the
        /// other overload.
        /// </summary>
        public void Draw()
        {
        }

        public void Draw(double xStart, double xEnd, bool leftright)
        {
            Element.Tag = Name;
            Element.Height = 10;
            // MinWidth and MaxWidth bound the laid-out width to 100 to 500 pixels, while line1
            // below computes its end point from the same distance on its own.
            Element.MinWidth = 100;
            Element.MaxWidth = 500;
            // Example with xStart 100 and xEnd 300: leftright gives width 185, otherwise 195;
            // Math.Abs makes the order of the two x values irrelevant.
            if (leftright)
            {
                Element.Width = Math.Abs(xEnd - xStart) - 15;
            }
            else
            {
                Element.Width = Math.Abs(xEnd - xStart) - 5;
            }
            Element.MinHeight = 10;
            Element.MaxHeight = 10;
            
            // New shapes on each call, so a second Draw does not add shapes that a previous canvas holds.
            line1 = new Line();
            line2 = new Line();
            line3 = new Line();
            var canvas = new Canvas();
            Canvas.SetLeft(canvas, 0);
            Canvas.SetTop(canvas, 0);

            line1.IsHitTestVisible = false;
            line1.Stroke = Brushes.Black;
            line1.StrokeThickness = 1;
            line1.X1 = 0;
            line1.Y1 = 5;
            if (leftright)
            {
                line1.X2 = Math.Abs(xEnd - xStart) - 15;
            }
            else
            {
                line1.X2 = Math.Abs(xEnd - xStart) - 5;
            }
            line1.Y2 = 5;
            canvas.Children.Add(line1);

            if (leftright)
            {
                line2.IsHitTestVisible = false;
                line2.Stroke = Brushes.Black;
                line2.StrokeThickness = 1;
                // Both strokes start at the line's right end and go back 5 pixels to y 0 and y 10,
                // so in the example the tip is at (185, 5).
                line2.X1 = line1.X2;
                line2.Y1 = 5;
                line2.X2 = line1.X2 - 5;
                line2.Y2 = 0;
                canvas.Children.Add(line2);

                line3.IsHitTestVisible = false;
                line3.Stroke = Brushes.Black;
                line3.StrokeThickness = 1;
                line3.X1 = line1.X2;
                line3.Y1 = 5;
                line3.X2 = line1.X2-5;
                line3.Y2 = 10;
                canvas.Children.Add(line3);
            }
            else
            {
                line2.IsHitTestVisible = false;
                line2.Stroke = Brushes.Black;
                line2.StrokeThickness = 1;
                // Here the head sits at x 0, with strokes to (5, 0) and (5, 10), pointing left.
                line2.X1 = 0;
                line2.Y1 = 5;
                line2.X2 = 5;
                line2.Y2 = 0;
                canvas.Children.Add(line2);

                line3.IsHitTestVisible = false;
                line3.Stroke = Brushes.Black;
                line3.StrokeThickness = 1;
                line3.X1 = 0;
                line3.Y1 = 5;
                line3.X2 = 5;
                line3.Y2 = 10;
                canvas.Children.Add(line3);
            }
            Element.Content = canvas;
        }
    }
}
