// Stand-in for SQL Server: a small TDS 7.4 server on a loopback port, enough for the managed
// System.Data.SqlClient to connect (PRELOGIN without encryption, LOGIN7 against the SQL logins in
// its settings) and to run the project's statements, sent as SQL batches or as sp_executesql RPCs.
// The statements themselves are run by Catalog.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public class TdsServer : IDisposable
    {
        private const byte PacketSqlBatch = 0x01;
        private const byte PacketRpc = 0x03;
        private const byte PacketAttention = 0x06;
        private const byte PacketLogin7 = 0x10;
        private const byte PacketPrelogin = 0x12;
        private const string ServerName = "SQLSTANDIN";

        private readonly TcpListener m_listener;
        private readonly IDictionary<string, string> m_logins;
        private readonly Catalog m_catalog;

        /// <param name="port">The loopback port; 0 takes a free one.</param>
        /// <param name="logins">SQL logins and their passwords.</param>
        public TdsServer(int port, IDictionary<string, string> logins, Catalog catalog)
        {
            m_logins = logins;
            m_catalog = catalog;
            m_listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "TDS listener" }.Start();
        }

        public void Dispose()
        {
            m_listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "TDS connection" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var session = new Session();
                try
                {
                    byte type;
                    byte[] message;
                    while (ReadMessage(stream, out type, out message))
                    {
                        var reply = new TokenWriter(stream);
                        switch (type)
                        {
                            case PacketPrelogin:
                                WritePrelogin(reply);
                                break;
                            case PacketLogin7:
                                if (!Login(message, session, reply))
                                {
                                    reply.Flush(true);
                                    return;
                                }
                                break;
                            case PacketSqlBatch:
                                m_catalog.Execute(ReadBatch(message), new Dictionary<string, string>(), session, reply);
                                break;
                            case PacketRpc:
                                string statement;
                                var parameters = ReadRpc(message, out statement);
                                m_catalog.Execute(statement, parameters, session, reply);
                                break;
                            case PacketAttention:
                                reply.Done(0x0020, 0);
                                break;
                            default:
                                reply.Error(0, 16, "Unsupported TDS message type " + type);
                                reply.Done(0x0002, 0);
                                break;
                        }
                        reply.Flush(true);
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>Reads the packets of one message, up to the one marked end of message.</summary>
        private static bool ReadMessage(Stream stream, out byte type, out byte[] message)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadExactly(stream, header, 8))
                {
                    message = null;
                    return false;
                }
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var data = new byte[length - 8];
                if (!ReadExactly(stream, data, data.Length))
                {
                    message = null;
                    return false;
                }
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0)
                {
                    message = body.ToArray();
                    return true;
                }
            }
        }

        private static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>PRELOGIN reply: version, no encryption, no instance, no MARS.</summary>
        private static void WritePrelogin(TokenWriter reply)
        {
            var options = new[]
            {
                new { Token = (byte)0x00, Data = new byte[] { 12, 0, 0x07, 0xD0, 0, 0 } },
                new { Token = (byte)0x01, Data = new byte[] { 0x02 } },
                new { Token = (byte)0x02, Data = new byte[] { 0 } },
                new { Token = (byte)0x03, Data = new byte[0] },
                new { Token = (byte)0x04, Data = new byte[] { 0 } }
            };
            int offset = options.Length * 5 + 1;
            foreach (var option in options)
            {
                reply.Byte(option.Token);
                reply.UInt16BigEndian(offset);
                reply.UInt16BigEndian(option.Data.Length);
                offset += option.Data.Length;
            }
            reply.Byte(0xFF);
            foreach (var option in options)
            {
                reply.Bytes(option.Data);
            }
        }

        private bool Login(byte[] login, Session session, TokenWriter reply)
        {
            bool integrated = (login[25] & 0x80) != 0;
            string user = LoginString(login, 40);
            string password = DecodePassword(login, 44);
            string database = LoginString(login, 68);
            string expected;

            // Windows authentication is always refused here, even for a known login, whereas SQL
            // Server accepts it on a server set up for it.
            if (integrated || !m_logins.TryGetValue(user, out expected) || expected != password)
            {
                reply.Error(18456, 14, string.Format("Login failed for user '{0}'.", integrated ? "(Windows authentication)" : user));
                reply.Done(0x0002, 0);
                return false;
            }

            // A login that names no database gets master here, whereas SQL Server opens the
            // login's own default database.
            session.Database = string.IsNullOrEmpty(database) ? "master" : database;
            if (!m_catalog.Exists(session.Database))
            {
                reply.Error(4060, 11, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", session.Database));
                reply.Done(0x0002, 0);
                return false;
            }

            reply.EnvChange(1, session.Database, "master");
            reply.Info(5701, string.Format("Changed database context to '{0}'.", session.Database));
            reply.CollationChange();
            // The packet size is always 4096 here, whatever LOGIN7 asked for, whereas SQL Server
            // grants the size the client requests within its limits.
            reply.EnvChange(4, TokenWriter.PacketSize.ToString(), TokenWriter.PacketSize.ToString());
            reply.LoginAck(ServerName, m_catalog.ProductVersion);
            reply.Done(0, 0);
            return true;
        }

        private static string LoginString(byte[] login, int position)
        {
            int offset = BitConverter.ToUInt16(login, position);
            int length = BitConverter.ToUInt16(login, position + 2);
            return Encoding.Unicode.GetString(login, offset, length * 2);
        }

        /// <summary>LOGIN7 sends the password with each byte's nibbles swapped and XORed with 0xA5.</summary>
        private static string DecodePassword(byte[] login, int position)
        {
            int offset = BitConverter.ToUInt16(login, position);
            int length = BitConverter.ToUInt16(login, position + 2) * 2;
            var bytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int b = login[offset + i] ^ 0xA5;
                bytes[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            return Encoding.Unicode.GetString(bytes);
        }

        private static string ReadBatch(byte[] message)
        {
            int headers = BitConverter.ToInt32(message, 0);
            return Encoding.Unicode.GetString(message, headers, message.Length - headers);
        }

        /// <summary>Reads an sp_executesql call: its statement and its named string parameters.</summary>
        private static Dictionary<string, string> ReadRpc(byte[] message, out string statement)
        {
            var reader = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
            reader.BaseStream.Position = reader.ReadInt32();
            int nameLength = reader.ReadUInt16();
            string procedure = nameLength == 0xFFFF ? (reader.ReadUInt16() == 10 ? "sp_executesql" : "?") : new string(reader.ReadChars(nameLength));
            reader.ReadUInt16();
            // Only sp_executesql is accepted here, whereas SQL Server runs any procedure an RPC
            // names.
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Only sp_executesql is supported.");
            }

            var values = new List<KeyValuePair<string, string>>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                string name = new string(reader.ReadChars(reader.ReadByte()));
                reader.ReadByte();
                values.Add(new KeyValuePair<string, string>(name, ReadParameterValue(reader)));
            }

            statement = values[0].Value;
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < values.Count; i++)
            {
                parameters[values[i].Key] = values[i].Value;
            }
            return parameters;
        }

        private static string ReadParameterValue(BinaryReader reader)
        {
            byte type = reader.ReadByte();
            // Only nvarchar parameters are read here, whereas SQL Server accepts parameters of
            // every type.
            if (type != 0xE7 && type != 0xEF)
            {
                throw new InvalidDataException("Only nvarchar parameters are supported.");
            }
            int maximum = reader.ReadUInt16();
            reader.ReadBytes(5);
            if (maximum != 0xFFFF)
            {
                int length = reader.ReadUInt16();
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
            }

            ulong total = reader.ReadUInt64();
            if (total == ulong.MaxValue)
            {
                return null;
            }
            var value = new MemoryStream();
            for (int chunk = reader.ReadInt32(); chunk != 0; chunk = reader.ReadInt32())
            {
                value.Write(reader.ReadBytes(chunk), 0, chunk);
            }
            return Encoding.Unicode.GetString(value.ToArray());
        }
    }

    /// <summary>A connection's state.</summary>
    public class Session
    {
        public string Database;
    }

    /// <summary>Writes the tokens of a reply and sends them in packets of the negotiated size.</summary>
    public class TokenWriter
    {
        public const int PacketSize = 4096;
        private readonly Stream m_stream;
        private readonly MemoryStream m_buffer = new MemoryStream();
        private byte m_packetId = 1;

        public TokenWriter(Stream stream)
        {
            m_stream = stream;
        }

        public void Byte(byte value) { m_buffer.WriteByte(value); }

        public void Bytes(byte[] value) { m_buffer.Write(value, 0, value.Length); }

        public void UInt16(int value) { Bytes(BitConverter.GetBytes((ushort)value)); }

        public void UInt16BigEndian(int value) { Byte((byte)(value >> 8)); Byte((byte)value); }

        public void Int32(int value) { Bytes(BitConverter.GetBytes(value)); }

        public void BVarChar(string value) { Byte((byte)value.Length); Bytes(Encoding.Unicode.GetBytes(value)); }

        public void USVarChar(string value) { UInt16(value.Length); Bytes(Encoding.Unicode.GetBytes(value)); }

        public void Error(int number, int severity, string message)
        {
            Message(0xAA, number, severity, message);
        }

        public void Info(int number, string message)
        {
            Message(0xAB, number, 0, message);
        }

        private void Message(byte token, int number, int severity, string message)
        {
            Byte(token);
            UInt16(4 + 1 + 1 + 2 + message.Length * 2 + 1 + 10 * 2 + 1 + 4);
            Int32(number);
            Byte(1);
            Byte((byte)severity);
            USVarChar(message);
            BVarChar("SQLSTANDIN");
            Byte(0);
            Int32(1);
        }

        public void EnvChange(byte type, string value, string oldValue)
        {
            Byte(0xE3);
            UInt16(1 + 1 + value.Length * 2 + 1 + oldValue.Length * 2);
            Byte(type);
            BVarChar(value);
            BVarChar(oldValue);
        }

        /// <summary>The server's collation: Latin1_General, case-insensitive (LCID 1033).</summary>
        public void CollationChange()
        {
            Byte(0xE3);
            UInt16(1 + 1 + 5 + 1);
            Byte(7);
            Byte(5);
            Bytes(Collation);
            Byte(0);
        }

        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public void LoginAck(string program, string version)
        {
            var parts = version.Split('.');
            Byte(0xAD);
            UInt16(1 + 4 + 1 + program.Length * 2 + 4);
            Byte(1);
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(program);
            Byte(byte.Parse(parts[0]));
            Byte(byte.Parse(parts[1]));
            UInt16BigEndian(int.Parse(parts[2]));
        }

        /// <summary>A result set whose columns are all nvarchar.</summary>
        public void Rows(string[] columns, IEnumerable<string[]> rows)
        {
            // Every column goes out as nvarchar of 8000 bytes with one fixed collation, whereas
            // SQL Server describes each column with its own type, length and collation.
            Byte(0x81);
            UInt16(columns.Length);
            foreach (var column in columns)
            {
                Int32(0);
                UInt16(0x0001);
                Byte(0xE7);
                UInt16(8000);
                Bytes(Collation);
                BVarChar(column);
            }
            long count = 0;
            foreach (var row in rows)
            {
                Byte(0xD1);
                foreach (var value in row)
                {
                    if (value == null)
                    {
                        UInt16(0xFFFF);
                    }
                    else
                    {
                        UInt16(value.Length * 2);
                        Bytes(Encoding.Unicode.GetBytes(value));
                    }
                }
                count++;
            }
            Done(0x0010, count);
        }

        public void Done(int status, long rowCount)
        {
            Byte(0xFD);
            UInt16(status);
            UInt16(0);
            Bytes(BitConverter.GetBytes(rowCount));
        }

        /// <summary>Sends what is written so far; the last packet of a reply marks its end.</summary>
        public void Flush(bool endOfMessage)
        {
            var data = m_buffer.ToArray();
            m_buffer.SetLength(0);
            int offset = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + length == data.Length;
                var packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last && endOfMessage ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = m_packetId++;
                Array.Copy(data, offset, packet, 8, length);
                m_stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < data.Length);
            m_stream.Flush();
        }
    }
}
