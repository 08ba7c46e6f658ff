/*
 * Draws a self-deletion mark: a fixed 20 by 20 black cross made of two diagonal lines, reported as
 * not resizeable. Both Line objects are created once in the constructor, and each Draw places them
 * on a fresh canvas that becomes the ContentControl's content.
 */
using System;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;

namespace Sequence
{
    public class DelSelf
    {
        public ContentControl Element;
        Line line1;
        Line line2;

        public DelSelf()
        {
            Element = new ContentControl();
            line1 = new Line();
            line2 = new Line();
            
        }

        public string Name
        {
            get { return "Самоудаление"; }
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
            get { return false; }
        }

        public int ZIndex
        {
            // Layer value 2, the same as the action bar; objects and free comments use 1 and
            // messages 3.
            get { return 2; }
        }

        public void Draw()
        {
            Element.Tag = Name;
            Element.Height = 20;
            Element.Width = 20;

            var canvas = new Canvas();
            Canvas.SetLeft(canvas, 0);
            Canvas.SetTop(canvas, 0);

            // Hit testing is off on the lines, so pointer input does not stop at them.
            line1.IsHitTestVisible = false;
            line1.Stroke = Brushes.Black;
            line1.StrokeThickness = 2;
            // Thickness-2 lines join opposite corners of the 20-pixel square: top-left to
            // bottom-right here, bottom-left to top-right below.
            line1.X1 = 0;
            line1.Y1 = 0;
            line1.X2 = 20;
            line1.Y2 = 20;
            canvas.Children.Add(line1);

            line2.IsHitTestVisible = false;
            line2.Stroke = Brushes.Black;
            line2.StrokeThickness = 2;
            line2.X1 = 0;
            line2.Y1 = 20;
            line2.X2 = 20;
            line2.Y2 = 0;
            canvas.Children.Add(line2);
            Element.Content = canvas;
        }
    }
}
