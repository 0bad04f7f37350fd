/*
 * Handles service discovery over UDP multicast using short text messages. The constructor reads
 * settings from a property dictionary. Join then opens a listening socket and a sending socket,
 * and joins both to the multicast group. Listener starts a background thread that receives
 * datagrams, turns each one into key/value pairs and passes them to a callback. Broadcast sends
 * this machine's announcement to the group. Join must run before Listener and Broadcast. If it
 * does not, their socket calls fail and the errors are only written to the console. Dispose stops
 * the threads and closes both sockets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Connectivity.Request.VDrive.Services
{
    internal class DiscoveryMulticast : IDisposable
    {
        /// <summary>
        /// Action values that callers can pass to Broadcast; each one becomes the Action field of
        /// the message.
        /// </summary>
        public const string HelloMessage = "Hello";
        public const string PingMessage = "Ping";
        public const string GoodbyeMessage = "Goodbye";

        public bool Enabled { get; private set; }
        public IPAddress Address { get; private set; }
        public int ListenerPort { get; private set; }
        public int BroadcastPort { get; private set; }
        public int ServerPort { get; private set; }
        public string SharedType { get; private set; }

        private Socket listenerSocket = null;
        private Socket broadcasterSocket = null;
        private MulticastOption mcastOption;
        private Thread receivethread = null;
        private Thread pingthread = null;

        /// <summary>
        /// Each missing key falls back to a default: disabled, "Shared", the built-in group
        /// address, server port 50248, and port 0 for both listening and broadcasting. A value that
        /// is present but malformed makes Convert or IPAddress.Parse throw FormatException, and
        /// this constructor does not catch it.
        /// </summary>
        internal DiscoveryMulticast(IDictionary<string, string> properties)
        {
            Enabled = Convert.ToBoolean(properties.ContainsKey("Enabled") ? properties["Enabled"] : "false");
            SharedType = properties.ContainsKey("ExecutionMode") ? properties["ExecutionMode"] : "Shared";
            Address = IPAddress.Parse(properties.ContainsKey("DiscoveryAddress") ? properties["DiscoveryAddress"] : "224.168.100.3");
            ServerPort = Convert.ToInt32(properties.ContainsKey("ServerPort") ? properties["ServerPort"] : "50248");
            ListenerPort = Convert.ToInt32(properties.ContainsKey("ListeningPort") ? properties["ListeningPort"] : "0");
            BroadcastPort = Convert.ToInt32(properties.ContainsKey("BroadcastPort") ? properties["BroadcastPort"] : "0");
        }

        /// <summary>
        /// The two sockets are set up in separate try blocks. A failure in the first one is logged
        /// and does not stop the second. A socket that fails part way through is left assigned but
        /// only partly configured.
        /// </summary>
        internal void Join()
        {
            try
            {
                listenerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                IPAddress ipaddr = IPAddress.Any;
                listenerSocket.Bind(new IPEndPoint(ipaddr, ListenerPort));

                mcastOption = new MulticastOption(Address, ipaddr);
                listenerSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcastOption);
                listenerSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 255);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            try
            {
                broadcasterSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                mcastOption = new MulticastOption(Address, IPAddress.Any);
                broadcasterSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcastOption);
                broadcasterSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 255);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The callback receives the parsed fields, the listening socket (so it can reply) and the
        /// sender's endpoint. Callbacks run one at a time on the receive thread. The thread is a
        /// background thread, so it does not keep the process alive.
        /// </summary>
        internal void Listener(Action<Dictionary<string, string>,Socket, EndPoint> responsefunc)
        {
            receivethread = new Thread(() =>
            {
                bool done = false;
                byte[] bytes = new Byte[1000];
                EndPoint remoteEndPoint;
                while (!done)
                {
                    try
                    {
                        // ReceiveFrom overwrites this endpoint with the sender's address, so it is
                        // rebuilt before each receive.
                        remoteEndPoint = new IPEndPoint(IPAddress.Any,ListenerPort);
                        int len = listenerSocket.ReceiveFrom(bytes, ref remoteEndPoint);

                        // Only the first len bytes are decoded as ASCII, into a buffer of at most
                        // 1000 bytes. Any exception from parsing or from the callback is logged,
                        // and the loop continues as long as the socket is still bound.
                        responsefunc(ParseMessage( Encoding.ASCII.GetString(bytes, 0, len)), listenerSocket, remoteEndPoint);
                    }
                    catch (ThreadAbortException)
                    {
                        throw; 
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        // Without a bound socket (Join failed or never ran) no receive can succeed.
                        done = listenerSocket == null || !listenerSocket.IsBound;
                    }
                }
            });
            receivethread.IsBackground = true;
            receivethread.Start();
        }

        /// <summary>
        /// Example: "Action=Hello;Name=A;Port=50248;Type=Shared;" gives four entries. The empty
        /// piece after the last ';' has no '=' and is skipped. For "k=v=w" only "v" is kept. A key
        /// that appears twice makes Add throw ArgumentException.
        /// </summary>
        internal Dictionary<string, string> ParseMessage(string message)
        {
            var result = new Dictionary<string, string>();
            var items = message.Split(';');
            foreach(var item in items)
            {
                var parts = item.Split('=');
                if(parts.Length > 1)
                {
                    result.Add(parts[0], parts[1]);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the text that ParseMessage reads back, for example "Action=Ping;Name=&lt;machine
        /// name&gt;;Port=50248;Type=Shared;".
        /// </summary>
        internal string CreateMessage(string action)
        {
            return string.Format("Action={0};Name={1};Port={2};Type={3};", action, Environment.MachineName, ServerPort, SharedType);
        }

        internal void Broadcast(string action)
        {
            try
            {
                // Sends to the group address on BroadcastPort. If Join never created the socket,
                // the resulting exception is caught and logged like any other send error.
                broadcasterSocket.SendTo(Encoding.ASCII.GetBytes(CreateMessage(action)), new IPEndPoint(Address, BroadcastPort));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Aborting the receive thread raises ThreadAbortException there. Listener rethrows that
        /// exception, which ends its loop. After that, both sockets are closed.
        /// </summary>
        public void Dispose()
        {
            if(receivethread != null)
            {
                receivethread.Abort();
                receivethread = null;
            }

            if(pingthread != null)
            {
                pingthread.Abort();
                pingthread = null;
            }

            if(listenerSocket != null)
            {
                listenerSocket.Close();
            }

            if (broadcasterSocket != null)
            {
                broadcasterSocket.Close();
            }
        }

    }
}
