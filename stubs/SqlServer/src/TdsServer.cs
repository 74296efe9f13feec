// Stand-in for SQL Server, which can't be had here. It speaks the part of TDS 7.4 that
// System.Data.SqlClient uses for plain SQL text (pre-login without encryption, login, SQL
// batches, begin/commit/rollback of a transaction) on 127.0.0.1 and runs each batch on a SQLite
// file. Of T-SQL it maps only getdate(), isnull() and the dbo. schema prefix; anything SQLite
// can't run comes back as a SQL error, as from a server that lacks the object. RPC calls
// (stored procedures, parameterised commands) are answered with an error.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    public class TdsServer : IDisposable
    {
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly string _dbFile;
        private readonly string _dbName;
        private readonly TcpListener _listener;
        private readonly Thread _acceptThread;
        private volatile bool _stopped;

        public TdsServer(string sqliteFile, string dbName, int port = 0)
        {
            _dbFile = sqliteFile;
            _dbName = dbName;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true };
            _acceptThread.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// A connection string that reaches this server through System.Data.SqlClient.
        /// </summary>
        public string ConnectionString
        {
            get { return string.Format("Data Source=127.0.0.1,{0};Initial Catalog={1};User ID=sa;Password=;Pooling=false", Port, _dbName); }
        }

        public void Dispose()
        {
            _stopped = true;
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (!_stopped)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                var t = new Thread(() => Serve(client)) { IsBackground = true };
                t.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var db = new SQLiteConnection("Data Source=" + _dbFile))
            {
                db.Open();
                SQLiteTransaction trans = null;
                try
                {
                    while (true)
                    {
                        byte type;
                        byte[] payload = ReadMessage(stream, out type);
                        if (payload == null) return;
                        switch (type)
                        {
                            case 0x12: Send(stream, PreLoginResponse()); break;
                            case 0x10: Send(stream, LoginResponse()); break;
                            case 0x01: Send(stream, RunBatch(db, trans, SqlText(payload))); break;
                            case 0x0E: Send(stream, Transaction(db, ref trans, payload)); break;
                            case 0x06: Send(stream, Done(0x20, 0)); break;
                            default:
                                var w = new TdsWriter();
                                WriteError(w, 2812, "The SQL Server stand-in runs plain SQL batches only (no RPC).");
                                w.Bytes(Done(0x02, 0));
                                Send(stream, w.ToArray());
                                break;
                        }
                    }
                }
                catch (IOException) { }
                catch (SocketException) { }
                finally
                {
                    if (trans != null) trans.Dispose();
                }
            }
        }

        private static byte[] ReadMessage(Stream s, out byte type)
        {
            type = 0;
            var body = new MemoryStream();
            while (true)
            {
                byte[] header = ReadExactly(s, 8);
                if (header == null) return null;
                type = header[0];
                int len = (header[2] << 8) | header[3];
                byte[] data = ReadExactly(s, len - 8);
                if (data == null) return null;
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0) return body.ToArray();
            }
        }

        private static byte[] ReadExactly(Stream s, int count)
        {
            byte[] buf = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = s.Read(buf, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buf;
        }

        private static void Send(Stream s, byte[] message)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int chunk = Math.Min(PacketSize - 8, message.Length - offset);
                bool last = offset + chunk >= message.Length;
                int len = chunk + 8;
                byte[] packet = new byte[len];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)(len >> 8);
                packet[3] = (byte)len;
                packet[6] = packetId++;
                Buffer.BlockCopy(message, offset, packet, 8, chunk);
                s.Write(packet, 0, len);
                offset += chunk;
            } while (offset < message.Length);
            s.Flush();
        }

        private static byte[] PreLoginResponse()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off)
            byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[] { 0x00 } };
            byte[] tokens = { 0x00, 0x01, 0x02, 0x04 };
            var w = new TdsWriter();
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                w.Byte(tokens[i]);
                w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
                w.Byte(0); w.Byte((byte)options[i].Length);
                offset += options[i].Length;
            }
            w.Byte(0xFF);
            foreach (var o in options) w.Bytes(o);
            return w.ToArray();
        }

        private byte[] LoginResponse()
        {
            var w = new TdsWriter();
            EnvChangeString(w, 1, _dbName, "master");
            var env = new TdsWriter();
            env.Byte(7); env.Byte((byte)Collation.Length); env.Bytes(Collation); env.Byte(0);
            w.Byte(0xE3); w.UShort(env.Length); w.Bytes(env.ToArray());
            EnvChangeString(w, 4, PacketSize.ToString(), PacketSize.ToString());

            var ack = new TdsWriter();
            ack.Byte(0x01);
            ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.BVarChar("Microsoft SQL Server");
            ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Byte(0xAD); w.UShort(ack.Length); w.Bytes(ack.ToArray());
            w.Bytes(Done(0x00, 0));
            return w.ToArray();
        }

        private static void EnvChangeString(TdsWriter w, byte type, string newValue, string oldValue)
        {
            var env = new TdsWriter();
            env.Byte(type); env.BVarChar(newValue); env.BVarChar(oldValue);
            w.Byte(0xE3); w.UShort(env.Length); w.Bytes(env.ToArray());
        }

        private static string SqlText(byte[] payload)
        {
            int headers = BitConverter.ToInt32(payload, 0);
            return Encoding.Unicode.GetString(payload, headers, payload.Length - headers);
        }

        /// <summary>
        /// The few T-SQL spellings the licence code uses that SQLite writes otherwise.
        /// </summary>
        public static string ToSqlite(string sql)
        {
            sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bdbo\.", "", RegexOptions.IgnoreCase);
            return sql;
        }

        private static byte[] RunBatch(SQLiteConnection db, SQLiteTransaction trans, string sql)
        {
            var w = new TdsWriter();
            try
            {
                using (var cmd = new SQLiteCommand(ToSqlite(sql), db, trans))
                using (var reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0) continue;
                        var rows = new List<object[]>();
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                        WriteResult(w, reader, rows);
                        w.Bytes(Done(0x11, rows.Count, 0xC1));
                    } while (reader.NextResult());
                    w.Bytes(Done(0x10, Math.Max(reader.RecordsAffected, 0)));
                }
            }
            catch (SQLiteException ex)
            {
                w = new TdsWriter();
                WriteError(w, 208, ex.Message);
                w.Bytes(Done(0x02, 0));
            }
            return w.ToArray();
        }

        private enum ColType { Int, Float, Text }

        private static void WriteResult(TdsWriter w, SQLiteDataReader reader, List<object[]> rows)
        {
            int n = reader.FieldCount;
            var types = new ColType[n];
            for (int c = 0; c < n; c++)
            {
                bool allInt = true, allNum = true;
                foreach (var row in rows)
                {
                    object v = row[c];
                    if (v == null || v is DBNull) continue;
                    if (!(v is long || v is int || v is short || v is byte || v is bool)) allInt = false;
                    if (!(v is long || v is int || v is short || v is byte || v is bool || v is double || v is float || v is decimal)) allNum = false;
                }
                types[c] = allInt ? ColType.Int : allNum ? ColType.Float : ColType.Text;
            }

            w.Byte(0x81);
            w.UShort(n);
            for (int c = 0; c < n; c++)
            {
                w.UInt(0);
                w.UShort(0x0001);
                switch (types[c])
                {
                    case ColType.Int: w.Byte(0x26); w.Byte(8); break;
                    case ColType.Float: w.Byte(0x6D); w.Byte(8); break;
                    default: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
                }
                w.BVarChar(reader.GetName(c));
            }

            foreach (var row in rows)
            {
                w.Byte(0xD1);
                for (int c = 0; c < n; c++)
                {
                    object v = row[c];
                    bool isNull = v == null || v is DBNull;
                    switch (types[c])
                    {
                        case ColType.Int:
                            if (isNull) { w.Byte(0); break; }
                            w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToInt64(v)));
                            break;
                        case ColType.Float:
                            if (isNull) { w.Byte(0); break; }
                            w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v)));
                            break;
                        default:
                            if (isNull) { w.Bytes(BitConverter.GetBytes(ulong.MaxValue)); break; }
                            string s = v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                            byte[] data = Encoding.Unicode.GetBytes(s);
                            w.Bytes(BitConverter.GetBytes((ulong)data.Length));
                            if (data.Length > 0) { w.UInt(data.Length); w.Bytes(data); }
                            w.UInt(0);
                            break;
                    }
                }
            }
        }

        private static byte[] Transaction(SQLiteConnection db, ref SQLiteTransaction trans, byte[] payload)
        {
            int headers = BitConverter.ToInt32(payload, 0);
            int request = BitConverter.ToUInt16(payload, headers);
            var w = new TdsWriter();
            var env = new TdsWriter();
            byte[] descriptor = BitConverter.GetBytes(1L);
            if (request == 5)
            {
                trans = db.BeginTransaction();
                env.Byte(8); env.Byte(8); env.Bytes(descriptor); env.Byte(0);
            }
            else if (request == 7 || request == 8)
            {
                if (trans != null)
                {
                    if (request == 7) trans.Commit(); else trans.Rollback();
                    trans.Dispose();
                    trans = null;
                }
                env.Byte((byte)(request == 7 ? 9 : 10)); env.Byte(0); env.Byte(8); env.Bytes(descriptor);
            }
            else
            {
                WriteError(w, 8509, "The SQL Server stand-in has no distributed transactions.");
                w.Bytes(Done(0x02, 0));
                return w.ToArray();
            }
            w.Byte(0xE3); w.UShort(env.Length); w.Bytes(env.ToArray());
            w.Bytes(Done(0x00, 0));
            return w.ToArray();
        }

        private static void WriteError(TdsWriter w, int number, string message)
        {
            var e = new TdsWriter();
            e.UInt(number);
            e.Byte(1);
            e.Byte(16);
            e.UShort(message.Length); e.Bytes(Encoding.Unicode.GetBytes(message));
            e.BVarChar("SqlServerStandIn");
            e.BVarChar("");
            e.UInt(1);
            w.Byte(0xAA); w.UShort(e.Length); w.Bytes(e.ToArray());
        }

        private static byte[] Done(int status, long rowCount, int curCmd = 0)
        {
            var w = new TdsWriter();
            w.Byte(0xFD); w.UShort(status); w.UShort(curCmd);
            w.Bytes(BitConverter.GetBytes(rowCount));
            return w.ToArray();
        }

        private class TdsWriter
        {
            private readonly MemoryStream _ms = new MemoryStream();
            public int Length { get { return (int)_ms.Length; } }
            public void Byte(byte b) { _ms.WriteByte(b); }
            public void Bytes(byte[] b) { _ms.Write(b, 0, b.Length); }
            public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
            public void UInt(int v) { Bytes(BitConverter.GetBytes(v)); }
            public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
            public byte[] ToArray() { return _ms.ToArray(); }
        }
    }
}
