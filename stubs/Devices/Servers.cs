// Stand-in devices: the sockets every role is built on.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Devices
{
    /// <summary>A role that owns sockets; Dispose closes them.</summary>
    public abstract class Role : IDisposable
    {
        private readonly List<IDisposable> m_Owned = new List<IDisposable>();

        protected T Own<T>(T item) where T : IDisposable
        {
            lock (m_Owned) m_Owned.Add(item);
            return item;
        }

        public void Dispose()
        {
            lock (m_Owned)
            {
                foreach (IDisposable item in m_Owned)
                    item.Dispose();
                m_Owned.Clear();
            }
        }

        /// <summary>A MAC made from the role's address, so every role has its own.</summary>
        protected static byte[] MacFor(byte oui0, byte oui1, byte oui2, IPAddress address)
        {
            byte[] ip = address.GetAddressBytes();
            return new byte[] { oui0, oui1, oui2, ip[1], ip[2], ip[3] };
        }

        public static string MacText(byte[] mac)
        {
            return string.Join(":", Array.ConvertAll(mac, b => b.ToString("X2")));
        }
    }

    /// <summary>
    /// Answers UDP datagrams on one port for one address: broadcasts arrive on a socket bound to
    /// the wildcard address (shared by every role on that port), unicasts on one bound to the
    /// role's own address, and answers leave from the role's address.
    /// </summary>
    public sealed class UdpResponder : IDisposable
    {
        private const int ANSWER_DELAY = 20;

        private readonly Socket m_Broadcast;
        private readonly Socket m_Unicast;
        private readonly Func<byte[], byte[]> m_Answer;
        private readonly int m_Delay;

        public UdpResponder(IPAddress address, int port, Func<byte[], byte[]> answer)
        {
            m_Answer = answer;
            // Devices on a network answer one after another, not all at once
            m_Delay = ANSWER_DELAY + 10 * (address.GetAddressBytes()[3] % 10);
            m_Broadcast = Bind(IPAddress.Any, port);
            m_Unicast = Bind(address, port);
            Listen(m_Broadcast);
            Listen(m_Unicast);
        }

        private static Socket Bind(IPAddress address, int port)
        {
            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            sock.Bind(new IPEndPoint(address, port));
            return sock;
        }

        private void Listen(Socket sock)
        {
            new Thread(() =>
            {
                byte[] buffer = new byte[2048];
                while (true)
                {
                    EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    int count;
                    try { count = sock.ReceiveFrom(buffer, ref sender); }
                    catch (Exception) { return; }
                    byte[] request = new byte[count];
                    Array.Copy(buffer, request, count);
                    byte[] reply = m_Answer(request);
                    if (reply == null)
                        continue;
                    Thread.Sleep(m_Delay);
                    m_Unicast.SendTo(reply, sender);
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            m_Broadcast.Close();
            m_Unicast.Close();
        }
    }

    /// <summary>A TCP listener that hands each connection to its own thread.</summary>
    public sealed class TcpServer : IDisposable
    {
        private readonly TcpListener m_Listener;
        private readonly List<TcpClient> m_Clients = new List<TcpClient>();

        public TcpServer(IPAddress address, int port, Action<NetworkStream> serve)
        {
            m_Listener = new TcpListener(address, port);
            m_Listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_Listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = m_Listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    lock (m_Clients) m_Clients.Add(client);
                    new Thread(() =>
                    {
                        try { serve(client.GetStream()); }
                        catch (Exception) { }
                        client.Close();
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            m_Listener.Stop();
            lock (m_Clients)
                foreach (TcpClient client in m_Clients)
                    client.Close();
        }
    }
}
