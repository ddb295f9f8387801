/*
 * Builds a complement element that declares its own XML Schema instance namespace, its prefix
 * namespace and an xsi:schemaLocation pair. It can also fetch its XSD text, apply an XSLT to its
 * own XML, and validate itself against that schema. getXSD and getCadenaOriginal write temporary
 * files named by a GUID under the application base directory and delete them in finally. On
 * failure they store the exception text in stValidateError and return null.
 */
namespace talnoza.cfdi.v33
{
	using System;
	using System.IO;
	using System.Xml.Xsl;
	using System.Net;

	public abstract class Complemento : ElementCFDI
	{
		public bool SetGlobalNameSpace { get; set; }
		protected internal string stNamespace;
		protected internal string stxsd;

		public Complemento(string id, string prefix, string xmlns, string xsd)
			: base()
		{
			SetGlobalNameSpace = false;
			this.Id = id;
			this.Prefix = prefix;
			Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            
			Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
			Attributes.Add("xmlns:" + prefix, xmlns);
			this.stNamespace = xmlns;
            this.stxsd = xsd;
		}

        /// <summary>
        /// Namespace and schema stay null here, so Validate passes a single space, which the base
        /// rejects; the result is false.
        /// </summary>
        public Complemento()
        {
            this.Prefix = "cfdi";
            this.Id = "Complemento";
        }
        
		public string Namespace
		{
			get { return this.stNamespace; }
		}
		public string xsd
		{
			get { return this.stxsd; }
		}

        public string getXSD()
        {
            string strXSD = "";
            string path = AppDomain.CurrentDomain.BaseDirectory + Guid.NewGuid().ToString().ToUpper().Replace("-", "") + ".xsd";

            try
            {
                // Any failed request, including an unreachable URL, sends the value down the local
                // file branch.
                if (IsURL(this.stxsd))
                {
                    WebClient wc = new WebClient();
                    wc.DownloadFile(this.stxsd, path);
                    wc.Dispose();

                    strXSD = File.ReadAllText(path);

                }
                else
                {
                    strXSD = File.ReadAllText(this.stxsd);
                }


                return strXSD;
            }
            catch (Exception ex)
            {
                this.stValidateError = ex.ToString();
                return null;
            }

            finally
            {
                // Runs even when the download failed, so a partial file is removed.
                if (File.Exists(path))
                    File.Delete(path);
            }
        }
        public string getCadenaOriginal(string XSLTPath)
        {

            string strGUID = Guid.NewGuid().ToString().ToUpper().Replace("-", "");
            string RutaXML = AppDomain.CurrentDomain.BaseDirectory + strGUID + ".xml";
            string RutaResultado = AppDomain.CurrentDomain.BaseDirectory + strGUID + ".txt";

            try
            {
                string xml = this.XML();

                File.WriteAllText(RutaXML, xml);


                XslCompiledTransform transform = new XslCompiledTransform();

                // The stylesheet is loaded again on every call.
                transform.Load(XSLTPath);
                transform.Transform(RutaXML, RutaResultado);

                return File.ReadAllText(RutaResultado);
            }
            catch (Exception ex)
            {
                this.stValidateError = ex.ToString();
                return null;
            }
            finally
            {
                if (File.Exists(RutaResultado))
                {
                    File.Delete(RutaResultado);
                }

                if (File.Exists(RutaXML))
                {
                    File.Delete(RutaXML);
                }
            }
        }

		public bool Validate()
		{
			try
			{
				return base.Validate(this.stNamespace + " " + this.stxsd);
			}
			catch (Exception ex)
			{
				this.stValidateError = ex.ToString();
				return false;
			}
		}
		public override string XML()
		{
			return base.XML();
		}
        /// <summary>
        /// Reachability decides the result, not the form of the string, and it costs one full
        /// request.
        /// </summary>
        private bool IsURL(string Data)
        {
            try
            {
                WebRequest wr = WebRequest.Create(Data);

                wr.GetResponse().Close();

                return true;
            }
            catch { return false; }

        }

    }
}
