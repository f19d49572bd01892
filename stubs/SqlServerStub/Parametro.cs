// Part of the SQL Server stand-in: reads an RPC parameter's TYPE_INFO and value (TDS 7.4) for the types
// that SqlClient sends for .NET values: int, bigint, bit, float, datetime, nvarchar, varchar and varbinary.
using System;
using System.IO;
using System.Text;

namespace SqlServerStub
{
    static class Parametro
    {
        public static object Le(byte[] m, ref int pos)
        {
            byte tipo = m[pos++];
            switch (tipo)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN
                    {
                        pos++;
                        int n = m[pos++];
                        int inicio = pos;
                        pos += n;
                        if (n == 0) return DBNull.Value;
                        if (tipo == 0x6D) return n == 4 ? BitConverter.ToSingle(m, inicio) : BitConverter.ToDouble(m, inicio);
                        // A datetime parameter comes back as text in yyyy-MM-dd HH:mm:ss.fff form,
                        // not as a DateTime value as SQL Server would keep it.
                        if (tipo == 0x6F) return DataHora(m, inicio, n);
                        return n == 1 ? m[inicio] : n == 2 ? BitConverter.ToInt16(m, inicio) : n == 4 ? BitConverter.ToInt32(m, inicio) : (object)BitConverter.ToInt64(m, inicio);
                    }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // BIGVARCHAR
                case 0xAF: // BIGCHAR
                case 0xA5: // BIGVARBIN
                case 0xAD: // BIGBINARY
                    {
                        int max = BitConverter.ToUInt16(m, pos);
                        pos += 2;
                        if (tipo != 0xA5 && tipo != 0xAD) pos += 5;
                        byte[] dados = max == 0xFFFF ? Plp(m, ref pos) : Curto(m, ref pos);
                        if (dados == null) return DBNull.Value;
                        if (tipo == 0xE7 || tipo == 0xEF) return Encoding.Unicode.GetString(dados);
                        if (tipo == 0xA7 || tipo == 0xAF) return Encoding.GetEncoding(1252).GetString(dados);
                        return dados;
                    }
                default:
                    // Other types, such as decimal, uniqueidentifier or date, raise an error here,
                    // whereas SQL Server accepts them as parameters.
                    throw new NotSupportedException(string.Format("Parameter type 0x{0:X2} is not supported.", tipo));
            }
        }

        static byte[] Curto(byte[] m, ref int pos)
        {
            int n = BitConverter.ToUInt16(m, pos);
            pos += 2;
            if (n == 0xFFFF) return null;
            byte[] d = new byte[n];
            Array.Copy(m, pos, d, 0, n);
            pos += n;
            return d;
        }

        static byte[] Plp(byte[] m, ref int pos)
        {
            long total = BitConverter.ToInt64(m, pos);
            pos += 8;
            if (total == -1) return null;
            MemoryStream d = new MemoryStream();
            for (int n; (n = BitConverter.ToInt32(m, pos)) != 0; pos += n)
            {
                pos += 4;
                d.Write(m, pos, n);
            }
            pos += 4;
            return d.ToArray();
        }

        static object DataHora(byte[] m, int inicio, int n)
        {
            DateTime data = n == 4
                ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(m, inicio)).AddMinutes(BitConverter.ToUInt16(m, inicio + 2))
                : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, inicio)).AddMilliseconds(BitConverter.ToUInt32(m, inicio + 4) * 10 / 3.0);
            return data.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
    }
}
