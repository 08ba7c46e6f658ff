/*
 * Builds a lifeline object: a fixed-width column holding an editable caption box at the top and a
 * dashed vertical line below it. The constructor wires mouse and key handlers on the
 * ContentControl, and Draw lays out the caption and line on a new canvas. A double-click makes the
 * caption editable, focused and hit-testable. Return, bubbling up from the caption, moves focus
 * back to the element and turns hit testing off, and losing focus scrolls the caption to its
 * start. Hovering copies a non-empty caption into the tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace Sequence
{
    public class DiagObject: IElement
    {
        public ContentControl Element;
        TextBox caption;

        public DiagObject()
        {
            Element = new ContentControl();
            caption = new TextBox();
            Element.MouseMove += new System.Windows.Input.MouseEventHandler(Element_MouseMove);
            Element.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.Element_MouseDoubleClick);
            Element.KeyDown += new System.Windows.Input.KeyEventHandler(this.Element_KeyDown);
            caption.TextWrapping = System.Windows.TextWrapping.WrapWithOverflow;
        }

        void Element_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // With empty text the tooltip is left as it was, so it keeps the last non-empty
            // caption.
            if (caption.Text != "")
            {
                Element.ToolTip = caption.Text;
            }
        }

        private void Element_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Acts only while the caption has focus; focusing the element makes the caption lose
            // focus, which also runs caption_LostFocus.
            if (e.Key == System.Windows.Input.Key.Return && caption.IsFocused)
            {
                Element.Focus();
                caption.IsHitTestVisible = false;
                caption.ScrollToHome();
            }
        }

        private void Element_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            caption.IsReadOnly = false;
            caption.Focus();
            caption.IsHitTestVisible = true;
        }

        public string Name
        {
            get { return "Объект"; }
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
            get { return 1; }
        }

        public void Draw()
        {
            Element.Tag = Name;
            Element.MinHeight = 50;
            Element.MaxHeight = 450;
            Element.MinWidth = 90;
            Element.MaxWidth = 90;
            // Width is pinned to 90 by equal Min and Max, while height starts at the 450 maximum
            // and may be set anywhere from 50 up.
            Element.Height = 450;
            Element.Width = 90;

            var canvas = new Canvas();
            Canvas.SetLeft(canvas, 0);
            Canvas.SetTop(canvas, 0);

            // The caption takes at most 40 typed characters and fills the top 90 by 35 pixels of
            // the column.
            caption.MaxLength = 40;
            caption.TextAlignment = TextAlignment.Center;
            // Return is left to Element_KeyDown, which ends editing.
            caption.AcceptsReturn = false;
            caption.LostFocus += caption_LostFocus;
            caption.HorizontalContentAlignment = HorizontalAlignment.Center;
            caption.VerticalContentAlignment = VerticalAlignment.Center;
            caption.FocusVisualStyle = null;
            caption.IsHitTestVisible = false;
            caption.TextWrapping = TextWrapping.Wrap;
            caption.BorderThickness = new Thickness(1);
            caption.BorderBrush = Brushes.Black;
            caption.FontFamily = new FontFamily("Arial");
            caption.FontSize = 12;
            
            caption.Height = 35;
            caption.Width = 90;

            caption.MinWidth = 90;
            caption.MaxWidth = 90;
            caption.MinHeight = 35;
            caption.MaxHeight = 35;

            Canvas.SetLeft(caption, 0);
            Canvas.SetTop(caption, 0);

            canvas.Children.Add(caption);

            var line = new Line();
            line.MinHeight = 15;
            line.MaxHeight = 450;
            line.IsHitTestVisible = false;
            line.Stroke = Brushes.Black;
            line.StrokeThickness = 1;
            var collection = new DoubleCollection();
            // The dash pattern is in units of stroke thickness: with thickness 1 that is 10-pixel
            // dashes and 5-pixel gaps.
            collection.Add(10);
            collection.Add(5);
            line.StrokeDashArray = collection;
            // x 45 is the middle of the 90-pixel width; the line runs from the caption's bottom at
            // y 35 to y 450.
            line.X1 = 45;
            line.Y1 = 35;
            line.X2 = 45;
            line.Y2 = 450;
            canvas.Children.Add(line);

            Element.Content = canvas;
        }

        void caption_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox x = e.Source as TextBox;
            x.ScrollToHome();
        }

        public void Draw(double xStart, double xEnd, bool leftright)
        {
        }
    }
}
