/*
 * Extends the Windows Forms TreeNode with the same menu fields, so each node carries its entry's
 * number, role, texts, string flags, sort order, type and path.
 */
using System;
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class TreeNodeModel : TreeNode
    {
        public string MenuNo { get; set; }
        public string RoleNo { get; set; }
        public string MenuText { get; set; }
        public string WordCode { get; set; }
        public string IsDisplay { get; set; }
        public string IsEnable { get; set; }
        public int Sort { get; set; }
        public string IsValid { get; set; }
        public int Type { get; set; }
        public string MenuPath { get; set; }
    }
}
