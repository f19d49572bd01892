// Stand-in for the licence web service wsLicencas.asmx, which can't be had here: a SOAP 1.1 server on
// HttpListener. AplicacoesImagens answers the DataSet read from an applications file (HaspServiceAplic.xml);
// Licencas is the licence server's own call and always refuses with a SOAP fault.
// Usage: wsLicencasStub.exe [port=2141] [applications file=HaspServiceAplic.xml]
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace wsLicencasStub
{
    public class Servidor
    {
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        readonly HttpListener escuta = new HttpListener();
        readonly string ficheiroAplicacoes;

        public Servidor(int porta, string ficheiroAplicacoes)
        {
            this.ficheiroAplicacoes = ficheiroAplicacoes;
            escuta.Prefixes.Add(string.Format("http://localhost:{0}/wsLicencas/", porta));
        }

        static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 2141;
            string ficheiro = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HaspServiceAplic.xml");
            new Servidor(porta, ficheiro).Inicia();
            Console.WriteLine("wsLicencas stand-in at http://localhost:{0}/wsLicencas/wsLicencas.asmx", porta);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Inicia()
        {
            escuta.Start();
            new Thread(Atende) { IsBackground = true }.Start();
        }

        public void Para()
        {
            escuta.Close();
        }

        void Atende()
        {
            while (escuta.IsListening)
            {
                HttpListenerContext pedido;
                try
                {
                    pedido = escuta.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string accao = (pedido.Request.Headers["SOAPAction"] ?? "").Trim('"');
                bool aplicacoes = accao.EndsWith("/AplicacoesImagens");
                pedido.Response.StatusCode = aplicacoes ? 200 : 500;
                pedido.Response.ContentType = "text/xml; charset=utf-8";
                using (XmlWriter xml = XmlWriter.Create(pedido.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    xml.WriteStartElement("soap", "Envelope", Soap);
                    xml.WriteStartElement("soap", "Body", Soap);
                    if (aplicacoes)
                    {
                        DataSet ds = new DataSet();
                        ds.ReadXml(ficheiroAplicacoes);
                        xml.WriteStartElement("AplicacoesImagensResponse", "http://tempuri.org/");
                        xml.WriteStartElement("AplicacoesImagensResult", "http://tempuri.org/");
                        ds.WriteXmlSchema(xml);
                        ds.WriteXml(xml, XmlWriteMode.DiffGram);
                        xml.WriteEndElement();
                        xml.WriteEndElement();
                    }
                    else
                    {
                        xml.WriteStartElement("soap", "Fault", Soap);
                        xml.WriteElementString("faultcode", "soap:Server");
                        xml.WriteElementString("faultstring", "O servidor de licenças recusou o pedido (" + accao + ").");
                        xml.WriteElementString("detail", "");
                        xml.WriteEndElement();
                    }
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                }
                pedido.Response.Close();
            }
        }
    }
}
