using System.Runtime.InteropServices;

namespace TCVisionDemo
{
    // The region drawn with the mouse, marshalled to the PLC's struct of four UDINT.
    [StructLayout(LayoutKind.Sequential)]
    public class RectPosInfo
    {
        public uint X;
        public uint Y;
        public uint width;
        public uint height;
    }
}
