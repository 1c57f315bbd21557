namespace TCVisionDemo
{
    // One image of a camera: name is shown in the image selector, plcname is the PLC symbol of
    // the image. The other fields hold a frame as UpdateImage reads it from the PLC.
    public class ImageInfo
    {
        public string name;
        public string plcname;
        public uint nImageWidth;
        public uint nImageHeight;
        public uint nSrcImageWidth;
        public uint nSrcImageHeight;
        public ulong nSrcImageSize;
        public ulong nImageSize;
        public byte[] bitmapBytes;
    }
}
