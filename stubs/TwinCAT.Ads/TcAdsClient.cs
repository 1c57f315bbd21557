// Stand-in for the TwinCAT.Ads client library, which NuGet does not serve: the members that
// CarmraPage and its host call. Every call crosses TCP on 127.0.0.1 to the target (the PLC or
// stubs/PlcSim) as one request: index group, index offset, read length, write length (4 bytes
// each) and the write data; the reply is an error code, a length (4 bytes each) and the read data.
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace TwinCAT.Ads
{
    public class AdsStream : MemoryStream
    {
        public AdsStream(int length) : base(length)
        {
            SetLength(length);
        }
    }

    public class TcAdsClient : IDisposable
    {
        private TcpClient _client;
        private BinaryReader _reader;
        private BinaryWriter _writer;

        public void Connect(int port)
        {
            _client = new TcpClient("127.0.0.1", port);
            _reader = new BinaryReader(_client.GetStream());
            _writer = new BinaryWriter(_client.GetStream());
        }

        private byte[] Call(long indexGroup, long indexOffset, int readLength, byte[] data, out uint error)
        {
            _writer.Write((uint)indexGroup);
            _writer.Write((uint)indexOffset);
            _writer.Write(readLength);
            _writer.Write(data.Length);
            _writer.Write(data);
            error = _reader.ReadUInt32();
            return _reader.ReadBytes(_reader.ReadInt32());
        }

        private static void Check(uint error)
        {
            if (error != 0)
                throw new InvalidOperationException(string.Format("ADS error 0x{0:X}", error));
        }

        // The reply fills rdDataStream from its start; returns the bytes read.
        public int ReadWrite(long indexGroup, long indexOffset, AdsStream rdDataStream, AdsStream wrDataStream)
        {
            uint error;
            byte[] data = Call(indexGroup, indexOffset, (int)rdDataStream.Length, wrDataStream.ToArray(), out error);
            Check(error);
            rdDataStream.Position = 0;
            rdDataStream.Write(data, 0, data.Length);
            rdDataStream.Position = 0;
            return data.Length;
        }

        // 0 when the target has no such symbol.
        public int CreateVariableHandle(string name)
        {
            uint error;
            byte[] data = Call(0xF003, 0, 4, Encoding.UTF8.GetBytes(name), out error);
            return error == 0 ? BitConverter.ToInt32(data, 0) : 0;
        }

        public void DeleteVariableHandle(int handle)
        {
            uint error;
            Call(0xF006, 0, 0, BitConverter.GetBytes(handle), out error);
            Check(error);
        }

        // Writes the marshalled bytes of value to the variable name.
        public void WriteSymbol(string name, object value, bool reloadSymbolInfo)
        {
            byte[] data = new byte[Marshal.SizeOf(value)];
            IntPtr ptr = Marshal.AllocHGlobal(data.Length);
            Marshal.StructureToPtr(value, ptr, false);
            Marshal.Copy(ptr, data, 0, data.Length);
            Marshal.FreeHGlobal(ptr);
            int handle = CreateVariableHandle(name);
            uint error;
            Call(0xF005, (uint)handle, 0, data, out error);
            DeleteVariableHandle(handle);
            Check(error);
        }

        public void Dispose()
        {
            if (_client != null)
                _client.Close();
        }
    }
}
