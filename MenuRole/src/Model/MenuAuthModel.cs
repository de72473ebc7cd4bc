/*
 * Plain data holder for one menu permission node. Nesting comes from menuAuthModels, and the type,
 * enable and display flags are kept as strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class MenuAuthModel
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string MenuNo { get; set; }
        public string RoleNo { get; set; }
        public string IsEnable { get; set; }
        public string IsDisplay { get; set; }
        public IList<MenuAuthModel> menuAuthModels { get; set; }
    }
}
