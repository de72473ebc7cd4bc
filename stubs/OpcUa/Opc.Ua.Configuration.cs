/*
 * Stand-in for the OPC UA SDK's Opc.Ua.Configuration, which can't be had here: ApplicationInstance
 * as 015's OpcuaConfig uses it. No certificate is made (no secure channel is opened here).
 */
using System.IO;
using System.Threading.Tasks;

namespace Opc.Ua.Configuration
{
    public class ApplicationInstance
    {
        public string ApplicationName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public ApplicationConfiguration ApplicationConfiguration { get; set; }

        /// <summary>
        /// Makes the application certificate's directory store; true when the configuration names
        /// an application certificate.
        /// </summary>
        public Task<bool> CheckApplicationInstanceCertificate(bool silent, ushort minimumKeySize, ushort lifeTimeInMonths)
        {
            CertificateIdentifier id = ApplicationConfiguration?.SecurityConfiguration?.ApplicationCertificate;
            if (id?.StoreType == "Directory") Directory.CreateDirectory(id.StorePath);
            return Task.FromResult(!string.IsNullOrEmpty(id?.SubjectName));
        }
    }
}
