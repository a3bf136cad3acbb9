/*
 * Blocking TCP client that exchanges integers, bytes and strings in BinaryWriter format over one
 * socket. Connect must succeed before any Read, Write or Flush call, because the stream, reader
 * and writer only exist after it, and it waits at most one second for the connection. Socket
 * errors during writes are logged with the connection state and rethrown, while reads and Flush
 * pass errors straight to the caller.
 */
using System;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

namespace DRARITEC.NetLog
{
    internal class SocketClient : IDisposable
    {
        public SocketClient(string host, int port)
        {
            _host = host;
            _port = port;
        }

        /// <summary>
        /// TcpClient.Connected reports the state as of the last socket operation, not a live check
        /// of the peer.
        /// </summary>
        public bool Connected
        {
            get { return _tcpClient != null && _tcpClient.Connected; }
        }

        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
            }

            if (_tcpClient != null)
            {
                _tcpClient.Close();
            }
        }

        public bool Connect()
        {
            Debug.Log("Connecting...");
            Debug.LogFormat("Address: {0}:{1}", _host, _port);

            // A client left by an earlier Connect, still pending or failed, is closed first.
            if (_tcpClient != null)
            {
                _tcpClient.Close();
            }

            _tcpClient = new TcpClient();
            IAsyncResult ar = _tcpClient.BeginConnect(_host, _port, null, null);
            // Waits up to one second on the pending connect; a timeout throws TimeoutException and
            // leaves this client in place until the next Connect or Dispose closes it.
            bool success = ar.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1));

            if (success == false)
            {
                throw new TimeoutException("Failed to connect");
            }

            // EndConnect rethrows a failed connection, such as a refused one, as an exception, so
            // this method never returns false.
            _tcpClient.EndConnect(ar);

            _stream = _tcpClient.GetStream();
            _reader = new BinaryReader(_stream);
            _writer = new BinaryWriter(_stream);

            Debug.Log("Connection succeeded");

            return true;
        }

        public void WriteInt32(Int32 n)
        {
            try
            {
                // BinaryWriter writes the value as four bytes in little-endian order, matching
                // ReadInt32 on the other side.
                _writer.Write(n);
            }
            catch (SocketException ex)
            {
                Debug.LogWarning(ex);
                Debug.Log("Connected: " + Connected);
                throw;
            }
        }

        public void WriteString(String str)
        {
            try
            {
                // BinaryWriter writes the string as UTF-8 preceded by its byte length in a 7-bit
                // encoded prefix, the format ReadString expects.
                _writer.Write(str);
            }
            catch (SocketException ex)
            {
                Debug.LogWarning(ex);
                Debug.Log("Connected: " + Connected);
                throw;
            }
        }

        public void WriteByte(Byte b)
        {
            try
            {
                _writer.Write(b);
            }
            catch (SocketException ex)
            {
                Debug.LogWarning(ex);
                Debug.Log("Connected: " + Connected);
                throw;
            }
        }

        public String ReadString()
        {
            return _reader.ReadString();
        }

        public Int32 ReadInt32()
        {
            return _reader.ReadInt32();
        }

        public Byte ReadByte()
        {
            return _reader.ReadByte();
        }

        /// <summary>
        /// Flushes the writer and its underlying network stream so written values are sent.
        /// </summary>
        public void Flush()
        {
            _writer.Flush();
        }

        private readonly String _host;
        private readonly Int32 _port;

        private TcpClient _tcpClient;
        private Stream _stream;
        private BinaryReader _reader;
        private BinaryWriter _writer;
    }
}
