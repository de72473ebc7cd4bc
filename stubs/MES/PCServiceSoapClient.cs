// Stand-in for the MES web service client (WCF proxy of PCServiceSoap, endpoint "MESService.PCServiceSoap").
// The MES server can't be had here: this plain stand-in keeps the issued work orders in memory
// and answers each CreateWorkOrderIssue with the issue's sequence number.
using System.Collections.Generic;

namespace FormSystem.DAL.MESService
{
    public class PCServiceSoapClient
    {
        /// <summary>Work orders issued so far, as "Corp/WorkOrderNo".</summary>
        public static readonly List<string> Issued = new List<string>();

        public string CreateWorkOrderIssue(string Corp, string WorkOrderNo)
        {
            lock (Issued)
            {
                Issued.Add(Corp + "/" + WorkOrderNo);
                return Issued.Count.ToString();
            }
        }

        public System.ServiceModel.CommunicationState State { get; private set; } = System.ServiceModel.CommunicationState.Opened;

        public void Close() { State = System.ServiceModel.CommunicationState.Closed; }

        public void Abort() { State = System.ServiceModel.CommunicationState.Closed; }
    }
}
