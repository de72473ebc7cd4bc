/*
 * Device parameters (MI0503): the fool-proofing parameters of the line's server entry (Num 100,
 * UCDeviceOther) and the manual scale settings (UCManualScaleConfig).
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ComponentParts;

namespace AutoScale.Forms.ScaleConfig
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0503")]
    public class frm_DeviceParameterSetting : frmSessionTabs
    {
        [ImportingConstructor]
        public frm_DeviceParameterSetting([Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            Name = "frm_DeviceParameterSetting";
            Text = "设备参数设置";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            SetFormSize();
        }

        protected override void AddTabs()
        {
            AddTab("tabFoolProofing", "防呆参数", new UCDeviceOther(OpcuaSession, GetServer(100), dicConfig, dicLanguages, "1"));
            AddTab("tabManualScale", "手动称", new UCManualScaleConfig(dicConfig, dicLanguages));
        }
    }
}
