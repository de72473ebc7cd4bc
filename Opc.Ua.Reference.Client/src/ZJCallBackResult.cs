/*
 * Plain holder that ties one request handle to its device and to that device's node and value
 * pairs.
 */
using System.Collections.Generic;
using MIMETIA.Interface;
using Opc.Ua.Reference.Client.Device;

namespace Opc.Ua.Reference.Client
{
    class ZJCallBackResult
    {
        internal object requestHandle { get; set; }
        internal ISubDevice ZJDecice { get; set; }
        internal List<KeyValuePair<ISubNode, NodeValue>> Nodes { get; set; }
    }
}
