/*
 * Holds two strings, ns and xsd, set by the constructor and writable afterwards.
 */
namespace talnoza.cfdi.v40
{
    public class nsxsd
    {
        public string ns { get; set; }
        public string xsd { get; set; }

        public nsxsd(string _ns, string _xsd)
        {
            ns = _ns;
            xsd = _xsd;
        }
    }
}
