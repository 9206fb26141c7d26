/*
 * IRect joins a position and a size; RectBase is a mutable implementation, and CropService reads
 * PosX and PosY as the top-left corner.
 */
namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    public interface IRect : IPosition, ISize
    {
    }

    public class RectBase : IRect
    {
        public int PosX { get; set; }
        public int PosY { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public RectBase(int posX, int posY, int width, int height)
        {
            PosX = posX;
            PosY = posY;
            Width = width;
            Height = height;
        }
    }
}
