/*
 * Builds a synchronous-message arrow: a 10-pixel-high ContentControl with a horizontal line and a
 * solid black triangular head. Only the three-argument Draw makes the shape. With leftright the
 * head goes at the right end and the span is shortened by 15 pixels; otherwise the head is at the
 * left end and the full span is used.
 */
using System;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;

namespace Sequence
{
    class SynchMes
    {
        public ContentControl Element;
        Line line1;
        Polygon polygon;

        public SynchMes()
        {
            Element = new ContentControl();
        }

        public string Name
        {
            get { return "Cинхронное сообщение"; }
        }

        public int Height
        {
            get
            {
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
        /// Left empty; the shape depends on the end coordinates passed to the other overload.
        /// </summary>
        public void Draw()
        {
        }

        public void Draw(double xStart, double xEnd, bool leftright)
        {
            Element.Tag = Name;
            Element.Height = 10;
            Element.MinWidth = 100;
            Element.MaxWidth = 500;
            // Example with xStart 100 and xEnd 300: leftright gives width and line end 185,
            // otherwise 200; the Min and Max limits hold the laid-out width between 100 and 500.
            if (leftright)
            {
                Element.Width = Math.Abs(xEnd - xStart) - 15;
            }
            else
            {
                Element.Width = Math.Abs(xEnd - xStart);
            }
            Element.MinHeight = 10;
            Element.MaxHeight = 10;

            // New shapes on each call, so a second Draw does not add shapes that a previous canvas holds.
            line1 = new Line();
            polygon = new Polygon();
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
                line1.X2 = Math.Abs(xEnd - xStart);
            }
            line1.Y2 = 5;
            canvas.Children.Add(line1);

            if (leftright)
            {
                polygon.IsHitTestVisible = false;
                polygon.Stroke = Brushes.Black;
                // In the example the points are (185, 5), (180, 0) and (180, 10): a tip at the
                // line's end and a 5-pixel-deep base spanning the full 10-pixel height. Polygon
                // joins the last point back to the first.
                Point p1 = new Point(xEnd - xStart - 15, 5);
                Point p2 = new Point(xEnd - xStart - 15 - 5, line1.Y1 - 5);
                Point p3 = new Point(xEnd - xStart - 15 - 5, line1.Y1 + 5);
                polygon.Points.Add(p1);
                polygon.Points.Add(p2);
                polygon.Points.Add(p3);
                polygon.Fill = Brushes.Black;
            }
            else
            {
                polygon.IsHitTestVisible = false;
                polygon.Stroke = Brushes.Black;
                // A mirrored head with its tip at x 0 and its base at x 5, pointing left.
                Point p1 = new Point(0, 5);
                Point p2 = new Point(5, line1.Y1 - 5);
                Point p3 = new Point(5, line1.Y1 + 5);
                polygon.Points.Add(p1);
                polygon.Points.Add(p2);
                polygon.Points.Add(p3);
                polygon.Fill = Brushes.Black;
            }
            canvas.Children.Add(polygon);
            Element.Content = canvas;
        }
    }
}
