// Stand-in for the licence server that activation keys are sent to. It is at the address the
// activation settings name (LicenseServer), and it refuses every request: no key is ever accepted.
namespace SelsaRen.Activation
{
    internal class LicenseServer
    {
        private readonly string m_address;

        public LicenseServer(string address)
        {
            m_address = address;
        }

        /// <summary>Asks the server to activate the product with the key.</summary>
        public bool Activate(string product, string key, out string answer)
        {
            answer = string.Format("The licence server {0} refused the activation key.", m_address);
            return false;
        }
    }
}
