/*
 * Holds one node of the server's browse tree for display: the library's name, id and class values,
 * their string copies, the reference it was found through, and its children in OpcuaNodes.
 */
using System.Collections.Generic;

namespace Opc.Ua.Reference.Client
{
    public class OpcuaNode
    {
        public LocalizedText DisplayName { get; set; }

        public QualifiedName BrowseName { get; set; }
       
        public ExpandedNodeId NodeId { get; set; }
        public string DisplayNameEx { get; set; }

        public string BrowseNameEx { get; set; }
        public string NodeIdEx { get; set; }


        public NodeClass NodeClass { get; set; }

        public ReferenceDescription Reference { get; set; }
        public List<OpcuaNode> OpcuaNodes { get; set; }
        public OpcuaNode()
        {
        }
    }
}
