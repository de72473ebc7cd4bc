/*
 * Builds a client ApplicationConfiguration whose certificates sit in directory stores under the
 * application's base directory, then makes sure an application certificate exists. The
 * configuration is validated synchronously before the certificate check. Both calls block on async
 * work inside the constructor, so a failure surfaces as an exception thrown by the constructor.
 * Dispose releases nothing.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using Opc.Ua;
using Opc.Ua.Configuration;
using Opc.Ua.Reference.Client.Device;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// Opcua服务配置
    /// </summary>
    public class OpcuaConfig: IOpcuaConfig, IDisposable
    {
        /// <summary>
        /// Set once in the constructor. The ApplicationInstance below uses this same object.
        /// </summary>
        public ApplicationConfiguration config { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public OpcuaConfig(Server server)
        {
            // All four certificate stores live under OPC/CertificateStores in this directory.
            string utilPath = AppContext.BaseDirectory;
            // ApplicationUri and SubjectName both include the host name. For example, host PLC01
            // gives urn:PLC01:zj-Opcua. Untrusted peer certificates are not auto-accepted, and the
            // application's own certificate is added to its trusted store.
            ApplicationConfiguration msconfig = new ApplicationConfiguration
            {
                ApplicationName = "zj-Opcua",
                ApplicationUri = Utils.Format(@"urn:{0}:zj-Opcua", Dns.GetHostName()),
                ApplicationType = ApplicationType.Client,//客户端类型
                SecurityConfiguration = new SecurityConfiguration
                {
                    //应用证书
                    ApplicationCertificate = new CertificateIdentifier
                    {
                        StoreType = @"Directory",
                        StorePath = Path.Combine(utilPath, "OPC/CertificateStores/MachineDefault"),
                        SubjectName = Utils.Format(@"CN={0}, DC={1}", "allanex-Opcua", Dns.GetHostName())
                    },
                    //信任证书
                    TrustedIssuerCertificates = new CertificateTrustList
                    {
                        StoreType = @"Directory",
                        StorePath = Path.Combine(utilPath, "OPC/CertificateStores/UA Certificate Authorities")
                    },
                    //对方证书
                    TrustedPeerCertificates = new CertificateTrustList
                    {
                        StoreType = @"Directory",
                        StorePath = Path.Combine(utilPath, "OPC/CertificateStores/UA Applications")
                    },
                    //拒绝签名证书
                    RejectedCertificateStore = new CertificateTrustList
                    {
                        StoreType = @"Directory",
                        StorePath = Path.Combine(utilPath, "OPC/CertificateStores/RejectedCertificates")
                    },
                    AutoAcceptUntrustedCertificates = false,
                    AddAppCertToTrustedStore = true
                },
                TransportConfigurations = new TransportConfigurationCollection(),
                TransportQuotas = new TransportQuotas { OperationTimeout = 15000 },
                ClientConfiguration = new ClientConfiguration { DefaultSessionTimeout = 30000 },
                TraceConfiguration = new TraceConfiguration()
            };

            // The property is assigned before Validate runs. Validate then blocks on
            // GetAwaiter().GetResult() and throws if the configuration is rejected.
            config = msconfig;

            //验证配置
            msconfig.Validate(ApplicationType.Client).GetAwaiter().GetResult();

            // The certificate check is called with silent = false, a minimum key size of 2048 bits
            // and a lifetime of 120 months. It creates a certificate in the MachineDefault store
            // when a suitable one is not found, and it blocks the constructor until it finishes.
            ApplicationInstance application = new ApplicationInstance
            {
                ApplicationName = "allanex-Opcua",
                ApplicationType = ApplicationType.Client,
                ApplicationConfiguration = config
            };
            //证书配置
            bool haveCert = application.CheckApplicationInstanceCertificate(false, 2048, 120).GetAwaiter().GetResult();
        }

        /// <summary>
        /// 释放方法
        /// </summary>
        public void Dispose()
        { }
    }
}
