/*
 * Each test starts PlcSim under mono on a free loopback port, serving a temp folder of two
 * generated images, and connects a TcAdsClient to it. ShowPage builds a two-camera config and
 * hosts a CarmraPage on a shown form. Mouse input is driven by invoking Control's protected
 * handlers. The tests then check the labels, the shown pixels, rcSelectPos, the lines PlcSim
 * prints and the saved JPEGs.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using TCVisionDemo;
using TwinCAT.Ads;
using Xunit;

// CarmraPage on a Form as a host joins it, with a TcAdsClient connected to stubs/PlcSim over
// images that the test makes.
public class CarmraPageTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so every test gets its own folder, simulator and
    /// client.
    /// </summary>
    readonly string _strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// The sizes differ (40x30 against 30x20), so the size check in AssertShows alone tells the two
    /// images apart.
    /// </summary>
    readonly Bitmap _first = MakeImage(40, 30, 0);
    readonly Bitmap _second = MakeImage(30, 20, 90);
    readonly Process _plc;
    readonly BlockingCollection<string> _plcLines = new BlockingCollection<string>();
    readonly TcAdsClient _ads = new TcAdsClient();
    readonly Form _form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(20, 20), ClientSize = new Size(1053, 614) };

    public CarmraPageTests()
    {
        Directory.CreateDirectory(_strFolder);
        // The file names are the plcname values used in ShowPage plus an extension; ipNone gets no
        // file.
        _first.Save(Path.Combine(_strFolder, "Prg_Vision.ipSrc.png"));
        _second.Save(Path.Combine(_strFolder, "Prg_Vision.ipDst.bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
        // Binding to port 0 lets the OS pick a free port, which is released again so PlcSim can
        // take it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string strExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlcSim.exe");
        _plc = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", strExe, port, _strFolder))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        });
        _plc.OutputDataReceived += (sender, e) => _plcLines.Add(e.Data);
        _plc.BeginOutputReadLine();
        // This waits up to 5 s for the simulator's first printed line before connecting; the line
        // itself is discarded.
        PlcLine();
        _ads.Connect(port);
    }

    public void Dispose()
    {
        // The form and its pages are disposed before the client they use, and the process is
        // killed before its folder is deleted.
        _form.Dispose();
        _ads.Dispose();
        _plc.Kill();
        Directory.Delete(_strFolder, true);
    }

    /// <summary>
    /// The channels stay within 0–255 for the sizes used: red peaks at 39*4+0=156 or 29*4+90=206,
    /// and green peaks at 29*8=232.
    /// </summary>
    static Bitmap MakeImage(int width, int height, int shift)
    {
        var bitmap = new Bitmap(width, height);
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                bitmap.SetPixel(x, y, Color.FromArgb(x * 4 + shift, y * 8, 255 - shift));
        return bitmap;
    }

    /// <summary>
    /// Camera 0 lists ipSrc, ipDst and ipNone; camera 1 lists only ipSrc. nPage selects the camera.
    /// </summary>
    CarmraPage ShowPage(int nPage)
    {
        var info = new VisionConfigInfo();
        foreach (string[] names in new[] { new[] { "ipSrc", "ipDst", "ipNone" }, new[] { "ipSrc" } })
        {
            var camara = new CamaraInfo();
            foreach (string strName in names)
                camara.imageinfo.Add(new ImageInfo { name = strName, plcname = "Prg_Vision." + strName });
            info.camara.Add(camara);
        }
        var page = new CarmraPage { adsClient = _ads };
        page.SetVisionConfig(info, nPage);
        _form.Controls.Add(page);
        // Showing the form and pumping messages lets the page handle its load before the test
        // acts.
        _form.Show();
        Application.DoEvents();
        return page;
    }

    // The next line that the PLC prints, or null after 5 s.
    string PlcLine()
    {
        string strLine;
        _plcLines.TryTake(out strLine, 5000);
        return strLine;
    }

    static T Find<T>(CarmraPage page, string strName) where T : Control
    {
        // Single throws unless exactly one control in the page has that name.
        return (T)page.Controls.Find(strName, true).Single();
    }

    static void Mouse(CarmraPage page, string strEvent, int x, int y)
    {
        var picture = Find<ProPictureBox>(page, "proPictureBox1");
        // The real cursor is moved to the same point that the event args carry.
        Cursor.Position = picture.PointToScreen(new Point(x, y));
        typeof(Control).GetMethod(strEvent, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(picture, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
    }

    static void AssertShows(CarmraPage page, Bitmap expected)
    {
        var shown = (Bitmap)Find<ProPictureBox>(page, "proPictureBox1").Image;
        Assert.Equal(expected.Size, shown.Size);
        for (int x = 0; x < expected.Width; x++)
            for (int y = 0; y < expected.Height; y++)
                Assert.Equal(expected.GetPixel(x, y).ToArgb(), shown.GetPixel(x, y).ToArgb());
    }

    [Fact]
    public void LoadListsImagesAndUpdateShowsFirstFrameAndCursorPixel()
    {
        var page = ShowPage(0);
        // The combo box lists the image names in config order.
        Assert.Equal(new object[] { "ipSrc", "ipDst", "ipNone" }, Find<ComboBox>(page, "cbImageSel").Items.Cast<object>());
        Mouse(page, "OnMouseMove", 5, 7);
        Image imgBefore = Find<ProPictureBox>(page, "proPictureBox1").Image;
        page.UpdateImage();
        AssertShows(page, _first);
        // The test also checks that the previous frame was disposed once UpdateImage replaced it.
        Assert.Throws<ArgumentException>(() => imgBefore.Width); // released
        Color color = _first.GetPixel(5, 7);
        Assert.Equal("X=5,Y=7", Find<Label>(page, "label1").Text);
        Assert.Equal(string.Format("R={0},G={1},B={2}", color.R, color.G, color.B), Find<Label>(page, "label2").Text);
    }

    [Fact]
    public void SelectionShowsThatImageAndUnknownPlcNameKeepsFrame()
    {
        var page = ShowPage(0);
        var cbImageSel = Find<ComboBox>(page, "cbImageSel");
        cbImageSel.SelectedIndex = 1;
        page.UpdateImage();
        AssertShows(page, _second);
        // Index 2 is ipNone, which has no file, so the page keeps showing the previous frame.
        cbImageSel.SelectedIndex = 2;
        page.UpdateImage();
        AssertShows(page, _second);
        cbImageSel.SelectedIndex = 0;
        page.UpdateImage();
        AssertShows(page, _first);
    }

    [Fact]
    public void DragSetsRegionAndWritesItToPlcOnlyOnPageZero()
    {
        var page1 = ShowPage(1);
        Mouse(page1, "OnMouseDown", 1, 2);
        Mouse(page1, "OnMouseMove", 11, 22);
        Mouse(page1, "OnMouseUp", 11, 22);
        // On page 1, the drag from (1,2) to (11,22) gives width 11-1=10 and height 22-2=20.
        Assert.Equal(new uint[] { 1, 2, 10, 20 }, Region(page1));

        var page0 = ShowPage(0);
        Mouse(page0, "OnMouseDown", 3, 4);
        Mouse(page0, "OnMouseMove", 8, 10);
        Mouse(page0, "OnMouseUp", 9, 12);
        Assert.Equal(new uint[] { 3, 4, 6, 8 }, Region(page0));
        // This is the first line PlcSim printed, so it also proves that page 1 wrote nothing; the
        // move to (8,10) gives width 8-3=5 and height 10-4=6.
        Assert.Equal("Prg_Vision.stDrawRoi X=3,Y=4,width=5,height=6", PlcLine());
        Assert.Equal("Prg_Vision.stDrawRoi X=3,Y=4,width=6,height=8", PlcLine());

        // On a reverse drag, the region starts at the smaller corner: (9,12) to (5,10) gives X=5,
        // Y=10, width 4, height 2.
        Mouse(page0, "OnMouseDown", 9, 12);
        Mouse(page0, "OnMouseMove", 5, 10);
        Mouse(page0, "OnMouseUp", -4, 3);
        // On mouse up at (-4,3), X is clamped to 0 and the width is measured from there: 9-0=9,
        // 12-3=9.
        Assert.Equal(new uint[] { 0, 3, 9, 9 }, Region(page0));
        Assert.Equal("Prg_Vision.stDrawRoi X=5,Y=10,width=4,height=2", PlcLine());
        Assert.Equal("Prg_Vision.stDrawRoi X=0,Y=3,width=9,height=9", PlcLine());
    }

    static uint[] Region(CarmraPage page)
    {
        return new[] { page.rcSelectPos.X, page.rcSelectPos.Y, page.rcSelectPos.width, page.rcSelectPos.height };
    }

    [Fact]
    public void CursorOffTheImageLeavesBothLabels()
    {
        var page = ShowPage(0);
        Mouse(page, "OnMouseMove", 5, 7);
        page.UpdateImage();
        // The point (200,100) lies outside the 40x30 image, so both labels keep the values from
        // (5,7).
        Mouse(page, "OnMouseMove", 200, 100);
        page.UpdateImage();
        Assert.Equal("X=5,Y=7", Find<Label>(page, "label1").Text);
        Assert.StartsWith("R=", Find<Label>(page, "label2").Text);
    }

    [Fact]
    public void TwoSavesLeaveTwoJpegsOfTheShownFrame()
    {
        string strDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images");
        // The Images folder is cleared first so that only this test's two files are counted.
        if (Directory.Exists(strDir))
            Directory.Delete(strDir, true);
        var page = ShowPage(0);
        page.UpdateImage();
        page.SaveImage();
        System.Threading.Thread.Sleep(2); // names are to the millisecond
        page.SaveImage();
        string[] files = Directory.GetFiles(strDir, "*.jpg");
        Assert.Equal(2, files.Length);
        foreach (string strFile in files)
            using (var image = Image.FromFile(strFile))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, image.RawFormat);
                // Each save is a JPEG with the size of the frame shown after UpdateImage.
                Assert.Equal(_first.Size, image.Size);
            }
    }
}
