/*
 * Stand-in for the OPC UA SDK (namespace Opc.Ua), which can't be had here: the configuration,
 * request and result types that 015's OpcuaConfig, OpcuaConfigN, OpcuaGroup, OpcuaNode and
 * OpcuaSession use. No certificate or secure channel is made; the server side is the in-memory
 * device of Opc.Ua.Client.Session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Opc.Ua
{
    public enum ApplicationType { Server, Client }

    public enum TimestampsToReturn { Source, Server, Both, Neither }

    public enum NodeClass { Unspecified }

    public static class Attributes
    {
        public const uint Value = 13;
    }

    public static class Utils
    {
        public static string Format(string text, params object[] args) => string.Format(CultureInfo.InvariantCulture, text, args);
    }

    public class ApplicationConfiguration
    {
        public string ApplicationName { get; set; }
        public string ApplicationUri { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public SecurityConfiguration SecurityConfiguration { get; set; }
        public TransportConfigurationCollection TransportConfigurations { get; set; }
        public TransportQuotas TransportQuotas { get; set; }
        public ClientConfiguration ClientConfiguration { get; set; }
        public ServerConfiguration ServerConfiguration { get; set; }
        public TraceConfiguration TraceConfiguration { get; set; }
        public CertificateValidator CertificateValidator { get; set; }
        public bool DisableHiResClock { get; set; }

        /// <summary>
        /// Rejects a configuration without a name, a security configuration, or, for a client, a
        /// client configuration.
        /// </summary>
        public Task Validate(ApplicationType applicationType)
        {
            if (string.IsNullOrEmpty(ApplicationName) || SecurityConfiguration == null || (applicationType == ApplicationType.Client && ClientConfiguration == null))
                throw new InvalidOperationException("ApplicationConfiguration is not valid for " + applicationType);
            return Task.CompletedTask;
        }
    }

    public class SecurityConfiguration
    {
        public CertificateIdentifier ApplicationCertificate { get; set; }
        public CertificateTrustList TrustedIssuerCertificates { get; set; }
        public CertificateTrustList TrustedPeerCertificates { get; set; }
        public CertificateStoreIdentifier RejectedCertificateStore { get; set; }
        public bool AutoAcceptUntrustedCertificates { get; set; }
        public bool AddAppCertToTrustedStore { get; set; }
    }

    public class CertificateStoreIdentifier
    {
        public string StoreType { get; set; }
        public string StorePath { get; set; }
    }

    public class CertificateTrustList : CertificateStoreIdentifier { }

    public class CertificateIdentifier : CertificateStoreIdentifier
    {
        public string SubjectName { get; set; }
    }

    public class TransportConfigurationCollection { }

    public class TraceConfiguration { }

    public class TransportQuotas
    {
        public int OperationTimeout { get; set; }
        public int MaxStringLength { get; set; }
        public int MaxByteStringLength { get; set; }
        public int MaxArrayLength { get; set; }
        public int MaxMessageSize { get; set; }
        public int MaxBufferSize { get; set; }
        public int ChannelLifetime { get; set; }
        public int SecurityTokenLifetime { get; set; }
    }

    public class ClientConfiguration
    {
        public int DefaultSessionTimeout { get; set; }
        public int MinSubscriptionLifetime { get; set; }
    }

    public class ServerConfiguration
    {
        public int MaxSubscriptionCount { get; set; }
        public int MaxMessageQueueSize { get; set; }
        public int MaxNotificationQueueSize { get; set; }
        public int MaxPublishRequestCount { get; set; }
    }

    public delegate void CertificateValidationEventHandler(CertificateValidator sender, CertificateValidationEventArgs e);

    /// <summary>
    /// No secure channel is opened here, so no certificate is ever offered for validation.
    /// </summary>
    public class CertificateValidator
    {
        public event CertificateValidationEventHandler CertificateValidation;
    }

    public class CertificateValidationEventArgs : EventArgs
    {
        public ServiceResult Error { get; set; }
        public bool Accept { get; set; }
    }

    public class ServiceResult
    {
        public uint Code { get; set; }
        public string AdditionalInfo { get; set; }
        public static bool IsGood(ServiceResult result) => result == null || (result.Code & 0xC0000000) == 0;
    }

    /// <summary>
    /// Status of one operation; default is Good, ToString gives the name.
    /// </summary>
    public struct StatusCode
    {
        private readonly string name;

        public StatusCode(uint code, string name)
        {
            Code = code;
            this.name = name;
        }

        public uint Code { get; }
        public override string ToString() => name ?? "Good";

        public static readonly StatusCode BadNodeIdUnknown = new StatusCode(0x80340000, "BadNodeIdUnknown");
        public static readonly StatusCode BadAttributeIdInvalid = new StatusCode(0x80350000, "BadAttributeIdInvalid");
        public static readonly StatusCode BadTypeMismatch = new StatusCode(0x80740000, "BadTypeMismatch");
    }

    public class NodeId
    {
        private readonly string text;
        public NodeId(string text) { this.text = text; }
        public static implicit operator NodeId(string text) => new NodeId(text);
        public override string ToString() => text;
    }

    public class ExpandedNodeId { }
    public class LocalizedText { }
    public class QualifiedName { }
    public class ReferenceDescription { }
    public class RequestHeader { }
    public class DiagnosticInfoCollection : List<object> { }

    public class DataValue
    {
        public object Value { get; set; }
        public StatusCode StatusCode { get; set; }
    }

    public class DataValueCollection : List<DataValue> { }
    public class StatusCodeCollection : List<StatusCode> { }

    public class ReadValueId
    {
        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; }
        public object Handle { get; set; }
    }

    public class ReadValueIdCollection : List<ReadValueId> { }

    public class WriteValue
    {
        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; }
        public object Handle { get; set; }
        public DataValue Value { get; set; }
    }

    public class WriteValueCollection : List<WriteValue> { }

    public static class ClientBase
    {
        /// <summary>
        /// Throws when a response does not hold one result per request.
        /// </summary>
        public static void ValidateResponse(IList response, IList request)
        {
            if (response == null || response.Count != request.Count)
                throw new InvalidOperationException("BadUnexpectedError: the response does not match the request");
        }

        /// <summary>
        /// Throws when diagnostics were returned but not one per request.
        /// </summary>
        public static void ValidateDiagnosticInfos(DiagnosticInfoCollection response, IList request)
        {
            if (response != null && response.Count > 0 && response.Count != request.Count)
                throw new InvalidOperationException("BadUnexpectedError: the diagnostics do not match the request");
        }
    }

    public interface IUserIdentity { }

    public class EndpointDescription
    {
        public string EndpointUrl { get; set; }
    }

    public class EndpointConfiguration
    {
        public int OperationTimeout { get; set; }
        public static EndpointConfiguration Create(ApplicationConfiguration configuration) =>
            new EndpointConfiguration { OperationTimeout = configuration.TransportQuotas?.OperationTimeout ?? 0 };
    }

    public class ConfiguredEndpointCollection { }

    public class ConfiguredEndpoint
    {
        public ConfiguredEndpoint(ConfiguredEndpointCollection collection, EndpointDescription description, EndpointConfiguration configuration)
        {
            Description = description;
            Configuration = configuration;
        }

        public EndpointDescription Description { get; }
        public EndpointConfiguration Configuration { get; }
        public Uri EndpointUrl => new Uri(Description.EndpointUrl);
    }
}
