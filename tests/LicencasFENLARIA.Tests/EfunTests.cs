/*
 * Unit checks for the Efun and Funcoes helpers that need no database or form: byte and image round
 * trips, padding and reversing text, date formatting and differences, password-based encryption,
 * and colour to hex conversion. Invalid input is expected to give null or an empty string rather
 * than an exception, except decryption with the wrong password, where an exception is also
 * accepted.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using WinJalridorLib;
using Xunit;

namespace LicencasFENLARIA.Tests
{
    public class EfunTests
    {
        [Fact]
        public void Blobs_FicheirosEImagensFazemIdaEVolta()
        {
            string ficheiro = Path.GetTempFileName();
            // Bytes written to a temp file come back unchanged.
            Efun.BlobToFile(new byte[] { 7, 8, 9 }, ficheiro);
            Assert.Equal(new byte[] { 7, 8, 9 }, Efun.FileToBlob(ficheiro));

            Bitmap imagem = new Bitmap(3, 2);
            Assert.Equal(new Size(3, 2), Efun.BlobToImage(Efun.ImageToBlob(imagem)).Size);
            Assert.Equal(new Size(3, 2), Funcoes.ByteArrayToImage(Funcoes.ImageToByteArray(imagem)).Size);
            // Bytes that are not an image give null from both converters.
            Assert.Null(Funcoes.ByteArrayToImage(new byte[0]));
            Assert.Null(Efun.BlobToImage(new byte[] { 1, 2, 3 }));

            // ImagemVazia treats null, an empty array and any value that is not an array as empty;
            // a single byte is enough to count as not empty.
            Assert.True(Efun.ImagemVazia(null));
            Assert.True(Efun.ImagemVazia(new byte[0]));
            Assert.True(Efun.ImagemVazia("texto"));
            Assert.False(Efun.ImagemVazia(new byte[] { 1 }));
        }

        [Fact]
        public void Texto_PreencheInverteEConverte()
        {
            // Zerar pads on the left and ZerarD on the right, up to the given width; input already
            // longer than the width comes back whole, not cut.
            Assert.Equal("00042", Efun.Zerar("42", 5, "0"));
            Assert.Equal("42---", Efun.ZerarD("42", 5, "-"));
            Assert.Equal("123456", Efun.Zerar("123456", 5, "0"));
            Assert.Equal("123456", Efun.ZerarD("123456", 5, "0"));
            Assert.Equal("cba", Efun.StringReverse("abc"));
            Assert.Equal("Licenca", Efun.ByteArrayToString(Efun.StringToByteArray("Licenca")));
        }

        [Fact]
        public void Datas_FormataEDiferenca()
        {
            // For GData, DMA and AMD set the order of day, month and year, and the last argument
            // is the separator; MEX and MEP give the full and short month name, DEX and DEP the
            // full and short weekday; text that is not a date gives an empty string.
            Assert.Equal("2026-03-05", Efun.PData("2026-03-05"));
            Assert.Equal("05/03/2026", Efun.GData("2026-03-05", "DMA", "/"));
            Assert.Equal("2026-03-05", Efun.GData("2026-03-05", "AMD", "-"));
            Assert.Equal("Março", Efun.GData("2026-03-05", "MEX", ""));
            Assert.Equal("Dez", Efun.GData("2026-12-14", "MEP", ""));
            Assert.Equal("Segunda-feira", Efun.GData("2026-12-14", "DEX", ""));
            Assert.Equal("Sexta-feira", Efun.GData("2026-12-18", "DEX", ""));
            Assert.Equal("Dom", Efun.GData("2026-12-20", "DEP", ""));
            Assert.Equal("", Efun.GData("não é data", "DMA", "/"));

            // From 10:00:00 to 13:20:30 two days later gives 2 whole days, 2×24+3 = 51 hours,
            // 51×60+20 = 3080 minutes and 3080×60+30 = 184830 seconds, so each unit counts only
            // whole units.
            Assert.Equal(2, Efun.DateDiff("2026-12-14 10:00:00", "2026-12-16 13:20:30", "D"));
            Assert.Equal(51, Efun.DateDiff("2026-12-14 10:00:00", "2026-12-16 13:20:30", "H"));
            Assert.Equal(3080, Efun.DateDiff("2026-12-14 10:00:00", "2026-12-16 13:20:30", "M"));
            Assert.Equal(184830, Efun.DateDiff("2026-12-14 10:00:00", "2026-12-16 13:20:30", "S"));
        }

        [Fact]
        public void Encriptacao_DevolveOTextoSoComAPalavraPasseCerta()
        {
            string cifrado = Efun.EncryptData("Licença de teste", "chave1");
            Assert.NotEqual("Licença de teste", cifrado);
            Assert.Equal("Licença de teste", Efun.DecryptData(cifrado, "chave1"));
            // Empty text encrypts to an empty string.
            Assert.Equal("", Efun.EncryptData("", "chave1"));

            string errado;
            // A wrong password may either throw CryptographicException or return other text; both
            // pass as long as the original text does not come back.
            try
            {
                errado = Efun.DecryptData(cifrado, "chave2");
            }
            catch (CryptographicException)
            {
                errado = null;
            }
            Assert.NotEqual("Licença de teste", errado);
        }

        [Fact]
        public void Cores_TextoRRGGBBEVolta()
        {
            // Each channel becomes two upper-case hex digits, so 0x00 is written as 00 and the
            // result here is six characters.
            Assert.Equal("AE00CF", Funcoes.ColorToString(Color.FromArgb(0xAE, 0x00, 0xCF)));
            Color cor = Color.FromArgb(18, 200, 7);
            Assert.Equal(cor, Funcoes.StringToColor(Funcoes.ColorToString(cor)));
        }
    }
}
