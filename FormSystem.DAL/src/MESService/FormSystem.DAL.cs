/*
 * Declares a WCF client contract for a SOAP service, serialized with XmlSerializer, whose two
 * operations each return a string; warning 1591 about missing XML docs stays off until the end.
 */
#pragma warning disable 1591

namespace FormSystem.DAL.MESService {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(ConfigurationName="MESService.PCServiceSoap")]
    public interface PCServiceSoap {
        
        /// <summary>
        /// Action must equal the SOAPAction the service expects, while ReplyAction "*" accepts a
        /// reply with any action.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateWorkOrderIssue", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CreateWorkOrderIssue(string Corp, string WorkOrderNo);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateFQCPrint", ReplyAction="*")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CreateFQCPrint(string Corp, string GroupCode, string CartonBarcode, string Date, string WorkOrderNo, decimal PackingWeight);
    }
}

#pragma warning restore 1591
