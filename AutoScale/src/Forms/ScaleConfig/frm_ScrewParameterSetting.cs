/*
 * Feeder screw parameters (MI0515): one UCScrewScale (group ScaleScrewParameter) for the main
 * scale's server entry (Num 1) and, when ScaleType names a secondary scale, one for Num 2.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ComponentParts;

namespace AutoScale.Forms.ScaleConfig
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0515")]
    public class frm_ScrewParameterSetting : frmSessionTabs
    {
        [ImportingConstructor]
        public frm_ScrewParameterSetting([Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            Name = "frm_ScrewParameterSetting";
            Text = "绞龙参数";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            SetFormSize();
        }

        protected override void AddTabs()
        {
            AddTab("tabHostScale", "主磅", new UCScrewScale(OpcuaSession, GetServer(1), dicConfig, dicLanguages, "1"));
            if (HasDeputyScale)
                AddTab("tabDeputyScale", "副磅", new UCScrewScale(OpcuaSession, GetServer(2), dicConfig, dicLanguages, "2"));
        }
    }
}
