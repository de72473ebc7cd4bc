/*
 * Extends the base scale with an OPC UA connection to the scale's server. After the base
 * constructor has set up state and storage, this constructor picks a session type from the
 * server's CommType. Type 0 gets a ZJSession; any other value gets an OpcuaSession labelled with
 * the scale type's text. The connection-complete handler is attached and the session created. That
 * handler is an empty virtual hook for subclasses.
 */
using Common;
using ControllerLib.Business.Model;
using ControllerModel;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using System;
using System.Collections.Generic;

namespace ControllerLib.Business.Scales
{
    public class ScalePLCEx : ScaleEx
    {
        /// <summary>
        /// Protected so subclasses can read and write tags through the session created in the
        /// constructor.
        /// </summary>
        protected IOpcuaSession OpcuaSession;
        private IOpcuaSubscription OpcuaHandshakeScalesSubscription;

        #region Opc集合

        private IOpcuaConfig OPCConfig { get; set; }
        protected Server OpcServer { get; set; }
        #endregion

        public ScalePLCEx(WorkOrderModel CurrentWorkOrder, Dictionary<string, string> systemConfig, ScaleAttribute ScaleProperty, Opc.Ua.Reference.Client.IOpcuaConfig OPCConfig, Opc.Ua.Reference.Client.Device.Server OpcServer)
           : base(CurrentWorkOrder, systemConfig, ScaleProperty, OPCConfig, OpcServer)
        {
            try
            {
                //2019-07-18增加Opc协议通讯
                this.OpcServer = OpcServer;
                this.OPCConfig = OPCConfig;

                // Only CommType 0 selects ZJSession; every other value, including unknown ones,
                // falls through to the OpcuaSession branch.
                if (OpcServer.CommType == 0)
                {
                    OpcuaSession = new ZJSession(OPCConfig, OpcServer);
                    // The handler is attached before Create so it is already in place while the
                    // connection is being set up.
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }

                else
                {
                    // Uses this.ScaleProperty, already assigned by the base constructor; if it is
                    // null, the exception is logged below and no session is created.
                    OpcuaSession = new OpcuaSession(this.OPCConfig, OpcServer, this.ScaleProperty.ScaleType.ToString());
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
            }
            catch (Exception ex)
            {
                // Construction failures are logged and swallowed, so OpcuaSession may remain null
                // afterwards.
                Log.GetIns().WriteErrorLog(ex);
            }
            
        }
        /// <summary>
        /// Opc会话连接
        /// </summary>
        /// <param name="Status"></param>
        protected virtual void OpcuaSession_ConnectComplete(bool Status)
        {
            // Status carries the connection outcome; overrides decide how to react to true and
            // false.
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);

            }
        }

    }
}
