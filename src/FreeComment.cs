/*
 * Builds a free-standing text note whose whole content is a TextBox, resizeable from 120 by 12 up
 * to 180 by 80 pixels. A double-click makes the note editable, hit-testable and focused. Pressing
 * Return while it has focus makes it read-only again, returns focus to the element, turns off hit
 * testing and scrolls back to the start.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace Sequence
{
    public class FreeComment
    {
        public ContentControl Element;
        TextBox Comment;

        public FreeComment()
        {
            Element = new ContentControl();
            Comment = new TextBox();
            Comment.TextWrapping = TextWrapping.WrapWithOverflow;
            // A vertical scrollbar appears only once wrapped text is taller than the box.
            Comment.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Element.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.Element_MouseDoubleClick);
            Element.KeyDown += new System.Windows.Input.KeyEventHandler(this.Element_KeyDown);
        }

        private void Element_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return && Comment.IsFocused)
            {
                Comment.IsReadOnly = true;
                Element.Focus();
                Comment.IsHitTestVisible = false;
                Comment.ScrollToHome();
            }
        }

        private void Element_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Comment.IsReadOnly = false;
            Comment.IsHitTestVisible = true;
            Comment.Focus();
        }

        public string Name
        {
            get { return "Свободный комментарий"; }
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
            get { return 1; }
        }

        public void Draw()
        {
            Element.Tag = Name;
            Element.MinHeight = 12;
            Element.MinWidth = 120;
            Element.Height = 12;
            Element.Width = 120;
            Element.MaxHeight = 80;
            Element.MaxWidth = 180;

            // Wrap replaces the WrapWithOverflow set in the constructor, so long words are broken
            // across lines instead of running past the edge.
            Comment.TextWrapping = TextWrapping.Wrap;
            // A note holds at most 100 typed characters.
            Comment.MaxLength = 100;
            Comment.IsHitTestVisible = false;
            Comment.BorderThickness = new Thickness(1);
            // A 1-pixel transparent border keeps the same inset a visible border would give, while
            // showing no frame.
            Comment.BorderBrush = Brushes.Transparent;
            Comment.Background = Brushes.White;
            Comment.FontFamily = new FontFamily("Arial");
            Comment.FontSize = 10;
            // Stretch lets the TextBox follow the element's size when it is resized.
            Comment.HorizontalAlignment = HorizontalAlignment.Stretch;
            Comment.VerticalAlignment = VerticalAlignment.Stretch;
            Element.Content = Comment;
        }
    }
}
