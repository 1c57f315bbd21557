using System.Collections.Generic;

namespace TCVisionDemo
{
    // The host reads it from an XML settings file with XmlSerializer.
    public class VisionConfigInfo
    {
        public List<CamaraInfo> camara = new List<CamaraInfo>();
    }

    public class CamaraInfo
    {
        public List<ImageInfo> imageinfo = new List<ImageInfo>();
    }
}
