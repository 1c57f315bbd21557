// Example host for CarmraPage: Example <port> <config.xml>. One tab per camera of the config,
// each page reading its images from the PLC at <port> on 127.0.0.1.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using TCVisionDemo;
using TwinCAT.Ads;

namespace Example
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // args[1] is the config path, and the whole file is deserialized before the PLC
            // connection is opened.
            VisionConfigInfo info;
            using (var stream = File.OpenRead(args[1]))
                info = (VisionConfigInfo)new XmlSerializer(typeof(VisionConfigInfo)).Deserialize(stream);
            // One client is shared by every page and is disposed only after Application.Run
            // returns, once the form has closed.
            using (var adsClient = new TcAdsClient())
            {
                adsClient.Connect(int.Parse(args[0]));
                var tabs = new TabControl { Dock = DockStyle.Fill };
                for (int i = 0; i < info.camara.Count; i++)
                {
                    var page = new CarmraPage { Dock = DockStyle.Fill, adsClient = adsClient };
                    page.SetVisionConfig(info, i);
                    var tab = new TabPage("Camera " + (i + 1));
                    tab.Controls.Add(page);
                    tabs.TabPages.Add(tab);
                }
                // The button is added after the tabs, so docking places it at the bottom first and
                // the Fill tab control takes the remaining space.
                var btnSave = new Button { Text = "Save", Dock = DockStyle.Bottom };
                btnSave.Click += (s, e) => Shown(tabs).SaveImage();
                var timer = new Timer { Interval = 200, Enabled = true };
                // Every 200 ms only the selected tab's page pulls a new image, so pages on hidden
                // tabs are not refreshed.
                timer.Tick += (s, e) => Shown(tabs).UpdateImage();
                var form = new Form { Text = "TCVisionDemo", ClientSize = new Size(1053, 680) };
                form.Controls.Add(tabs);
                form.Controls.Add(btnSave);
                Application.Run(form);
            }
        }

        static CarmraPage Shown(TabControl tabs)
        {
            // This works because each tab holds its page as its first control, as built in the
            // loop above.
            return (CarmraPage)tabs.SelectedTab.Controls[0];
        }
    }
}
