/*
 * Builds an action bar: a white rectangle with a black outline that fills a ContentControl 10
 * pixels wide and at least 50 high. Equal MinWidth and MaxWidth fix the width, so a resize can
 * change only the height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace Sequence
{
    public class Working : IElement
    {
        public ContentControl Element;
        Rectangle rectangle;

        public Working()
        {
            Element = new ContentControl();
            rectangle = new Rectangle();
        }

        public string Name
        {
            get { return "Действие"; }
        }

        public int Height
        {
            get
            {
                // Reads back the height rounded to a whole number, ties to even.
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
            get { return 2; }
        }

        public void Draw()
        {
            Element.Tag = Name;
            Element.MinHeight = 50;
            Element.Height = 50;
            Element.Width = 10;
            Element.MaxWidth = 10;
            Element.MinWidth = 10;
            rectangle.IsHitTestVisible = false;
            rectangle.Stroke = Brushes.Black;
            rectangle.Fill = Brushes.White;
            // Stretch with no set size makes the rectangle take the ContentControl's size, so
            // changing Element.Height lengthens the bar.
            rectangle.HorizontalAlignment = HorizontalAlignment.Stretch;
            rectangle.VerticalAlignment = VerticalAlignment.Stretch;
            Canvas.SetLeft(rectangle, 0);
            Canvas.SetTop(rectangle, 0);
            Element.Content = rectangle;
        }

        /// <summary>
        /// Left empty: the bar is drawn by the parameterless overload alone.
        /// </summary>
        public void Draw(double xStart, double xEnd, bool leftright)
        {
        }
    }
}
