// Stand-in for the PLC (the TwinCAT Vision controller, a device), started as
// PlcSim <port> <image folder>; it answers the requests of stubs/TwinCAT.Ads on 127.0.0.1.
// Each image file in the folder is an image variable named after the file without its
// extension, whose two bitmap RPC methods read the file as it is at each call.
// Prg_Vision.stDrawRoi holds four UDINT and each write of it is printed on one line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PlcSim
{
    /// <summary>
    /// Runs a TCP server that gives each client its own background thread, which serves that
    /// client's requests one after another until its stream fails. A single lock on the handle
    /// table lets only one request be handled at a time across all clients. Only three index groups
    /// are answered: handle by name (0xF003), value or method call by handle (0xF005) and handle
    /// release (0xF006). Any other group gets 0x710, the ADS error for a symbol that was not found,
    /// whereas a real ADS device serves many more groups.
    /// </summary>
    class Program
    {
        const uint ErrNotFound = 0x710;
        const string strRpc = "#<<ITcVnBitmapExportRpcUnlocked>>";
        static string _strFolder;
        static Dictionary<int, string> _handles = new Dictionary<int, string>();
        static int _nNextHandle = 1;

        static void Main(string[] args)
        {
            _strFolder = args[1];
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("PlcSim listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            var reader = new BinaryReader(client.GetStream());
            var writer = new BinaryWriter(client.GetStream());
            try
            {
                while (true)
                {
                    uint group = reader.ReadUInt32();
                    uint offset = reader.ReadUInt32();
                    int readLength = reader.ReadInt32();
                    byte[] data = reader.ReadBytes(reader.ReadInt32());
                    var reply = new MemoryStream();
                    uint error;
                    lock (_handles)
                        error = Handle(group, offset, data, new BinaryWriter(reply));
                    int n = error == 0 ? Math.Min(readLength, (int)reply.Length) : 0;
                    writer.Write(error);
                    writer.Write(n);
                    writer.Write(reply.GetBuffer(), 0, n);
                }
            }
            catch (IOException)
            {
            }
            client.Close();
        }

        static uint Handle(uint group, uint offset, byte[] data, BinaryWriter reply)
        {
            string strName;
            byte[] image;
            if (group == 0xF003)
            {
                strName = Encoding.UTF8.GetString(data);
                if (strName != "Prg_Vision.stDrawRoi" && FindImage(strName, out image) == null)
                    return ErrNotFound;
                _handles[_nNextHandle] = strName;
                reply.Write(_nNextHandle++);
                return 0;
            }
            if (group == 0xF006)
            {
                _handles.Remove(BitConverter.ToInt32(data, 0));
                return 0;
            }
            if (group != 0xF005 || !_handles.TryGetValue((int)offset, out strName))
                return ErrNotFound;
            if (strName == "Prg_Vision.stDrawRoi")
            {
                if (data.Length != 16)
                    return ErrNotFound;
                Console.WriteLine("Prg_Vision.stDrawRoi X={0},Y={1},width={2},height={3}", BitConverter.ToUInt32(data, 0),
                    BitConverter.ToUInt32(data, 4), BitConverter.ToUInt32(data, 8), BitConverter.ToUInt32(data, 12));
                return 0;
            }
            Size? size = FindImage(strName, out image);
            if (size == null)
                return ErrNotFound;
            if (strName.EndsWith("GetBitmapSize"))
            {
                reply.Write(0u);
                reply.Write((ulong)image.Length);
            }
            else if (BitConverter.ToUInt64(data, 0) < (ulong)image.Length)
            {
                reply.Write(0x8007007Au); // the caller's buffer is smaller than the frame
                return 0;
            }
            else
            {
                // A requested width and height of 0 mean the frame as it is.
                reply.Write(0u);
                reply.Write((ulong)image.Length);
                reply.Write(image);
            }
            reply.Write((uint)size.Value.Width);
            reply.Write((uint)size.Value.Height);
            return 0;
        }

        // The image file behind "<symbol>#<<ITcVnBitmapExportRpcUnlocked>><method>", read now.
        static Size? FindImage(string strName, out byte[] image)
        {
            image = null;
            int i = strName.IndexOf(strRpc);
            string strMethod = i < 0 ? "" : strName.Substring(i + strRpc.Length);
            string strFile = i < 0 ? null : Directory.GetFiles(_strFolder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == strName.Substring(0, i));
            if (strFile == null || (strMethod != "GetBitmapSize" && strMethod != "GetBitmapImageRpcUnlocked"))
                return null;
            image = File.ReadAllBytes(strFile);
            using (var bitmap = Image.FromStream(new MemoryStream(image)))
                return bitmap.Size;
        }
    }
}
