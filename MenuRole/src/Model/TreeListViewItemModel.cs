/*
 * Extends TreeListViewItem with menu fields, so each list row carries the number, role, texts,
 * string flags, sort order, integer type and path of its menu entry.
 */
using System;
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class TreeListViewItemModel : TreeListViewItem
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
