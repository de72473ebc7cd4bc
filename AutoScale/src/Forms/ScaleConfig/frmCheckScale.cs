/*
 * Scale check (MI0514): reads the check-weigher weight (group CheckScale) of each host scale's
 * server entry (Num 1..n, one per ScaleType letter) and shows it divided by 10^DecimalDigit. The
 * selected scale is read again when the session connects, when its page is selected and on Refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using ComponentParts;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;

namespace AutoScale.Forms.ScaleConfig
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0514")]
    public class frmCheckScale : frmSessionTabs
    {
        [ImportingConstructor]
        public frmCheckScale([Import("SystemConfig")] Dictionary<string, string> dicConfig)
        {
            Name = "frmCheckScale";
            Text = "检定称台";
            this.dicConfig = dicConfig;
            SetFormSize();
        }

        protected override void AddTabs()
        {
            int count = dicConfig.ContainsKey("ScaleType") && dicConfig["ScaleType"] != null ? dicConfig["ScaleType"].Length : 1;
            for (int i = 1; i <= Math.Max(count, 1); i++)
                AddTab("tabScale" + i, i.ToString(), new UCCheckScale(OpcuaSession, GetServer(i)));
        }

        /// <summary>
        /// 一台秤的检重重量
        /// </summary>
        private class UCCheckScale : UCTemp
        {
            IOpcuaGroup OpcGroup;
            DataGridView dgv = new DataGridView() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, BackgroundColor = System.Drawing.Color.White };

            public UCCheckScale(IOpcuaSession OpcuaSession, Server OpcServer)
            {
                dgv.Columns.Add("Description", "检重项");
                dgv.Columns.Add("Value", "重量");
                dgv.ContextMenuStrip = new ContextMenuStrip();
                dgv.ContextMenuStrip.Items.Add("刷新(&R)", null, (s, e) => OnRefresh());
                Controls.Add(dgv);
                Group group = OpcServer == null ? null : OpcServer.Groups.FirstOrDefault(n => n.Name == "CheckScale");
                if (group == null || group.Items == null) return;
                OpcGroup = OpcuaSession.CreateGroup(group);
                OpcGroup.AsyncReadComplete += (items, handle) =>
                {
                    if (items == null || items.Any(v => !v.ResultID)) return;
                    dgv.BeginInvoke(new Action(() =>
                    {
                        dgv.Rows.Clear();
                        foreach (Item item in items)
                        {
                            Item define = OpcGroup.Items.First(i => i.ClientHandle == item.ClientHandle);
                            dgv.Rows.Add(define.Description, Convert.ToDouble(item.Value) / Math.Pow(10, define.DecimalDigit));
                        }
                    }));
                };
            }

            public override void OnRefresh()
            {
                if (OpcGroup != null) OpcGroup.AsyncRead(OpcGroup.Items.ToArray(), 0);
            }
        }
    }
}
