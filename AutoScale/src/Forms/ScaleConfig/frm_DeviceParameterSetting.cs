/*
 * Device parameters (MI0503): the fool-proofing parameters of the line's server entry (Num 100,
 * UCDeviceOther) and the manual scale settings (UCManualScaleConfig), which raise RefreshManualScaleConfig
 * in the GlobalEvent dictionary the part container exports.
 */
using System.Collections;
using AutoScale.CommonClass;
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
            [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages,
            [Import("GlobalEvent")] DictionaryEx<string, Hashtable> dicGlobalEvent)
        {
            Name = "frm_DeviceParameterSetting";
            Text = "设备参数设置";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            this.dicGlobalEvent = dicGlobalEvent;
            SetFormSize();
        }

        /// <summary>
        /// MainWindow直接打开时,全局事件用GlobalParams的(即部件容器导出的GlobalEvent)
        /// </summary>
        public frm_DeviceParameterSetting(Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
            : this(dicConfig, dicLanguages, dicFormLanguages, GlobalParams.dicGlobalEvent) { }

        DictionaryEx<string, Hashtable> dicGlobalEvent;

        protected override void AddTabs()
        {
            AddTab("tabFoolProofing", "防呆参数", new UCDeviceOther(OpcuaSession, GetServer(100), dicConfig, dicLanguages, "1"));
            AddTab("tabManualScale", "手动称", new UCManualScaleConfig(dicConfig, dicLanguages, dicGlobalEvent));
        }
    }
}
