/*
 * Screw parameters as a WPF window (MI0507): hosts frm_ScrewParameterSetting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms.Integration;
using ComponentParts;

namespace AutoScale.Forms.SpiralSetting
{
    public class winSpiralSetting : IWindowCompose
    {
        public winSpiralSetting(Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            winSpiralRun.Host(this, new ScaleConfig.frm_ScrewParameterSetting(dicConfig, dicLanguages, dicFormLanguages));
        }
    }
}
