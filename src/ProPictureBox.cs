using System.Drawing;
using System.Windows.Forms;

namespace TCVisionDemo
{
    public class ProPictureBox : PictureBox
    {
        // The image shows at 1:1 from the top-left, so the cursor's client position is its pixel.
        public Point GetMousePos()
        {
            return PointToClient(Cursor.Position);
        }
    }
}
