/*
 * Shared helpers that convert database blob values to and from files and images, pad strings, and
 * format dates with Portuguese day and month names. They also show message boxes, encrypt and
 * decrypt text with a password-derived Rijndael key, and turn colors into six-digit hex strings
 * and back. The license classes read an XML document with id, ver and data nodes and decrypt the
 * data through EncDec.clsEncriptaClass. They then hand the decrypted text and a connection string
 * to Licenca, keeping the raw XML for later retrieval. No state is shared between the static
 * helpers, apart from the read-only hex digit table used by the color conversion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data.SqlServerCe;

using Microsoft.Win32;

using System.IO;
using System.CodeDom.Compiler;

using System.Drawing;
using System.Windows.Forms;


using System.Security.Cryptography;

using System.Xml;
using System.Diagnostics;


namespace WinJalridorLib 
{
    /// <summary>
    /// Stateless helpers; each method builds any encoder, stream or form it needs inside the call.
    /// </summary>
    public static class Efun
    {
        /// <summary>
        /// blobfield must be a byte[]; a DBNull or any other type throws InvalidCastException when
        /// cast.
        /// </summary>
        public static void BlobToFile(object blobfield, string TargetFilename)
        {
            FileStream fs;

            // FileMode.Create truncates an existing file, so if the cast below fails the target is
            // left as an empty file.
            fs = new System.IO.FileStream(TargetFilename, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            try
            {
                // The finally block closes the file even when the cast or write throws.
                byte[] MyData = (byte[])blobfield;
                fs.Write(MyData, 0, MyData.Length);
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }
        }

        /// <summary>
        /// Reads the whole file into a buffer sized from fs.Length, the inverse of BlobToFile.
        /// </summary>
        public static byte[] FileToBlob(string SourceFilename)
        {
            FileStream fs;

            fs = new System.IO.FileStream(SourceFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] MyData = new byte[fs.Length];
            // Convert.ToInt32 throws OverflowException if the length does not fit in an int.
            fs.Read(MyData, 0, System.Convert.ToInt32(fs.Length));
            fs.Close();
            fs.Dispose();

            return MyData;
        }

        /// <summary>
        /// Any failure returns null instead of throwing: a null or non-byte[] value, or bytes that
        /// are not a readable image.
        /// </summary>
        public static Image BlobToImage(object blobfield)
        {
            try
            {
                byte[] MyData = (byte[])blobfield;
                // The stream is not disposed here, because Image.FromStream needs its stream to
                // stay open for the image's lifetime.
                System.IO.MemoryStream ms = new System.IO.MemoryStream(MyData);
                return System.Drawing.Image.FromStream(ms);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Always re-encodes as GIF whatever the source format, so a JPEG or PNG round-tripped
        /// through here comes back as a paletted GIF.
        /// </summary>
        public static byte[] ImageToBlob(Image img)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            img.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
            return ms.ToArray(); 
        }

        /// <summary>
        /// ASCII encoding maps each character outside 0–127 to '?', so accented text does not
        /// survive a round trip through ByteArrayToString.
        /// </summary>
        public static  byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding=new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }
        
        /// <summary>
        /// Bytes above 127 decode as '?'.
        /// </summary>
        public static  string ByteArrayToString(byte[] bytes)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetString(bytes);
        }

        /// <summary>
        /// Left-pads strZerar with copies of chr up to intComp characters; for example Zerar("7",
        /// 3, "0") inserts 2 copies and returns "007".
        /// </summary>
        public static string Zerar(string strZerar, int intComp, string chr)
        {
            System.Text.StringBuilder sb = new StringBuilder();

            // se a string atual é maior que o número interno de caracteres, retorna a string atual
            if (strZerar.Length >= intComp) { return strZerar; }

            // preenche o resto com 0's
            int ZerarChars = intComp - strZerar.Length;

            // Inserts the whole chr string ZerarChars times, so a chr longer than one character
            // makes the result longer than intComp.
            sb.Insert(0, chr, ZerarChars);

            sb.Append(strZerar);

            return sb.ToString();
        }

        /// <summary>
        /// Right-pad counterpart of Zerar: ZerarD("ab", 4, "*") returns "ab**", and a string
        /// already at least intComp long comes back unchanged.
        /// </summary>
        public static string ZerarD(string strZerar, int intComp, string chr)
        {
            System.Text.StringBuilder sb = new StringBuilder(strZerar);

            // se a string atual é maior que o número interno de caracteres, retorna a string atual
            if (strZerar.Length >= intComp) { return strZerar; }

            // preenche o resto com 0's
            int ZerarChars = intComp - strZerar.Length;

            // Inserting at the end of the builder, which starts as a copy of strZerar, appends the
            // padding after the text.
            sb.Insert(strZerar.Length, chr, ZerarChars);
                        
            return sb.ToString();
        }
        

        /// <summary>
        /// Returns year-month-day with month and day padded to two digits: day 5, month 3, year
        /// 2007 gives "2007-03-05". An unparsable string throws from Convert.ToDateTime.
        /// </summary>
        public static string PData(string data)
        {
            DateTime tmpData = Convert.ToDateTime(data);
            int m = tmpData.Month;
            int y = tmpData.Year;
            int d = tmpData.Day;

            // Only month and day go through Zerar; the year is written as is.
            return String.Format("{0}-{1}-{2}", y.ToString(), Zerar(m.ToString(), 2, "0"), Zerar(d.ToString(), 2, "0"));
        }

        // GData - Função que dado uma data qualquer, conforme o formato
        // solicitado, retorna a mesma devidamente formatada
        // 
        // Data = Data de origem
        // Tipo = Tipo de formato necessário (DMA --> 01/12/2005 , AMD --> 2005/12/01)
        // Separador = Caso seja necessário o separador entre dia,mes,ano
        //  
        public static string GData(string data, string tipo, string separador)
        {
            DateTime tmpData;
            int m, y, d;
            string sm, sd, tmpretorno;

            // Unlike PData, an unparsable date returns "" instead of throwing.
            try
            {
                tmpData = Convert.ToDateTime(data);
            }
            catch
            {
                return "";
            }

            m = tmpData.Month;
            y = tmpData.Year;
            d = tmpData.Day;

            sm = m.ToString();
            sd = d.ToString();

            if (sm.Length < 2)
            {
                sm = "0" + sm;
            }

            if (sd.Length < 2)
            {
                sd = "0" + sd;
            }

            // A null or unrecognised tipo falls to the default branch, which gives the same
            // day-month-year layout as "DMA". For example, day 5, month 3, year 2007 with "/"
            // gives "05/03/2007".
            switch (tipo)
            {
                case "DMA":                           
                    tmpretorno = sd + separador + sm + separador + y.ToString();
                    break;
                case "AMD":
                    tmpretorno = y.ToString() + separador + sm + separador + sd;      
                    break;
                case "DIA":
                    tmpretorno = sd;
                    break;
                case "MES":
                    tmpretorno = sm;
                    break;
                case "ANO":
                    tmpretorno = y.ToString();
                    break;
                // MEX, MEP, DEX and DEP only store a placeholder here; the blocks after the switch
                // replace it with the translated name.
                case "MEX":
                    tmpretorno = sm;
                    break;
                case "MEP":
                    tmpretorno = sm;
                    break;
                case "DEX":
                    // DayOfWeek.ToString() yields the English enum names, which the block below
                    // maps to Portuguese.
                    tmpretorno = (tmpData.DayOfWeek).ToString();
                    break;
                case "DEP":
                    tmpretorno = (tmpData.DayOfWeek).ToString();
                    break;
                default:
                    // o padrão caso seja nulo o tipo
                    tmpretorno = sd + separador + sm + separador + y.ToString();
                    break;
            }

            if (tipo == "DEX" || tipo == "DEP")
            {
                if (tmpretorno == "Tuesday") { tmpretorno = "Terça-feira"; }
                if (tmpretorno == "Monday") { tmpretorno = "Segunda-feira"; }
                if (tmpretorno == "Wednesday") { tmpretorno = "Quarta-feira"; }
                if (tmpretorno == "Thursday") { tmpretorno = "Quinta-feira"; }
                if (tmpretorno == "Friday") { tmpretorno = "Sexta-feira"; }
                if (tmpretorno == "Saturday") { tmpretorno = "Sábado"; }
                if (tmpretorno == "Sunday") { tmpretorno = "Domingo"; }

                if (tipo == "DEP")
                {
                    // DEP keeps the first three characters of the Portuguese name, such as "Ter"
                    // for Terça-feira or "Sáb" for Sábado.
                    tmpretorno = tmpretorno.Substring(0,3);
                  }
            }

            if (tipo == "MEX" || tipo == "MEP")
            {
                // The comparisons use the zero-padded month string built above, so "01" through
                // "12" always match one line.
                if (sm == "01") { tmpretorno = "Janeiro"; }
                if (sm == "02") { tmpretorno = "Fevereiro"; }
                if (sm == "03") { tmpretorno = "Março"; }
                if (sm == "04") { tmpretorno = "Abril"; }
                if (sm == "05") { tmpretorno = "Maio"; }
                if (sm == "06") { tmpretorno = "Junho"; }
                if (sm == "07") { tmpretorno = "Julho"; }
                if (sm == "08") { tmpretorno = "Agosto"; }
                if (sm == "09") { tmpretorno = "Setembro"; }
                if (sm == "10") { tmpretorno = "Outubro"; }
                if (sm == "11") { tmpretorno = "Novembro"; }
                if (sm == "12") { tmpretorno = "Dezembro"; }

                if (tipo == "MEP")
                {
                    // MEP abbreviates to three characters, such as "Jan" or "Mar".
                    tmpretorno = tmpretorno.Substring(0, 3);
                }
            }

            return tmpretorno;
        }

        /// <summary>
        /// Returns true for null, for any value that is not a byte[] (the failed cast is swallowed,
        /// so DBNull counts as empty) and for a zero-length array.
        /// </summary>
        public static bool ImagemVazia(object imagem)
        {
            bool tmpretorno = true;
            
            if (imagem != null)
            {               
                try
                {
                    byte[] tmpimagem = (byte[])imagem;
                    if ((tmpimagem).GetLength(0) > 0) { tmpretorno = false; }
                }
                catch 
                { }
            }

            return tmpretorno;
        }

        /// <summary>
        /// Subtracts datai from dataf, so the result is negative when dataf is earlier. An unknown
        /// unit code returns 0.
        /// </summary>
        public static int DateDiff(string datai, string dataf, string tipo_D_H_M_S)
        {
            System.DateTime dtit = System.Convert.ToDateTime(datai);
            System.DateTime dtft = System.Convert.ToDateTime(dataf);

            System.TimeSpan tmptime = dtft - dtit;   

            // Days is the whole-day component, so 1 day 23 hours gives 1.
            if (tipo_D_H_M_S == "D") { return tmptime.Days; }
            // The casts truncate toward zero: 90 minutes gives 1 for "H" and 90 for "M".
            if (tipo_D_H_M_S == "H") { return (int)tmptime.TotalHours; }
            if (tipo_D_H_M_S == "M") { return (int)tmptime.TotalMinutes; }
            if (tipo_D_H_M_S == "S") { return (int)tmptime.TotalSeconds; }
            return 0;           
        }
        
        // StringReverse --> Dada uma string, retorna a string invertida
       public static string StringReverse(string str)
        {
            // Each character is inserted at index 0, so "abc" builds "a", then "ba", then "cba".
            StringBuilder strRev = new StringBuilder();
 
            foreach (char charToRev in str)
            {
                strRev.Insert(0, charToRev);
            }

            return strRev.ToString();
          }

       // Msg como um Alert
       public static int Alert(string mensagem, string titulo, params string[] opcoes)
       {

           WinJalridorLib.formAlert Frm_Alert = new WinJalridorLib.formAlert();

           // Uses a default width of 200 and returns whatever formAlert.Alert returns for the
           // chosen option.
           return Frm_Alert.Alert(mensagem, titulo, 200, opcoes);
       }

       /// <summary>
       /// Same as the overload above, but the caller supplies the width.
       /// </summary>
       public static int Alert(string mensagem, string titulo, int width, params string[] opcoes)
       {

           WinJalridorLib.formAlert Frm_Alert = new WinJalridorLib.formAlert();

           return Frm_Alert.Alert(mensagem, titulo, width, opcoes);
       }

       // Rotina de pseudo Messagebox
       public static void MsgBox(string msg, string caption, string info_error_exclam_stop_warn)
       {
           // info_error_exclam_stop_warn  - serão os tipos de imagens das mensagens

           if (info_error_exclam_stop_warn == "info")  { System.Windows.Forms.MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);  }
           // "error" and "stop" both show the Stop icon, and "exclam" and "warn" both show
           // Warning; any other code shows no box at all.
           if (info_error_exclam_stop_warn == "error") { System.Windows.Forms.MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Stop); }
           if (info_error_exclam_stop_warn == "exclam") { System.Windows.Forms.MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
           if (info_error_exclam_stop_warn == "stop") { System.Windows.Forms.MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Stop); }
           if (info_error_exclam_stop_warn == "warn") { System.Windows.Forms.MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
       }
       

        #region Encriptações

       /// <summary>
       /// Null or empty text returns "" without encrypting, so "" can come from either empty input
       /// or the decrypt of an empty string.
       /// </summary>
       public static string EncryptData(string data,string password)
       {
           if (data == null || data.Length == 0)
               return "";

           if (password == null)
               throw new ArgumentNullException("password");

           // The text is encoded as UTF-8, encrypted with ISO10126 padding and Base64-encoded.
           // Because that padding uses random filler, the same input and password can produce
           // different output strings.
           byte[] encData = EncryptData(Encoding.UTF8.GetBytes(data), password, PaddingMode.ISO10126);

           return Convert.ToBase64String(encData);
       }

       /// <summary>
       /// Must be given the Base64 output of EncryptData(string, string) with the same password;
       /// the padding mode is fixed to match.
       /// </summary>
       public static string DecryptData(string data, string password)
       {
           if (data == null || data.Length == 0)
               return "";

           if (password == null)
               throw new ArgumentNullException("password");


           // Throws FormatException if the text is not valid Base64.
           byte[] encoded = Convert.FromBase64String(data);

           byte[] decrypted = DecryptData(encoded, password, PaddingMode.ISO10126);

           return Encoding.UTF8.GetString(decrypted);
       }

       // Encryption
       public static byte[] EncryptData(byte[] data, string password, PaddingMode paddingMode)
       {
           // An empty array is rejected with ArgumentNullException as well as a null one.
           if (data == null || data.Length == 0)
               throw new ArgumentNullException("data");

           if (password == null)
               throw new ArgumentNullException("password");

           // Create key
           PasswordDeriveBytes key = new PasswordDeriveBytes(password, Encoding.UTF8.GetBytes("elsifsalt"));

           // Create Rijndael encryptor/decriptor
           RijndaelManaged cipher = new RijndaelManaged();
           cipher.Padding = paddingMode;

           // The first 16 derived bytes become the key and the next 16 the IV, so a given password
           // always yields the same pair. This is what lets DecryptData rebuild them.
           ICryptoTransform encryptor = cipher.CreateEncryptor(key.GetBytes(16), key.GetBytes(16));

           // Create streams
           using (System.IO.MemoryStream msCrypt = new System.IO.MemoryStream())
           {
               using (CryptoStream csCrypt = new CryptoStream(msCrypt, encryptor, CryptoStreamMode.Write))
               {
                   csCrypt.Write(data, 0, data.Length);
                   // FlushFinalBlock writes the padded last block; the memory stream is read
                   // before the using blocks dispose the streams.
                   csCrypt.FlushFinalBlock();
                   return msCrypt.ToArray();
               }
           }
        }

        /// <summary>
        /// Mirrors EncryptData: same salt, same key-then-IV order from PasswordDeriveBytes, and the
        /// caller must pass the same padding mode.
        /// </summary>
        public static byte[] DecryptData(byte[] data, string password, PaddingMode paddingMode)
        {
            if (data == null || data.Length == 0)
                throw new ArgumentNullException("data");

            if (password == null)
                throw new ArgumentNullException("password");

            // Create key
            PasswordDeriveBytes key = new PasswordDeriveBytes(password, Encoding.UTF8.GetBytes("elsifsalt"));

            // Create Rijndael encryptor/decriptor
            RijndaelManaged cipher = new RijndaelManaged();
            cipher.Padding = paddingMode;

            // Despite the variable name, this is the decrypting transform.
            ICryptoTransform encryptor = cipher.CreateDecryptor(key.GetBytes(16), key.GetBytes(16));

            // Create streams
            using (System.IO.MemoryStream msCrypt = new System.IO.MemoryStream(data))
            {
                using (CryptoStream csCrypt = new CryptoStream(msCrypt, encryptor, CryptoStreamMode.Read))
                {
                    byte[] encrypted = new byte[data.Length];

                    int bytesRead = csCrypt.Read(encrypted, 0, encrypted.Length);
                    // Plaintext is shorter than the ciphertext once padding is removed, so the
                    // buffer sized to the input is trimmed. For example, 32 cipher bytes holding
                    // 20 bytes of text return a 20-byte array.
                    if (bytesRead < encrypted.Length)
                    {
                        byte[] fixedSize = new byte[bytesRead];

                        Buffer.BlockCopy(encrypted, 0, fixedSize, 0, bytesRead);

                        return fixedSize;
                    }

                    return encrypted;
                }
            }           
           
        }
        #endregion

    }

/// <summary>
/// Pairs an arbitrary object with a string through the Value and Texto properties; as a struct it
/// is copied on assignment.
/// </summary>
public struct struct_Lista
{
  object objValue;
  string stexto;

  public object Value
  {
    get
    { return objValue; }
    set
    { objValue = value; }
  }

  public string Texto
  {
    get
    { return stexto; }
    set
    { stexto = value; }

  }  
}
}

namespace WinJalridorLib 
{

    /// <summary>
    /// Image and color conversions, separate from Efun and using no shared state apart from the hex
    /// digit table.
    /// </summary>
    public static class Funcoes
    {
        //Retorna um Image a partir de um array de bytes
        public static System.Drawing.Image ByteArrayToImage(byte[] SQLField)
        {

            // An empty array returns null, but a null array throws NullReferenceException here.
            if (SQLField.Length == 0)
            {
                return null;
            }
            //variavel de retorno do tipo image    
            System.Drawing.Image _img;
            //objeto para tratar stream de memoria    
            System.IO.MemoryStream _tmpMemoryStream = new System.IO.MemoryStream(SQLField, 0, SQLField.Length);
            //escreve na stream                       
            _tmpMemoryStream.Write(SQLField, 0, SQLField.Length);
            //cria objeto image a partir da stream
            _img = System.Drawing.Image.FromStream(_tmpMemoryStream, true);
            //retorna o objeto             
            return _img;
        }

        /// <summary>
        /// Like Efun.ImageToBlob, this always encodes as GIF.
        /// </summary>
        public static byte[] ImageToByteArray(System.Drawing.Image img)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            img.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
           
            return ms.ToArray();
        }

        //
        //   Funções de conversão de Cor para Hexa e Hexa para Cor
        //

        public static string ColorToString(Color cor)
        {
            string tmpcor;
            // Each channel is converted separately and concatenated, giving six uppercase hex
            // digits with the alpha channel dropped. For example, R=255, G=0, B=128 gives
            // "FF0080".
            byte[] tmphex = { Convert.ToByte(cor.R) };
            string tmp = ToHexString(tmphex);
            tmpcor = tmp;
            tmphex = new byte[] { Convert.ToByte(cor.G) };
            tmp = ToHexString(tmphex);
            tmpcor += tmp;
            tmphex = new byte[] { Convert.ToByte(cor.B) };
            tmp = ToHexString(tmphex);
            tmpcor += tmp;

            return tmpcor;
        }

        /// <summary>
        /// Index n holds the uppercase hex digit for value n (0–15), used by ToHexString for each
        /// nibble.
        /// </summary>
        private static char[] hexDigits = {
            '0', '1', '2', '3', '4', '5', '6', '7',
            '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};


        /// <summary>
        /// Each byte becomes two characters: the high nibble (b &gt;&gt; 4) then the low nibble (b
        /// &amp; 0xF); 0xAE gives 'A' then 'E'.
        /// </summary>
        private static string ToHexString(byte[] bytes) // 0xae00cf => "AE00CF"
        {
            char[] chars = new char[bytes.Length * 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                int b = bytes[i];
                chars[i * 2] = hexDigits[b >> 4];
                chars[i * 2 + 1] = hexDigits[b & 0xF];
            }
            return new string(chars);
        }

        /// <summary>
        /// Expects at least six characters with no leading '#'; characters after the sixth are
        /// ignored, and a shorter string throws ArgumentOutOfRangeException.
        /// </summary>
        public static Color StringToColor(string astrHexString)
        {
            string strRed = astrHexString.Substring(0, 2);
            string strGreen = astrHexString.Substring(2, 2);
            string strBlue = astrHexString.Substring(4, 2);

            string strRedFirstChar = strRed.Substring(0, 1);
            string strRedFinalChar = strRed.Substring(1, 1);

            string strGreenFirstChar = strGreen.Substring(0, 1);
            string strGreenFinalChar = strGreen.Substring(1, 1);

            string strBlueFirstChar = strBlue.Substring(0, 1);
            string strBlueFinalChar = strBlue.Substring(1, 1);

            int intRedFirstChar = GetIntFromHex(strRedFirstChar);
            int intRedFinalChar = GetIntFromHex(strRedFinalChar);

            int intGreenFirstChar = GetIntFromHex(strGreenFirstChar);
            int intGreenFinalChar = GetIntFromHex(strGreenFinalChar);

            int intBlueFirstChar = GetIntFromHex(strBlueFirstChar);
            int intBlueFinalChar = GetIntFromHex(strBlueFinalChar);

            // Each pair becomes 16 × first digit + second digit: "FF0080" gives 255, 0 and 128.
            int intRed = 16*intRedFirstChar + intRedFinalChar;
            int intGreen = 16*intGreenFirstChar + intGreenFinalChar;
            int intBlue = 16 * intBlueFirstChar + intBlueFinalChar;

            Color cor = Color.FromArgb(intRed, intGreen, intBlue);

            return cor;
        }

        /// <summary>
        /// Only uppercase A–F are matched by name; everything else goes to int.Parse, so a
        /// lowercase "a" or any non-digit throws FormatException.
        /// </summary>
        private static int GetIntFromHex(string strHex)
        {
            switch (strHex)
            {
                case "A":
                    return 10;
                case "B":
                    return 11;
                case "C":
                    return 12;
                case "D":
                    return 13;
                case "E":
                    return 14;
                case "F":
                    return 15;
                default:
                    return int.Parse(strHex);
            }
        }


    }

}
namespace LicencasMan 
{
    /// <summary>
    /// One machine entry with its name and login time, both held as strings.
    /// </summary>
    public class MachineLogin
    {
        public string machinename;
        public string logintime;
    }


    /// <summary>
    /// Plain data holder for one application entry; the machines list starts empty and is exposed
    /// as a public field.
    /// </summary>
    public class Aplicacao
    {
        string strid;
        string strdescricao;
        int intpostos;
        string strversao;
        string strexpiracao;
        string strcontrato;
        int intpostosonline;
        public List<MachineLogin> machines = new List<MachineLogin>();


        public string Id
        {
            get { return strid; }
            set { strid = value; }
        }

        public string Descricao
        {
            get { return strdescricao; }
            set { strdescricao = value; }
        }

        public int Postos
        {
            get { return intpostos; }
            set { intpostos = value; }
        }

        public string Versao
        {
            get { return strversao; }
            set { strversao = value; }
        }

        public string Expiracao
        {
            get { return strexpiracao; }
            set { strexpiracao = value; }
        }

        public string Contrato
        {
            get { return strcontrato; }
            set { strcontrato = value; }
        }

        public int PostosOnline
        {
            get { return intpostosonline; }
            set { intpostosonline = value; }
        }
    }

    /// <summary>
    /// Holds one loaded license: the XML fields, the raw XML text and the Licenca built from the
    /// decrypted data. Lic and strLic reflect the last successful load.
    /// </summary>
    public class Licenca_File
    {

        /// <summary>
        /// The string fields start as "", so strLic returns "" until a load succeeds.
        /// </summary>
        string m_id = "";
        string m_data = "";
        int m_ver;
        string m_Lic_str = "";
        Licenca m_Licenca;

        // == Metodo Carrega ================================================
        /// <summary>
        /// =====================================================================
        /// Carrega Ficheiro de Licença
        /// =====================================================================
        /// </summary>
        public bool LoadFile(string filename, string connstrTempDB)
        {
            bool b = false;

            XmlDocument xml = new XmlDocument();
            // A null XmlResolver stops the parser from fetching external DTDs or entities
            // referenced in the file.
            xml.XmlResolver = null;

            try
            {
                xml.Load(filename);

                XmlNode p;

                // A missing node makes p null, and the NullReferenceException on InnerText is
                // caught below, so the method returns false.
                p = xml.SelectSingleNode("Licenca/id");
                m_id = p.InnerText;

                p = xml.SelectSingleNode("Licenca/ver");
                m_ver = Convert.ToInt32(p.InnerText);

                p = xml.SelectSingleNode("Licenca/data");
                m_data = p.InnerText;

                EncDec.clsEncriptaClass ec = new EncDec.clsEncriptaClass();
                // The numeric ver value is cast straight to EncDec.TipoEnc, so it selects the
                // decryption variant passed with the id and data.
                EncDec.TipoEnc te = (EncDec.TipoEnc)m_ver;
                String resultado = ec.Desencripta(te, m_id, m_data, 475869);

                // Construction of Licenca happens before m_Lic_str is set, so a failure here
                // leaves the stored XML from any earlier successful load.
                m_Licenca = new Licenca(resultado, connstrTempDB);

                m_Lic_str = xml.InnerXml;
                
                b = true;

            }
            catch (Exception er)
            {
                // Every failure, from file access, XML parsing, number conversion, decryption or
                // Licenca construction, is logged and reported only through the false return.
                // Fields assigned before the failing step keep their new values.
                LogEvent("Licence_File - LoadFile - " + er.Message, EventLogEntryType.Error);

                b = false;
            }

            return b;
        }

         /// <summary>
         /// Same steps as LoadFile, but parses XML text held in memory instead of reading a file.
         /// </summary>
         public bool LoadBuffer(string buffer, string connstrTempDB)
        {
            bool b = false;

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;

            try
            {
                xml.LoadXml(buffer);

                XmlNode p;

                p = xml.SelectSingleNode("Licenca/id");
                m_id = p.InnerText;

                p = xml.SelectSingleNode("Licenca/ver");
                m_ver = Convert.ToInt32(p.InnerText);

                p = xml.SelectSingleNode("Licenca/data");
                m_data = p.InnerText;

                EncDec.clsEncriptaClass ec = new EncDec.clsEncriptaClass();
                EncDec.TipoEnc te = (EncDec.TipoEnc)m_ver;
                String resultado = ec.Desencripta(te, m_id, m_data, 475869);

                m_Licenca = new Licenca(resultado, connstrTempDB);

                m_Lic_str = xml.InnerXml;
                b = true;
            }
            catch (Exception er)
            {
                LogEvent("Licence_File - LoadBuffer - " + er.Message, EventLogEntryType.Error);

                b = false;
            }

            return b;
        }

       /// <summary>
       /// Returns the full XML of the last successfully loaded license, or "" if none has loaded.
       /// </summary>
       public string strLic()
        {
            return m_Lic_str;
        }

        /// <summary>
        /// Null until LoadFile or LoadBuffer succeeds.
        /// </summary>
        public Licenca Lic
        {
           get
           {return m_Licenca;}
        }

        /// <summary>
        /// Writes to the Windows event log under a fixed source name; any exception from writing is
        /// swallowed, so logging never makes a load method throw.
        /// </summary>
        private void LogEvent(string sEvent, EventLogEntryType tipo)
        {
            try
            {
                String sSource = "Licenças JALRIDOR";
                EventLog.WriteEntry(sSource, sEvent, tipo);
            }
            catch
            { }
        }

    }

}
