// Stand-in for SQL Server, which can't be had here: a TDS 7.4 server on 127.0.0.1 speaking enough of the
// protocol for the SqlClient of Mono (PRELOGIN without encryption, LOGIN7 accepted for any login, SQL batches
// and sp_executesql calls). Each database is a SQLite file in a folder; the login's Initial Catalog picks it,
// and tempdb always exists with a sysobjects table. Statements run through Substitutos.TraducaoSqlite.
// Usage: SqlServerStub.exe [port=1433] [folder=<temp>/SqlServerStub]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;
using Substitutos;

namespace SqlServerStub
{
    public class Servidor
    {
        readonly TcpListener escuta;
        readonly string pasta;
        readonly List<TcpClient> clientes = new List<TcpClient>();

        public Servidor(int porta, string pasta)
        {
            // Listens only on the loopback address, unlike SQL Server, which can accept remote
            // connections.
            escuta = new TcpListener(IPAddress.Loopback, porta);
            this.pasta = pasta;
        }

        static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 1433;
            string pasta = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "SqlServerStub");
            new Servidor(porta, pasta).Inicia();
            Console.WriteLine("SQL Server stand-in at 127.0.0.1,{0}, databases in {1}", porta, pasta);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Inicia()
        {
            Directory.CreateDirectory(pasta);
            foreach (string bd in new[] { "master", "tempdb" })
            {
                using (SqliteConnection conn = new SqliteConnection("Data Source=" + Ficheiro(bd)))
                {
                    conn.Open();
                    if (bd == "tempdb")
                    {
                        // This sysobjects has only a name column, unlike SQL Server's, which has
                        // many more.
                        new SqliteCommand("create table if not exists sysobjects (name nvarchar(128))", conn).ExecuteNonQuery();
                    }
                }
            }
            escuta.Start();
            new Thread(Aceita) { IsBackground = true }.Start();
        }

        public void Para()
        {
            escuta.Stop();
            lock (clientes)
            {
                clientes.ForEach(c => c.Close());
            }
        }

        string Ficheiro(string baseDados)
        {
            return Path.Combine(pasta, baseDados + ".db");
        }

        void Aceita()
        {
            while (true)
            {
                TcpClient cliente;
                try
                {
                    cliente = escuta.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (clientes)
                {
                    clientes.Add(cliente);
                }
                new Thread(() => new Sessao(this, cliente.GetStream()).Atende()) { IsBackground = true }.Start();
            }
        }

        class Sessao
        {
            readonly Servidor servidor;
            readonly Stream rede;
            SqliteConnection conn;
            int tamanhoPacote = 4096;
            readonly MemoryStream resposta = new MemoryStream();
            static readonly byte[] Colacao = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

            public Sessao(Servidor servidor, Stream rede)
            {
                this.servidor = servidor;
                this.rede = rede;
            }

            public void Atende()
            {
                try
                {
                    int tipo;
                    byte[] msg;
                    while ((msg = LeMensagem(out tipo)) != null)
                    {
                        switch (tipo)
                        {
                            case 0x12: PreLogin(); break;
                            case 0x10: if (!Login(msg)) return; break;
                            case 0x01: Lote(msg); break;
                            case 0x03: Rpc(msg); break;
                            // Other message types, attention included, get a bare DONE reply and
                            // nothing else.
                            default: Done(0xFD, 0x20, 0); break;
                        }
                        Envia();
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                finally
                {
                    if (conn != null)
                    {
                        conn.Close();
                    }
                    rede.Close();
                }
            }

            byte[] LeMensagem(out int tipo)
            {
                MemoryStream msg = new MemoryStream();
                byte[] cab = new byte[8];
                tipo = 0;
                do
                {
                    if (!Le(cab, 8))
                    {
                        return null;
                    }
                    tipo = cab[0];
                    byte[] dados = new byte[((cab[2] << 8) | cab[3]) - 8];
                    if (!Le(dados, dados.Length))
                    {
                        return null;
                    }
                    msg.Write(dados, 0, dados.Length);
                } while ((cab[1] & 1) == 0);
                return msg.ToArray();
            }

            bool Le(byte[] b, int n)
            {
                for (int lidos = 0, r; lidos < n; lidos += r)
                {
                    if ((r = rede.Read(b, lidos, n - lidos)) == 0)
                    {
                        return false;
                    }
                }
                return true;
            }

            void Envia()
            {
                byte[] dados = resposta.ToArray();
                resposta.SetLength(0);
                int max = tamanhoPacote - 8, pos = 0;
                do
                {
                    int n = Math.Min(max, dados.Length - pos);
                    byte[] pacote = new byte[n + 8];
                    pacote[0] = 0x04;
                    pacote[1] = (byte)(pos + n == dados.Length ? 1 : 0);
                    pacote[2] = (byte)((n + 8) >> 8);
                    pacote[3] = (byte)(n + 8);
                    pacote[6] = 1;
                    Array.Copy(dados, pos, pacote, 8, n);
                    rede.Write(pacote, 0, pacote.Length);
                    pos += n;
                } while (pos < dados.Length);
            }

            #region Escrita de tokens
            void B(params byte[] b) { resposta.Write(b, 0, b.Length); }
            void U16(int v) { B((byte)v, (byte)(v >> 8)); }
            void U32(long v) { U16((int)(v & 0xFFFF)); U16((int)(v >> 16)); }
            void U64(long v) { U32(v & 0xFFFFFFFFL); U32(v >> 32); }
            void BVarchar(string s) { B((byte)s.Length); B(Encoding.Unicode.GetBytes(s)); }

            // A token with a USHORT length: the body is written, then its length put in front.
            void ComTamanho(byte token, Action corpo)
            {
                B(token);
                long inicio = resposta.Position;
                U16(0);
                corpo();
                long fim = resposta.Position;
                resposta.Position = inicio;
                U16((int)(fim - inicio - 2));
                resposta.Position = fim;
            }

            void Done(byte token, int estado, long linhas)
            {
                B(token);
                U16(estado);
                U16(0);
                U64(linhas);
            }

            void Erro(int numero, string mensagem)
            {
                ComTamanho(0xAA, () =>
                {
                    U32(numero);
                    B(1, 16);
                    U16(mensagem.Length);
                    B(Encoding.Unicode.GetBytes(mensagem));
                    BVarchar("SqlServerStub");
                    BVarchar("");
                    U32(1);
                });
            }

            void EnvChange(byte tipo, string novo, string antigo)
            {
                ComTamanho(0xE3, () => { B(tipo); BVarchar(novo); BVarchar(antigo); });
            }
            #endregion

            void PreLogin()
            {
                // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off), then their data.
                B(0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF);
                B(16, 0, 0, 0, 0, 0, 2, 0, 0);
            }

            bool Login(byte[] msg)
            {
                tamanhoPacote = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(msg, 8)));
                string baseDados = Encoding.Unicode.GetString(msg, BitConverter.ToUInt16(msg, 68), BitConverter.ToUInt16(msg, 70) * 2);
                if (baseDados.Length == 0)
                {
                    baseDados = "master";
                }
                try
                {
                    conn = new SqliteConnection(string.Format("Data Source={0};FailIfMissing=True;Default Timeout=5", servidor.Ficheiro(baseDados)));
                    conn.Open();
                }
                catch (Exception)
                {
                    Erro(4060, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", baseDados));
                    Done(0xFD, 2, 0);
                    Envia();
                    return false;
                }
                EnvChange(1, baseDados, "master");
                ComTamanho(0xE3, () => { B(7, 5); B(Colacao); B(0); });
                EnvChange(4, tamanhoPacote.ToString(), "4096");
                ComTamanho(0xAD, () => { B(1, 0x74, 0, 0, 4); BVarchar("SqlServerStub"); B(12, 0, 0, 0); });
                Done(0xFD, 0, 0);
                return true;
            }

            void Lote(byte[] msg)
            {
                int pos = BitConverter.ToInt32(msg, 0);
                Executa(Encoding.Unicode.GetString(msg, pos, msg.Length - pos), new List<SqliteParameter>(), 0xFD);
            }

            void Rpc(byte[] msg)
            {
                int pos = BitConverter.ToInt32(msg, 0);
                int tamanhoNome = BitConverter.ToUInt16(msg, pos);
                pos += 2;
                string procedimento;
                if (tamanhoNome == 0xFFFF)
                {
                    procedimento = BitConverter.ToUInt16(msg, pos) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(msg, pos);
                    pos += 2;
                }
                else
                {
                    procedimento = Encoding.Unicode.GetString(msg, pos, tamanhoNome * 2);
                    pos += tamanhoNome * 2;
                }
                pos += 2;
                List<SqliteParameter> parametros = new List<SqliteParameter>();
                try
                {
                    while (pos < msg.Length)
                    {
                        string nome = Encoding.Unicode.GetString(msg, pos + 1, msg[pos] * 2);
                        pos += 1 + msg[pos] * 2 + 1;
                        parametros.Add(new SqliteParameter(nome, Parametro.Le(msg, ref pos)));
                    }
                }
                catch (Exception ex)
                {
                    Erro(50000, ex.Message);
                    Done(0xFE, 2, 0);
                    return;
                }
                // Only sp_executesql is served; any other procedure name, or a call with no
                // parameters, fails with error 2812, whereas SQL Server runs any stored procedure
                // that exists.
                if (!procedimento.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || parametros.Count == 0)
                {
                    Erro(2812, string.Format("Could not find stored procedure '{0}'.", procedimento));
                    Done(0xFE, 2, 0);
                    return;
                }
                // sp_executesql: the statement, the parameters' declaration, then the parameters.
                string sql = Convert.ToString(parametros[0].Value);
                Executa(sql, parametros.GetRange(Math.Min(2, parametros.Count), Math.Max(0, parametros.Count - 2)), 0xFF);
                // The return status is always 0, whatever the statement did.
                B(0x79);
                U32(0);
                Done(0xFE, 0, 0);
            }

            void Executa(string sql, List<SqliteParameter> parametros, byte tokenDone)
            {
                int estadoFinal = tokenDone == 0xFD ? 0 : 1;
                try
                {
                    // CREATE DATABASE only makes an empty SQLite file; options, file clauses or
                    // any other text after the name make it fall through to the translator.
                    Match criaBd = Regex.Match(sql, @"^\s*create\s+database\s+\[?(\w+)\]?\s*$", RegexOptions.IgnoreCase);
                    if (criaBd.Success)
                    {
                        string ficheiro = servidor.Ficheiro(criaBd.Groups[1].Value);
                        if (File.Exists(ficheiro))
                        {
                            throw new InvalidOperationException(string.Format("Database '{0}' already exists. Choose a different database name.", criaBd.Groups[1].Value));
                        }
                        SqliteConnection.CreateFile(ficheiro);
                        Done(tokenDone, estadoFinal, 0);
                        return;
                    }
                    using (SqliteCommand cmd = new SqliteCommand(TraducaoSqlite.Traduz(sql), conn))
                    {
                        parametros.ForEach(p => cmd.Parameters.Add(p));
                        using (SqliteDataReader leitor = cmd.ExecuteReader())
                        {
                            do
                            {
                                if (leitor.FieldCount > 0)
                                {
                                    Done(tokenDone, 0x11, Resultado.Envia(this, leitor));
                                }
                            } while (leitor.NextResult());
                            Done(tokenDone, leitor.RecordsAffected < 0 ? estadoFinal : estadoFinal | 0x10, Math.Max(0, leitor.RecordsAffected));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure is reported as error 50000 with the SQLite or translator
                    // message, not with SQL Server's own error number.
                    Erro(50000, ex.Message);
                    Done(tokenDone, estadoFinal | 2, 0);
                }
            }

            // One result set: COLMETADATA, then a ROW a row. Column types follow SQLite's storage
            // classes: int (an integer expression such as COUNT), bigint, float, nvarchar(max) and
            // varbinary(max).
            static class Resultado
            {
                public static long Envia(Sessao s, SqliteDataReader leitor)
                {
                    List<object[]> linhas = new List<object[]>();
                    while (leitor.Read())
                    {
                        object[] linha = new object[leitor.FieldCount];
                        for (int i = 0; i < linha.Length; i++)
                        {
                            linha[i] = TraducaoSqlite.Valor(leitor, i);
                        }
                        linhas.Add(linha);
                    }
                    Type[] tipos = new Type[leitor.FieldCount];
                    s.B(0x81);
                    s.U16(tipos.Length);
                    for (int i = 0; i < tipos.Length; i++)
                    {
                        object primeiro = linhas.Find(l => !(l[i] is DBNull));
                        // Column types come from the first non-null value, not from a declaration,
                        // so an all-null or empty column is sent as nvarchar(max), and a column
                        // whose values vary in type is sent as the first one's type.
                        tipos[i] = primeiro == null ? typeof(string) : ((object[])primeiro)[i].GetType();
                        s.U32(0);
                        s.U16(1);
                        if (tipos[i] == typeof(int) || tipos[i] == typeof(long))
                        {
                            s.B(0x26, (byte)(tipos[i] == typeof(int) ? 4 : 8));
                        }
                        else if (tipos[i] == typeof(double))
                        {
                            s.B(0x6D, 8);
                        }
                        else if (tipos[i] == typeof(byte[]))
                        {
                            s.B(0xA5, 0xFF, 0xFF);
                        }
                        else
                        {
                            // Anything else, text included, goes as nvarchar(max) with the fixed
                            // collation, whatever length the column was declared with.
                            tipos[i] = typeof(string);
                            s.B(0xE7, 0xFF, 0xFF);
                            s.B(Colacao);
                        }
                        s.BVarchar(leitor.GetName(i));
                    }
                    foreach (object[] linha in linhas)
                    {
                        s.B(0xD1);
                        for (int i = 0; i < linha.Length; i++)
                        {
                            Valor(s, tipos[i], linha[i]);
                        }
                    }
                    return linhas.Count;
                }

                static void Valor(Sessao s, Type tipo, object valor)
                {
                    if (tipo == typeof(int) || tipo == typeof(long) || tipo == typeof(double))
                    {
                        if (valor is DBNull)
                        {
                            s.B(0);
                            return;
                        }
                        byte[] b = tipo == typeof(int) ? BitConverter.GetBytes(Convert.ToInt32(valor))
                            : tipo == typeof(long) ? BitConverter.GetBytes(Convert.ToInt64(valor))
                            : BitConverter.GetBytes(Convert.ToDouble(valor));
                        s.B((byte)b.Length);
                        s.B(b);
                        return;
                    }
                    if (valor is DBNull)
                    {
                        s.U64(-1);
                        return;
                    }
                    // PLP: the whole length, one chunk, then the terminator.
                    byte[] dados = valor as byte[] ?? (tipo == typeof(byte[]) ? Encoding.UTF8.GetBytes(Convert.ToString(valor)) : Encoding.Unicode.GetBytes(Convert.ToString(valor, System.Globalization.CultureInfo.InvariantCulture)));
                    s.U64(dados.Length);
                    if (dados.Length > 0)
                    {
                        s.U32(dados.Length);
                        s.B(dados);
                    }
                    s.U32(0);
                }
            }
        }
    }
}
