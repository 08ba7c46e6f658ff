/*
 * Runs a WPF sequence-diagram editor in which the mouse places diagram elements on canvWorkPanel,
 * and a finished diagram can be saved as a PNG or as .dxaml markup, reloaded and printed.
 * btnAdd_Click arms the isAdding flag and enables listElements. The next matching click then
 * places one element of the selected kind: a click on the empty canvas places an object or a free
 * comment, a click on a placed "Объект" control attaches a DelSelf or Working element, and two
 * clicks on action controls draw a message between them. btnRemove_Click arms isDeleting, and the
 * next canvas mouse-down removes the clicked control. Because XamlWriter does not persist event
 * handlers, LoadElement rebinds handlers by Tag when a file is opened.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Markup;

namespace Sequence
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set by btnAdd_Click and cleared as soon as one placement attempt finishes, so each Add
        /// click places at most one element.
        /// </summary>
        private bool isAdding; //is adding flag
        /// <summary>
        /// Armed by btnRemove_Click and consumed by the next canvas mouse-down, whether or not that
        /// click removed anything.
        /// </summary>
        private bool isDeleting; // flag for delete
        /// <summary>
        /// Holds the window's Resources; the code reads the "DesignerItemTemplate" and
        /// "DesignerItemTemplateResize" templates from it.
        /// </summary>
        private ResourceDictionary dictionary;
        /// <summary>
        /// Gates the hint texts, the save prompt in miCreate_Click and miSave_Click; set by
        /// creating or opening a diagram.
        /// </summary>
        private bool isFileOpened; // flag if some file is opened

        /// <summary>
        /// Path of the last created or saved file; it supplies the default name in the save dialog
        /// and the text shown in label.
        /// </summary>
        private String openedFileName;

        /// <summary>
        /// Counts clicks on action controls; a message is drawn on the second one. It is reset to 0
        /// by btnAdd_Click, by Element_MouseDown and by a delete click.
        /// </summary>
        private int pointForMessages;

        /// <summary>
        /// Only X is used: the left edge of the first action clicked, which serves as the message
        /// start.
        /// </summary>
        private Point startCoord;
        
        public MainWindow()
        {
            InitializeComponent();

            // Cached once so that every handler fetches templates from the same dictionary.
            dictionary = Resources;

            isFileOpened = false;

            //adding mouse move event handlers to control mouse behavior
            elObject.MouseMove += new MouseEventHandler(elObject_MouseMove);
            // The remaining subscriptions share handlers: the asynchronous element reuses the
            // synchronous hint and the self-deletion element reuses the action hint.
            btnRemove.MouseMove += new MouseEventHandler(btnRemove_MouseMove);
            btnRemove.MouseLeave += new MouseEventHandler(btnRemove_MouseLeave);
            elDelSelf.MouseMove += new MouseEventHandler(elAction_MouseMove);
            elAsinchr.MouseMove += new MouseEventHandler(elSinchr_MouseMove);
            elSinchr.MouseMove += new MouseEventHandler(elSinchr_MouseMove);
            elFreeComment.MouseMove += new MouseEventHandler(elObject_MouseMove);
            elAction.MouseMove += new MouseEventHandler(elAction_MouseMove);
            btnAdd.MouseMove += new MouseEventHandler(btnAdd_MouseMove);
            // The element list stays disabled until btnAdd_Click arms adding, so a selection alone
            // places nothing.
            listElements.IsEnabled = false;
            btnAdd.MouseLeave += new MouseEventHandler(btnAdd_MouseLeave);
            // A tunneling event, so the canvas sees clicks that land on its child controls too;
            // delete relies on this to find the clicked control through e.Source.
            canvWorkPanel.PreviewMouseDown += canvWorkPanel_PreviewMouseDown;
            // Adding is only possible once a diagram has been created or opened.
            btnAdd.IsEnabled = false;
            isDeleting = false;
            label.Content = "";
            startCoord = new Point();
        }

        //handler for elSinchr mouse move event
        private void elSinchr_MouseMove(object sender, MouseEventArgs e)
        {
            // Shown for both message elements, because both are bound to this handler.
            if (isFileOpened)
                label1.Content = "Разместите элемент выбрав Действие-источник и Действие-приемник";
        }

        //handler for element Action mouse move event
        private void elAction_MouseMove(object sender, MouseEventArgs e)
        {
            // Shared by the self-deletion and action elements, since both attach to a clicked
            // object.
            if (isFileOpened)
                label1.Content = "Резместите элемент щелчком мыши на Объекте диаграммы";
        }
        
        //handler for elObject mouse move event
        private void elObject_MouseMove(object sender, MouseEventArgs e)
        {
            // Shared by the object and free comment elements, since both are placed on the empty
            // canvas.
            if (isFileOpened)
                label1.Content = "Резместите элемент щелчком мыши на рабочем поле";
        }        
        
        //handler for btnRemove mouse leave event
        private void btnRemove_MouseLeave(object sender, MouseEventArgs e)

        {
            // Clears the hint on leave so the text does not outlive the hover.
            if (isFileOpened)
                label1.Content = "";
        }
        
        //handler for btnRemove mouse move event
        private void btnRemove_MouseMove(object sender, MouseEventArgs e)
        {
            if (isFileOpened)
                label1.Content = "Удалить элемент управления с рабочей области";
        }

        //handler for btnAdd mouse leave event
        private void btnAdd_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isFileOpened)
                label1.Content = "";
        }
        
        //handler for btnAdd mouse move event
        private void btnAdd_MouseMove(object sender, MouseEventArgs e)
        {
            if (isFileOpened)
                label1.Content = "Добавить на рабочую область элемент, выбранный из  списка";
        }

        /// <summary>
        /// Resets the message click counter so the next message counts its two clicks from zero,
        /// and cancels any pending delete.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            pointForMessages = 0;
            isDeleting = false;
            isAdding = true;
            listElements.IsEnabled = true;
        }
        
       //Adding new element on Canvas
        private void Element_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //--Adding action management
            if (isAdding && (listElements.SelectedItem == elDelSelf))
            {
                // Attaching to an object ends any half-made message, so the counter restarts.
                pointForMessages = 0;
                // Only an exact ContentControl source counts; for any other source isAdding stays
                // set and the user can click again.
                if (e.Source.GetType() == typeof(ContentControl))
                {
                    ContentControl control = e.Source as ContentControl;
                    // Position relative to the object control, so Y is the distance from the
                    // object's top edge.
                    Point curPosition = Mouse.GetPosition(control);
                    double left = Canvas.GetLeft(control);
                    double top = Canvas.GetTop(control);
                    
                    DelSelf element = new DelSelf();
                    element.Draw();

                   
                    // The object's lifeline (Children[1]) is stretched to the click; a click at Y
                    // = 120 gives a height and Y2 of 120, while a click at Y = 30 is clamped to
                    // the minimum of 45.
                    if (curPosition.Y > 45)
                    {
                        control.Height = curPosition.Y;
                        ((Line)((Canvas)control.Content).Children[1]).Y2 = curPosition.Y;
                    }
                    else
                    {
                        control.Height = 45;
                        ((Line)((Canvas)control.Content).Children[1]).Y2 = 45;
                    }

                    element.Element.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                    // Centres the new element horizontally on the object, e.g. left 100, object
                    // width 90, element width 20 gives 100 + 45 - 10 = 135.
                    Canvas.SetLeft(element.Element, left + control.Width / 2 - element.Element.Width / 2);
                    // Centres the element vertically on the object's bottom edge, which was just
                    // moved to the click.
                    Canvas.SetTop(element.Element, top + control.Height - element.Element.Height / 2);
                    
                    canvWorkPanel.Children.Add(element.Element);
                    Panel.SetZIndex(element.Element, element.ZIndex);
                    
                    isAdding = false;
                    listElements.IsEnabled = false;
                }
            }

            // Not an else-branch, but the first branch clears isAdding, so only one branch can
            // place an element per click.
            if (isAdding && (listElements.SelectedItem == elAction))
            {
                pointForMessages = 0;
                if (e.Source.GetType() == typeof(ContentControl))
                {
                    ContentControl control = e.Source as ContentControl;
                    double left = Canvas.GetLeft(control);
                    double top = Canvas.GetTop(control);
                    Working element = new Working();
                    element.Draw();
                    // Makes the new action clickable as a message endpoint through
                    // Action_MouseDown.
                    element.Element.PreviewMouseLeftButtonDown += Action_MouseDown;
                    element.Element.MouseMove += Element_MouseMove;
                    element.Element.MouseLeave += Element_MouseLeave;
                    element.Element.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                    // Places the action 5 left of the object's centre and 45 below its top, the
                    // same 45 used as the minimum object height.
                    Canvas.SetLeft(element.Element, left + control.Width / 2 - 5);
                    Canvas.SetTop(element.Element, top + 45);

                    canvWorkPanel.Children.Add(element.Element);
                    Panel.SetZIndex(element.Element, element.ZIndex);

                    isAdding = false;
                    listElements.IsEnabled = false;
                }
            }
        }

        private void Action_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Counted on every click on an action, even when not adding, so the value may already
            // exceed 2; btnAdd_Click resets it before a message is built.
            pointForMessages += 1;
            ContentControl control = e.Source as ContentControl;
            // The first click records the start, using the left edge of the clicked control.
            if (pointForMessages == 1)
                startCoord.X = Canvas.GetLeft(control);
            // The second click completes an asynchronous message; later clicks do nothing until
            // the counter is reset.
            if (isAdding && (pointForMessages == 2) && (listElements.SelectedItem == elAsinchr))
            {
                double left = Canvas.GetLeft(control);
                AsynchMes element = new AsynchMes();
                // The end point is the centre of the second control, while the start is the first
                // control's left edge.
                double endPoint = left + control.Width/2;
                // Messages shorter than 45 are not drawn; e.g. start 100 and end 130 differ by 30,
                // so nothing is added.
                if (Math.Abs(startCoord.X - endPoint) >= 45)
                {
                    bool isInvert = false;

                    // isInvert is true when the message runs left to right.
                    if (startCoord.X < endPoint)
                        isInvert = true;
                    element.Draw(startCoord.X, endPoint, isInvert);
                    element.Element.SizeChanged += Element_SizeChanged;
                    element.Element.MouseMove += Element_MouseMove;
                    element.Element.MouseLeave += Element_MouseLeave;
                    element.Element.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;

                    // Left-to-right messages start 10 right of the start point; otherwise they
                    // start 5 right of the end, e.g. start 300 and end 150 gives a left of 155.
                    if (isInvert)
                    {
                        Canvas.SetLeft(element.Element, startCoord.X + 10);
                        Canvas.SetTop(element.Element, Canvas.GetTop(control));
                    }
                    else
                    {
                        Canvas.SetLeft(element.Element, endPoint + 5);
                        Canvas.SetTop(element.Element, Canvas.GetTop(control));
                    }
                    canvWorkPanel.Children.Add(element.Element);
                    Panel.SetZIndex(element.Element, element.ZIndex);

                }
                // Cleared whether or not a message was drawn, so a message that was too short
                // needs a new Add click.
                isAdding = false;
                listElements.IsEnabled = false;
            }

            // Same placement logic as the asynchronous branch; only the element class differs.
            if (isAdding && (pointForMessages == 2) && (listElements.SelectedItem == elSinchr))
            {
                double left = Canvas.GetLeft(control);

                SynchMes element = new SynchMes();

                double endPoint = left + control.Width / 2;
                if (Math.Abs(startCoord.X - endPoint) >= 45)
                {
                    bool isInvert = false;

                    if (startCoord.X < endPoint)
                        isInvert = true;
                    element.Draw(startCoord.X, endPoint, isInvert);
                    element.Element.SizeChanged += Element_SizeChanged;
                    element.Element.MouseMove += Element_MouseMove;
                    element.Element.MouseLeave += Element_MouseLeave;
                    element.Element.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;

                    if (isInvert)
                    {
                        Canvas.SetLeft(element.Element, startCoord.X + 10);
                        Canvas.SetTop(element.Element, Canvas.GetTop(control));
                    }
                    else
                    {
                        Canvas.SetLeft(element.Element, endPoint + 5);
                        Canvas.SetTop(element.Element, Canvas.GetTop(control));
                    }
                    
                    canvWorkPanel.Children.Add(element.Element);
                    Panel.SetZIndex(element.Element, element.ZIndex);

                }
                isAdding = false;
                listElements.IsEnabled = false;
            }
            
        }
        
        //adding elements on canvas from data file
        private void LoadElement(ContentControl control)
        {
            // The Tag string selects which handlers to rebind; a control whose Tag matches none of
            // these strings is not added to the canvas, and a null Tag throws, which
            // miOpen_Click's catch handles.
            if (control.Tag.ToString() == "Объект")
            {
                control.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                control.MouseDoubleClick += control_MouseDoubleClick;
                control.MouseDoubleClick += control_MouseDoubleClick;
                control.PreviewMouseLeftButtonDown += Element_MouseDown;
                control.SizeChanged += Element_SizeChanged;
                control.MouseMove += Element_MouseMove;
                control.MouseLeave += Element_MouseLeave;
                canvWorkPanel.Children.Add(control);
                return;
            }

            // Gets no handlers, as in Element_MouseDown when this element is first created.
            if (control.Tag.ToString() == "Самоудаление")
            {
                control.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                canvWorkPanel.Children.Add(control);
                return;
            }

            // Rebinds the same handlers that Element_MouseDown attaches to a new action, so loaded
            // actions still act as message endpoints.
            if (control.Tag.ToString() == "Действие")
            {
                control.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                control.PreviewMouseLeftButtonDown += Action_MouseDown;
                control.MouseMove += Element_MouseMove;
                control.MouseLeave += Element_MouseLeave;
                canvWorkPanel.Children.Add(control);
                return;
            }

            // The double-click handler lets the comment's text box be focused for editing.
            if (control.Tag.ToString() == "Свободный комментарий")
            {
                control.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                control.MouseDoubleClick += control_MouseDoubleClick;
                control.MouseMove += Element_MouseMove;
                control.MouseLeave += Element_MouseLeave;
                canvWorkPanel.Children.Add(control);
                return;
            }

            // Message controls need SizeChanged so their line and arrowhead follow resizing.
            if (control.Tag.ToString() == "Cинхронное сообщение")
            {
                control.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                control.SizeChanged += Element_SizeChanged;
                control.MouseMove += Element_MouseMove;
                control.MouseLeave += Element_MouseLeave;
                canvWorkPanel.Children.Add(control);

                return;
            }

            if (control.Tag.ToString() == "Асинхронное сообщение")
            {
                // No template is assigned here; the loaded one stays until the first MouseMove or
                // MouseLeave swaps it.
                control.SizeChanged += Element_SizeChanged;
                control.MouseMove += Element_MouseMove;
                control.MouseLeave += Element_MouseLeave;
                canvWorkPanel.Children.Add(control);
            }
        }

        private void control_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Expects a TextBox: inside a Canvas at Children[0] for objects, or as the direct
            // content otherwise; any other layout makes a cast throw.
            ContentControl control = e.Source as ContentControl;
            if (control.Tag.ToString() == "Объект")
            {
                ((TextBox) ((Canvas) control.Content).Children[0]).Focus();
                ((TextBox) ((Canvas) control.Content).Children[0]).TextWrapping = TextWrapping.Wrap;
                return;
            }
            ((TextBox)control.Content).Focus();
            ((TextBox)control.Content).TextWrapping = TextWrapping.Wrap;
        }

        private void Element_MouseLeave(object sender, MouseEventArgs e)
        {
            // sender is the control the handler was attached to, so the template swap affects that
            // control itself.
            ContentControl control = (ContentControl)sender;
            control.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
        }
        
        private void Element_MouseMove(object sender, MouseEventArgs e)
        {
            ContentControl control = (ContentControl)sender;
            // Shows the resize template while the pointer is over the control; Element_MouseLeave
            // restores the plain one.
            control.Template = dictionary["DesignerItemTemplateResize"] as ControlTemplate;
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Clears the drawing only; the file state and name stay as they were.
            canvWorkPanel.Children.Clear();
        }

        //Export to XAML file
        private void ExportToXAML(Uri path, Canvas surface)
        {
            // FileMode.Create overwrites an existing file; the whole canvas is written, which
            // miOpen_Click later reads back as a Canvas.
            FileStream s = new FileStream(path.LocalPath, FileMode.Create);
            XamlWriter.Save(surface, s);
            s.Close();
        }

        //Export to png file
        private void CreateSaveBitmap(Canvas canvas, string filename)
        {
            // The bitmap takes the canvas's set Width and Height; at 96 dpi one pixel equals one
            // device-independent unit, and Pbgra32 keeps transparency.
            var rtb = new RenderTargetBitmap((int)canvas.Width, (int)canvas.Height, 96d, 96d, PixelFormats.Pbgra32);
            // Measure and Arrange at that size bring the layout up to date before rendering.
            canvas.Measure(new Size((int)canvas.Width, (int)canvas.Height));
            canvas.Arrange(new Rect(new Size((int)canvas.Width, (int)canvas.Height)));
            rtb.Render(canvas);

            //encoding as png
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            //saving
            using (var fs = File.Create(filename))
            {
                // File.Create overwrites any existing file of that name.
                encoder.Save(fs);
            }
        }

        /// <summary>
        /// Returns true only when a file was written; a cancelled dialog or an exception returns
        /// false, which miCreate_Click uses to keep the current diagram.
        /// </summary>
        private bool SaveDiagramm()
        {
            try
            {
                SaveFileDialog savefile = new SaveFileDialog();
                savefile.FileName = System.IO.Path.GetFileNameWithoutExtension(openedFileName);
                savefile.DefaultExt = ".png";
                savefile.Filter = "Изображение (.png)|*.png|XAML-deployment (.dxaml)|*.dxaml";
                if (savefile.ShowDialog() == true)
                {
                    // FilterIndex is 1-based, so 1 is the PNG filter and anything else is the
                    // .dxaml filter.
                    if(savefile.FilterIndex == 1)
                        CreateSaveBitmap(canvWorkPanel, savefile.FileName);
                    else
                    {
                        // Forces the .dxaml extension whatever was typed; e.g. "D:\a\x.png" saved
                        // with the XAML filter becomes "D:\a//x.dxaml".
                        Uri uri = new Uri(System.IO.Path.GetDirectoryName(savefile.FileName) + "//" +
                                          System.IO.Path.GetFileNameWithoutExtension(savefile.FileName) + ".dxaml");
                        ExportToXAML(uri, canvWorkPanel);
                    }
                    // Stores the name as chosen in the dialog, even when the file actually written
                    // got a changed extension.
                    openedFileName = savefile.FileName;
                    label.Content = System.IO.Path.GetFileName(openedFileName);
                    return true;
                }
                return false;
            }
            catch
            {
                label1.Content = "Ошибка сохранения файла";
                return false;
            }
            
        }

        private void miCreate_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                 // The save prompt appears only when a diagram is already open.
                 if (isFileOpened)
                 {
                     MessageBoxResult result =
                                     MessageBox.Show("Сохранить изменения в диаграмме " + System.IO.Path.GetFileName(openedFileName) + "?",
                                                     "Сохранение",
                                                     MessageBoxButton.YesNo,
                                                     MessageBoxImage.Asterisk);
                     // A cancelled or failed save keeps the current diagram.
                     if (result == MessageBoxResult.Yes && !SaveDiagramm())
                         return;
                 }

                // CreateDefaultFile clears the canvas, so this runs only after the old diagram was
                // saved or deliberately dropped.
                openedFileName = CreateDefaultFile();
                btnAdd.IsEnabled = true;
                label.Content = System.IO.Path.GetFileName(openedFileName);
                isFileOpened = true;

            }
            catch(Exception)
            {
                // Any failure in creating the file, such as the folder being unwritable, ends here
                // with the open state unchanged.
                label1.Content = "Ошибка создания файла";
            }

        }

        private string CreateDefaultFile()
        {
            canvWorkPanel.Children.Clear();
            // Uses a fixed folder and file name, so every new diagram overwrites the same PNG.
            Directory.CreateDirectory(@"C:\SequenceDesigner");
            string fileName = @"c:\SequenceDesigner\" + "НоваяДиаграмма.png";
            // Renders the canvas that was just cleared, so the file holds an empty image of the
            // canvas size.
            CreateSaveBitmap(canvWorkPanel, fileName);
            label1.Content = "Файл " + fileName + " успешно создан";
            return fileName;
        }

        private void miSave_Click(object sender, RoutedEventArgs e)
        {
            // Without a created or opened diagram there is nothing to save.
            if (!isFileOpened)
            {
                label1.Content = "Нет открытого файла для сохранения";
                return;
            }

            SaveDiagramm();
        }

        private void miHelp_Click(object sender, RoutedEventArgs e)
        {
            Help hlp = new Help();
            // Show opens the help window without blocking this one.
            hlp.Show();
        }

        //Button remove click event
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Only arms deletion; the removal happens in canvWorkPanel_PreviewMouseDown on the
            // next click.
            isDeleting = true;
        }
        
        private void canvWorkPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click on the empty canvas places an object when adding and elObject is selected.
            if (isAdding && listElements.SelectedItem == elObject)
            {
                Point curPosition = Mouse.GetPosition(canvWorkPanel);
                DiagObject element = new DiagObject();
                element.Draw();
                element.Element.MouseMove += Element_MouseMove;
                element.Element.MouseLeave += Element_MouseLeave;
                element.Element.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                element.Element.SizeChanged += Element_SizeChanged;
                // Lets the object accept clicks that attach self-deletion and action elements
                // through Element_MouseDown.
                element.Element.PreviewMouseLeftButtonDown += Element_MouseDown;

                // Offsets the element so the click lands 45 right of and 17 below its top-left
                // corner.
                Canvas.SetLeft(element.Element, curPosition.X - 45);
                Canvas.SetTop(element.Element, curPosition.Y - 17);
                canvWorkPanel.Children.Add(element.Element);
                Panel.SetZIndex(element.Element, element.ZIndex);
                isAdding = false;
                listElements.IsEnabled = false;
            }
            else if (isAdding && listElements.SelectedItem == elFreeComment)
            {
                Point curPosition = Mouse.GetPosition(canvWorkPanel);
                FreeComment element = new FreeComment();
                element.Draw();
                element.Element.MouseMove += Element_MouseMove;
                element.Element.MouseLeave += Element_MouseLeave;
                element.Element.Template = dictionary["DesignerItemTemplate"] as ControlTemplate;
                // Offsets the comment so the click lands 60 right of and 6 below its top-left
                // corner.
                Canvas.SetLeft(element.Element, curPosition.X - 60);
                Canvas.SetTop(element.Element, curPosition.Y - 6);
                canvWorkPanel.Children.Add(element.Element);
                Panel.SetZIndex(element.Element, element.ZIndex);
                isAdding = false;
                listElements.IsEnabled = false;
            }
           
            // Runs after every canvas mouse-down, so keyboard focus returns to btnAdd.
            btnAdd.Focus();

            if (isDeleting)
            {
                pointForMessages = 0;
                // Only a clicked ContentControl is removed; a click on the bare canvas only
                // disarms delete.
                if (e.Source.GetType() == typeof(ContentControl))
                {
                    ContentControl selected = e.Source as ContentControl;
                    // The source must be a direct child of the canvas; otherwise IndexOf returns
                    // -1, which RemoveAt rejects with an exception.
                    int index = canvWorkPanel.Children.IndexOf(selected); 
                    canvWorkPanel.Children.RemoveAt(index);
                }
                isDeleting = false;
            }
            
        }
        
        private void Element_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps each control's inner shapes matched to its new size, chosen by Tag.
            if (e.Source.GetType() == typeof(ContentControl))
            {
                ContentControl source = e.Source as ContentControl;
                if (source.Tag.ToString() == "Объект")
                {
                    ((Line)((Canvas)source.Content).Children[1]).Y2 = source.Height;
                    return;
                }

                if (source.Tag.ToString() == "Cинхронное сообщение")
                {
                    ((Line)((Canvas)source.Content).Children[0]).X2 = source.Width - 5;
                    PointCollection points = ((Polygon) ((Canvas) source.Content).Children[1]).Points;
                    // The direction is read from the current polygon: tip X greater than base X
                    // means it points right. At width 100 a right arrow becomes tip (100,5) with
                    // base (95,0) and (95,10); otherwise the tip stays at (0,5).
                    if (points[0].X > points[1].X)
                    {
                        points[0] = new Point(source.Width, 5);
                        points[1] = new Point(source.Width - 5, 0);
                        points[2] = new Point(source.Width - 5, 10);
                    }
                    else
                    {
                        points[0] = new Point(0, 5);
                        points[1] = new Point(5, 0);
                        points[2] = new Point(5, 10);
                    }

                    return;
                }

                if (source.Tag.ToString() == "Асинхронное сообщение")
                {
                    ((Line)((Canvas)source.Content).Children[0]).X2 = source.Width;
                    // A non-zero X1 means the tip is at the right end; e.g. at width 80 the
                    // strokes run from 80 back to 75.
                    if (((Line)((Canvas)source.Content).Children[1]).X1 != 0)
                    {
                        ((Line)((Canvas)source.Content).Children[1]).X1 = source.Width;
                        ((Line)((Canvas)source.Content).Children[1]).X2 = source.Width - 5;
                        ((Line)((Canvas)source.Content).Children[2]).X1 = source.Width;
                        ((Line)((Canvas)source.Content).Children[2]).X2 = source.Width - 5;
                    }
                    else
                    {
                        ((Line)((Canvas)source.Content).Children[1]).X1 = 0;
                        ((Line)((Canvas)source.Content).Children[1]).X2 = 5;
                        ((Line)((Canvas)source.Content).Children[2]).X1 = 0;
                        ((Line)((Canvas)source.Content).Children[2]).X2 = 5;
                    }
                }
            }

        }

        private void miPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                // Prints the canvas as currently rendered, with "WPF Diagram" as the print job
                // description.
                printDialog.PrintVisual(canvWorkPanel, "WPF Diagram");
            }
        }

        //Open from an XAML file
        private void miOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog file = new OpenFileDialog();
            Canvas loadedCanvas = null;
             
            try
            {
                file.DefaultExt = ".xaml";
                // Only .dxaml files are offered, the format ExportToXAML writes.
                file.Filter = "XAML-deployment (.dxaml)|*.dxaml";
                if (file.ShowDialog() == true)
                {
                    Uri uri = new Uri(file.FileName);
                    // DiagramXamlReader refuses the markup that could run code, such as ObjectDataProvider.
                    using (FileStream s = new FileStream(uri.LocalPath, FileMode.Open))
                        loadedCanvas = (Canvas)XamlReader.Load(new DiagramXamlReader(s));
                    // The current drawing is cleared only after the file was read and parsed.
                    canvWorkPanel.Children.Clear();

                    // Each child must leave loadedCanvas before LoadElement adds it to
                    // canvWorkPanel, because a UIElement can have only one visual parent.
                    while (loadedCanvas.Children.Count > 0)
                    {
                        var f = loadedCanvas.Children[0];
                        loadedCanvas.Children.Remove(f);
                        // A child that is not a ContentControl makes this cast throw, which the
                        // catch below reports.
                        LoadElement((ContentControl)f);
                    }
                    // Opening enables adding the same way that creating a diagram does.
                    isFileOpened = true;
                    btnAdd.IsEnabled = true;
                    label.Content = System.IO.Path.GetFileName(file.FileName);
                }
            }
             catch (Exception)
            {
                // Any failure in reading, parsing or rebinding lands here with an error text in
                // label1.
                label1.Content = "Ошибка открытия файла " + System.IO.Path.GetFileName(file.FileName) + ". Файл поврежден или используется другой программой";
                // Only a partly loaded diagram is cleared; a file that could not be read leaves the canvas as it was.
                if (loadedCanvas != null)
                    canvWorkPanel.Children.Clear();
                
            }
        }
    }
}
