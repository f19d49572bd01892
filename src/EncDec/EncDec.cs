using System;
using System.Security.Cryptography;

namespace EncDec
{
	/// <summary>
	/// Format version of a licence's &lt;data&gt;, as its &lt;ver&gt; carries it.
	/// </summary>
	public enum TipoEnc
	{
		Rijndael = 1
	}

	public class clsEncriptaClass
	{
		/// <summary>
		/// Decrypts a licence's &lt;data&gt; into its ELSIFLIC XML. The password joins the key id and
		/// chave. An unknown version or a wrong key throws.
		/// </summary>
		public string Desencripta(TipoEnc tipo, string id, string data, int chave)
		{
			if (tipo != TipoEnc.Rijndael)
			{
				throw new NotSupportedException(string.Format("Versão de licença desconhecida: {0}", (int)tipo));
			}
			string xml = WinJalridorLib.Efun.DecryptData(data, id + chave.ToString());
			if (!xml.StartsWith("<ELSIFLIC"))
			{
				throw new CryptographicException("A licença não é deste HASP.");
			}
			return xml;
		}
	}
}
