/*
 * The feed channels' "switch in position" enables of one scale: the bool items of the group
 * ChannelSwitchEnable on the scale's server entry, shown as check boxes. Saving (context menu)
 * writes every item, and each write is read back. winSpiralRun shows its group the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;

namespace AutoScale.Forms.ScaleConfig
{
    public class UCChannelSwitchEnable : UCTemp
    {
        protected IOpcuaGroup OpcGroup { get; set; }
        private DataGridView dgv = new DataGridView()
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoGenerateColumns = false, BackgroundColor = System.Drawing.Color.White
        };

        public UCChannelSwitchEnable(IOpcuaSession OpcuaSession, Server OpcServer, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, string ScaleNo)
            : this(OpcuaSession, OpcServer, "ChannelSwitchEnable")
        {
        }

        internal UCChannelSwitchEnable(IOpcuaSession OpcuaSession, Server OpcServer, string GroupName)
        {
            dgv.Columns.Add(new DataGridViewTextBoxColumn() { Name = "ClientHandle", DataPropertyName = "ClientHandle", Visible = false });
            dgv.Columns.Add(new DataGridViewTextBoxColumn() { Name = "IOName", DataPropertyName = "Description", HeaderText = "设置项", ReadOnly = true, Width = 370 });
            dgv.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "IOValue", DataPropertyName = "Value", HeaderText = "设置值" });
            dgv.ContextMenuStrip = new ContextMenuStrip();
            dgv.ContextMenuStrip.Items.Add("存档(&S)", null, (s, e) => Save());
            Controls.Add(dgv);
            try
            {
                Group group = OpcServer == null ? null : OpcServer.Groups.Where(n => n.Name == GroupName).FirstOrDefault();
                if (group != null && group.Items != null)
                {
                    OpcGroup = OpcuaSession.CreateGroup(group);
                    OpcGroup.AsyncReadComplete += OpcGroup_AsyncReadComplete;
                    OpcGroup.AsyncWriteComplete += (items, handle) => OnRefresh();
                    OnRefresh();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }

        public override void OnRefresh()
        {
            if (OpcGroup != null) OpcGroup.AsyncRead(OpcGroup.Items.ToArray(), 0);
        }

        private void OpcGroup_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            if (ItemValues == null || ItemValues.Any(v => !v.ResultID)) return;
            // 显示用副本,未读到值时显示false
            Item[] rows = ItemValues.Select(v => new Item() { ClientHandle = v.ClientHandle, Description = v.Description ?? OpcGroup.Items.First(i => i.ClientHandle == v.ClientHandle).Description, Value = v.Value is bool ? v.Value : false }).ToArray();
            if (dgv.InvokeRequired) dgv.BeginInvoke(new Action(() => dgv.DataSource = rows));
            else dgv.DataSource = rows;
        }

        private void Save()
        {
            try
            {
                dgv.EndEdit();
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    Item item = OpcGroup.Items.FirstOrDefault(i => i.ClientHandle == (int)row.Cells["ClientHandle"].Value);
                    if (item != null) item.Value = Convert.ToBoolean(row.Cells["IOValue"].Value);
                }
                OpcGroup.AsyncWrite(OpcGroup.Items.ToArray(), 0);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }
    }
}
