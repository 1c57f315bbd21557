/*
 * Shows images fetched over ADS from vision objects in the PLC, and lets the user drag a rectangle
 * over them that is written back to the PLC. SetVisionConfig has to run before Load, because Load
 * fills the image list from the chosen camera entry; picking an entry then creates the two RPC
 * handles that UpdateImage calls. UpdateImage first asks for the bitmap size, then sizes its read
 * buffer from that answer and fetches the encoded bytes. The mouse handlers share the press point
 * and the rectangle, and on page 0 they push it to the PLC.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TwinCAT.Ads;
using System.IO;

namespace TCVisionDemo
{
    public partial class CarmraPage : UserControl
    {
        private ProPictureBox proPictureBox1;
        private VisionConfigInfo _visionInfo;
        private Panel panelTop;
        private Panel panelImage;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Indexes _visionInfo.camara, and only the value 0 sends the rectangle to the PLC.
        /// </summary>
        private int _nPIndex = 0;
        /// <summary>
        /// ADS handles for the two RPC methods; 0 means no handle is held, and both are replaced
        /// whenever the image selection changes.
        /// </summary>
        int hGetBitmapSize = 0;
        int hGetBitmapImage = 0;
        CxFlatUI.CxFlatComboBox cbImageSel;
        CxFlatUI.CxFlatTextBox cxFlatTextBox5;
        /// <summary>
        /// Rectangle in picture coordinates, built by SetDrawRect and exposed through rcSelectPos.
        /// </summary>
        private RectPosInfo _nDrawRectPos = new RectPosInfo();
        private bool _bMousePress = false;
        private Point _ptMouseDown;
        public CarmraPage()
        {
            InitializeComponent();
        }
        private void CarmraPage_Load(object sender, EventArgs e)
        {
            // Items are added in imageinfo order, so the combo index maps straight back to
            // imageinfo in cbImageSel_SelectedIndexChanged.
            for (int i = 0; i < _visionInfo.camara[_nPIndex].imageinfo.Count; i++)
            {
                cbImageSel.Items.Add(_visionInfo.camara[_nPIndex].imageinfo[i].name);
            }
            // Setting the index raises SelectedIndexChanged, which creates the handles; with an
            // empty imageinfo list this assignment throws.
            cbImageSel.SelectedIndex = 0;
        }
        public void SetVisionConfig(VisionConfigInfo info,int nPageIndex)
        {
            _visionInfo = info;
            _nPIndex = nPageIndex;
        }

        public TcAdsClient adsClient{ get; set; }

        public RectPosInfo rcSelectPos
        {
            get
            {
                return _nDrawRectPos;
            }
        }

        public void UpdateImage()
        {
            try
            {
                ImageInfo info = new ImageInfo();
                // The request holds two 4-byte values (8 bytes); the 20-byte reply holds a 4-byte
                // HRESULT, an 8-byte size, then width and height.
                using (var writer = new System.IO.BinaryWriter(new TwinCAT.Ads.AdsStream(8)))
                {
                    using (var reader = new System.IO.BinaryReader(new AdsStream(20)))
                    {
                       
                        writer.Write(info.nImageWidth);
                        writer.Write(info.nImageHeight);
                        // Index group 0xF005 with the method handle as offset invokes the RPC; the
                        // reader's stream receives the reply and the writer's stream is sent.
                        adsClient.ReadWrite(0xF005 /* TCADS_CONTROLCMD */, (uint)hGetBitmapSize, (AdsStream)reader.BaseStream, (AdsStream)writer.BaseStream);
                        var hresult = reader.ReadInt32();
                        // A set top bit marks a failing HRESULT; the throw lands in the empty
                        // catch, so the current picture stays as it was.
                        if ((hresult & 0x80000000) != 0) throw new ArgumentException($"RpcCallFailed: LoadPictureError 0x{hresult:X}");

                        info.nSrcImageSize = reader.ReadUInt64();
                        info.nSrcImageWidth = reader.ReadUInt32();
                        info.nSrcImageHeight = reader.ReadUInt32();
                    }
                }
                info.bitmapBytes = new byte[info.nSrcImageSize];
               using (var writer = new System.IO.BinaryWriter(new TwinCAT.Ads.AdsStream(16)))
                {
                   // Reply length is 4 for the HRESULT, 8 for the size, the image bytes, then 4
                   // each for width and height, e.g. a 1000-byte image needs 1020.
                   using (var reader = new System.IO.BinaryReader(new AdsStream(12 + (int)info.nSrcImageSize + 4 + 4)))
                    {// nSrcImageSize nImageWidth nImageHeight
                        // Sends 16 bytes: the 8-byte size from the first call plus width and
                        // height.
                        writer.Write(info.nSrcImageSize);
                        writer.Write(info.nImageWidth);
                        writer.Write(info.nImageHeight);
                        adsClient.ReadWrite(0xF005 /* TCADS_CONTROLCMD */, (uint)hGetBitmapImage, (AdsStream)reader.BaseStream, (AdsStream)writer.BaseStream);
                        var hresult = reader.ReadInt32();
                        if ((hresult & 0x80000000) != 0) throw new ArgumentException($"RpcCallFailed: LoadPictureError 0x{hresult:X}");

                        info.nImageSize = reader.ReadUInt64();
                        info.bitmapBytes = reader.ReadBytes((int)info.nImageSize);
                        info.nImageWidth = reader.ReadUInt32();
                        info.nImageHeight = reader.ReadUInt32();

                        //将图像显示
                        Image imgOld = proPictureBox1.Image;
                        // A Bitmap built from a stream needs that stream for its lifetime, so the
                        // outer copy is taken to detach it from ms; ms, the inner bitmap and the
                        // frame shown before are released.
                        using (MemoryStream ms = new MemoryStream(info.bitmapBytes))
                        using (Bitmap bmp = new Bitmap(ms))
                            proPictureBox1.Image = new Bitmap(bmp);
                        // The previous image is disposed only after the new copy is assigned, so
                        // the box never points at a disposed image.
                        imgOld.Dispose();
                    }
                }
               // GetPixel throws when the mouse position lies outside the bitmap; the catch
               // absorbs it, leaving both labels unchanged.
               Point p = proPictureBox1.GetMousePos();
                Color color = ((Bitmap)proPictureBox1.Image).GetPixel(p.X, p.Y);
               label1.Text = string.Format("X={0},Y={1}", p.X, p.Y);
                label2.Text = string.Format("R={0},G={1},B={2}", color.R, color.G, color.B);
            }
            catch (Exception)
            {
            }
        }

        private void cbImageSel_SelectedIndexChanged(object sender, EventArgs e)
        {
            string strName =  _visionInfo.camara[_nPIndex].imageinfo[cbImageSel.SelectedIndex].plcname;
            // Old handles are released before new ones are made, so each selection holds at most
            // one pair.
            if(hGetBitmapSize!= 0)
                adsClient.DeleteVariableHandle(hGetBitmapSize);
            if(hGetBitmapImage!= 0)
                adsClient.DeleteVariableHandle(hGetBitmapImage);
            hGetBitmapSize = adsClient.CreateVariableHandle(strName + "#<<ITcVnBitmapExportRpcUnlocked>>GetBitmapSize");
            if(hGetBitmapSize != 0)
                hGetBitmapImage = adsClient.CreateVariableHandle(strName + "#<<ITcVnBitmapExportRpcUnlocked>>GetBitmapImageRpcUnlocked");
        }

        private void btnRect_Click(object sender, EventArgs e)
        {
             
        }

        private void pictureImage_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The press point is kept in picture coordinates and becomes the fixed corner for
                // SetDrawRect.
                _nDrawRectPos.X =(uint)proPictureBox1.GetMousePos().X;
                _nDrawRectPos.Y = (uint)proPictureBox1.GetMousePos().Y;
                _ptMouseDown = new Point((int)_nDrawRectPos.X, (int)_nDrawRectPos.Y);
                _bMousePress = true;
            }
        }

        private void pictureImage_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _bMousePress = false;
                SetDrawRect();
                // Only page 0 writes the final rectangle to Prg_Vision.stDrawRoi.
                if(_nPIndex == 0)
                adsClient.WriteSymbol("Prg_Vision.stDrawRoi", _nDrawRectPos, true);
            }
        }

        private void pictureImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Requires a left press recorded by MouseDown, so a drag that started elsewhere is
                // ignored.
                if(_bMousePress)
                {
                    SetDrawRect();
                    if (_nPIndex == 0)
                        adsClient.WriteSymbol("Prg_Vision.stDrawRoi", _nDrawRectPos, true);
                    else if (_nPIndex == 1)
                    {

                    }
                }
            }

        }

        // The region runs from the press to the cursor either way, and stops at the picture's top and left.
        private void SetDrawRect()
        {
            Point p = proPictureBox1.GetMousePos();
            // Example: press at (50,40), cursor at (20,60) gives X=20, Y=40, width 30, height 20;
            // a cursor at (-5,10) is treated as (0,10).
            p = new Point(Math.Max(p.X, 0), Math.Max(p.Y, 0));
            _nDrawRectPos.X = (uint)Math.Min(p.X, _ptMouseDown.X);
            _nDrawRectPos.Y = (uint)Math.Min(p.Y, _ptMouseDown.Y);
            _nDrawRectPos.width = (uint)Math.Abs(p.X - _ptMouseDown.X);
            _nDrawRectPos.height = (uint)Math.Abs(p.Y - _ptMouseDown.Y);
        }
        public void SaveImage()
        {
            // Saves the shown image as a JPEG in an Images folder under the application directory;
            // CreateDirectory does nothing if the folder exists.
            string strDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images");
            Directory.CreateDirectory(strDir);
            // A millisecond timestamp gives each save its own file name unless two saves fall in
            // the same millisecond.
            string strname = DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg";
            proPictureBox1.Image.Save(Path.Combine(strDir, strname), System.Drawing.Imaging.ImageFormat.Jpeg);
        }
    }
}
