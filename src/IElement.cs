/*
 * Contract shared by diagram elements: name, size, resize flag, layer and two drawing overloads.
 */
namespace Sequence
{
    public interface IElement
    {
        string Name { get; }
        int Height { get; set; }
        int Width { get; set; }
        bool Resizeable { get; }
        int ZIndex { get; }
        void Draw();
        void Draw(double xStart, double xEnd, bool leftright);
    }
}
