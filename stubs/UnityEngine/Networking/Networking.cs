// Stand-in for UnityEngine.Networking (UNet): NetworkClient over TCP on loopback, messages, NetworkWriter/NetworkReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class MsgType
    {
        public const short Connect = 32;
        public const short Disconnect = 33;
        public const short Error = 34;
    }

    public class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }

    public class NetworkWriter
    {
        readonly MemoryStream m_stream = new MemoryStream();
        readonly BinaryWriter m_w;
        public NetworkWriter() { m_w = new BinaryWriter(m_stream); }
        public void Write(string value) => m_w.Write(value ?? "");
        public void Write(bool value) => m_w.Write(value);
        /// <summary>
        /// Uses .NET's 7-bit encoding (seven bits a byte, the high bit marking that more follow),
        /// not UNet's packed format, whose byte layout differs; ReadPackedUInt32 reads the same
        /// .NET form, so the two agree only with each other.
        /// </summary>
        public void WritePackedUInt32(uint value) => m_w.Write7BitEncodedInt((int)value);
        public byte[] ToArray() => m_stream.ToArray();

        // One frame on the wire: payload length (ushort), message type (short), payload.
        public static byte[] Frame(short msgType, MessageBase msg)
        {
            var body = new NetworkWriter();
            msg?.Serialize(body);
            var payload = body.ToArray();
            var frame = new MemoryStream();
            var w = new BinaryWriter(frame);
            w.Write((ushort)payload.Length); w.Write(msgType); w.Write(payload);
            return frame.ToArray();
        }

        // Reads one frame; null when the stream has ended.
        public static (short type, byte[] payload)? ReadFrame(BinaryReader r)
        {
            try
            {
                int length = r.ReadUInt16();
                short type = r.ReadInt16();
                return (type, r.ReadBytes(length));
            }
            catch (Exception) { return null; }
        }
    }

    public class NetworkReader
    {
        readonly BinaryReader m_r;
        public NetworkReader(byte[] buffer) { m_r = new BinaryReader(new MemoryStream(buffer)); }
        public string ReadString() => m_r.ReadString();
        public bool ReadBoolean() => m_r.ReadBoolean();
        public uint ReadPackedUInt32() => (uint)m_r.Read7BitEncodedInt();
    }

    public class NetworkMessage
    {
        public short msgType;
        public NetworkReader reader;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }
    }

    /// <summary>
    /// An empty MonoBehaviour here; UNet's NetworkManager starts and runs servers and clients and
    /// handles scene changes, none of which this class does.
    /// </summary>
    public class NetworkManager : MonoBehaviour { }

    // Messages arrive on a reader thread and are handed to the handlers on the player loop.
    public class NetworkClient
    {
        readonly Dictionary<short, NetworkMessageDelegate> m_handlers = new Dictionary<short, NetworkMessageDelegate>();
        TcpClient m_tcp;
        int m_generation;

        public bool isConnected { get; private set; }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) => m_handlers[msgType] = handler;

        public void UnregisterHandler(short msgType) => m_handlers.Remove(msgType);

        public void Connect(string serverIp, int serverPort)
        {
            Disconnect();
            var tcp = m_tcp = new TcpClient(AddressFamily.InterNetwork) { NoDelay = true };
            int gen = m_generation, world = PlayerLoop.s_world;
            new Thread(() =>
            {
                // A refused connection or a lost server raises Error (a SocketError code), then Disconnect.
                var error = SocketError.ConnectionReset;
                try
                {
                    tcp.Connect(serverIp, serverPort);
                    PlayerLoop.Post(() => { if (Live(gen, world)) isConnected = true; });
                    Raise(gen, world, MsgType.Connect, null);
                    var reader = new BinaryReader(tcp.GetStream());
                    while (NetworkWriter.ReadFrame(reader) is { } f) Deliver(gen, world, f.type, f.payload);
                }
                catch (Exception e) { if (e is SocketException s) error = s.SocketErrorCode; }
                PlayerLoop.Post(() => { if (Live(gen, world)) isConnected = false; });
                // Error is raised on every ending, including a server that closes cleanly, where
                // the code stays ConnectionReset; the code is a SocketError value, not one of
                // UNet's NetworkError codes.
                Raise(gen, world, MsgType.Error, new NetworkSystem.ErrorMessage { errorCode = (int)error });
                Raise(gen, world, MsgType.Disconnect, null);
            }) { IsBackground = true }.Start();
        }

        public bool Send(short msgType, MessageBase msg)
        {
            if (!isConnected) return false;
            try { m_tcp.GetStream().Write(NetworkWriter.Frame(msgType, msg)); return true; }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { return false; }
        }

        // Closes the connection; messages still queued for it are dropped and no Disconnect message is raised.
        public void Disconnect()
        {
            m_generation++;
            isConnected = false;
            m_tcp?.Close();
            m_tcp = null;
        }

        void Raise(int gen, int world, short msgType, MessageBase msg)
        {
            var body = new NetworkWriter();
            msg?.Serialize(body);
            Deliver(gen, world, msgType, body.ToArray());
        }

        // Still this connection, in the world that made it (a Reset ends the old world's connections, as quitting would).
        bool Live(int gen, int world) => gen == m_generation && world == PlayerLoop.s_world;

        void Deliver(int gen, int world, short msgType, byte[] payload)
        {
            PlayerLoop.Post(() =>
            {
                if (Live(gen, world) && m_handlers.TryGetValue(msgType, out var handler))
                    handler(new NetworkMessage { msgType = msgType, reader = new NetworkReader(payload) });
            });
        }
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    public class ErrorMessage : MessageBase
    {
        public int errorCode;
        public override void Serialize(NetworkWriter writer) => writer.WritePackedUInt32((uint)errorCode);
        public override void Deserialize(NetworkReader reader) { errorCode = (int)reader.ReadPackedUInt32(); }
    }

    public class StringMessage : MessageBase
    {
        public string value;
        public override void Serialize(NetworkWriter writer) => writer.Write(value);
        public override void Deserialize(NetworkReader reader) { value = reader.ReadString(); }
    }
}
