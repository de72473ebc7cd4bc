/*
 * Builds a client ApplicationConfiguration in memory, with large server queue limits and long
 * transport timeouts. No certificate store is configured and Validate is never called. The
 * attached validator accepts a certificate only when the stack reports no error.
 */
using Opc.Ua.Reference.Client.Device;
using System;

namespace Opc.Ua.Reference.Client
{
    public class OpcuaConfigN
    {
        public ApplicationConfiguration config { get; }
        public OpcuaConfigN(Server server)
        {
            var certificateValidator = new CertificateValidator();
            // A bad certificate is refused by throwing from the handler, not by leaving Accept
            // false. The exception text carries the error code and additional info.
            certificateValidator.CertificateValidation += new CertificateValidationEventHandler((CertificateValidator sender, CertificateValidationEventArgs eventArgs) =>
            {
                if (ServiceResult.IsGood(eventArgs.Error))
                    eventArgs.Accept = true;
                else
                    throw new Exception(string.Format("Failed to validate certificate with error code {0}: {1}", eventArgs.Error.Code, eventArgs.Error.AdditionalInfo));
            });

            // The timeouts are in milliseconds. OperationTimeout and ChannelLifetime are 600000
            // ms, which is 10 minutes, and SecurityTokenLifetime is 3600000 ms, which is one hour.
            // MaxMessageSize 4194304 is 4 MiB, and the string limits are 1 MiB each.
            ApplicationConfiguration cfg = new ApplicationConfiguration()
            {
                ApplicationUri = "",
                ApplicationName = "Client",
                ApplicationType = ApplicationType.Client,
                CertificateValidator = certificateValidator,
                ServerConfiguration = new ServerConfiguration
                {
                    MaxSubscriptionCount = 10000,
                    MaxMessageQueueSize = 10000,
                    MaxNotificationQueueSize = 10000,
                    MaxPublishRequestCount = 10000,

                },
                SecurityConfiguration = new SecurityConfiguration
                {
                    AutoAcceptUntrustedCertificates = false
                },
                TransportQuotas = new TransportQuotas()
                {
                    OperationTimeout = 600000,
                    MaxStringLength = 1048576,
                    MaxByteStringLength = 1048576,
                    MaxArrayLength = 65535,
                    MaxMessageSize = 4194304,
                    MaxBufferSize = 65535,
                    ChannelLifetime = 600000,
                    SecurityTokenLifetime = 3600000
                },
                ClientConfiguration = new ClientConfiguration
                {
                    DefaultSessionTimeout = 60000,
                    MinSubscriptionLifetime = 10000
                },
                DisableHiResClock = true
            };
            config = cfg;
        }
    }
}
