/*
 * The manual panels of the sampling (P) scales that discharge after weighing (S) and/or have a
 * middle bucket (M). They drive the same valves as ucManualP, which they show.
 */
using System.Collections.Generic;
using ControllerLib.Business.Scales;
using Opc.Ua.Reference.Client;

namespace AutoScale.Forms.Manual
{
    public class ucManualPS : ucManualP
    {
        public ucManualPS(Dictionary<string, string> sysConfig, ScaleAttribute ScaleProperty, IOpcuaConfig OpcuaConfig, ScaleChannel ScaleChannelController)
            : base(sysConfig, ScaleProperty, OpcuaConfig, ScaleChannelController) { }
    }

    public class ucManualPM : ucManualP
    {
        public ucManualPM(Dictionary<string, string> sysConfig, ScaleAttribute ScaleProperty, IOpcuaConfig OpcuaConfig, ScaleChannel ScaleChannelController)
            : base(sysConfig, ScaleProperty, OpcuaConfig, ScaleChannelController) { }
    }

    public class ucManualPSM : ucManualP
    {
        public ucManualPSM(Dictionary<string, string> sysConfig, ScaleAttribute ScaleProperty, IOpcuaConfig OpcuaConfig, ScaleChannel ScaleChannelController)
            : base(sysConfig, ScaleProperty, OpcuaConfig, ScaleChannelController) { }
    }
}
