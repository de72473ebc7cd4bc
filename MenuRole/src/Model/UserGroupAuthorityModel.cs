/*
 * Plain data holder for one group permission row: menu and role numbers, parent permission, group,
 * type, and string enable and display flags.
 */
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class UserGroupAuthorityModel
    {
        public string MenuNo { get; set; }
        public string RoleNo { get; set; }
        public string ParentAuthNo { get; set; }
        public string UserGroupNo { get; set; }
        public string AuthType { get; set; }
        public string IsEnable { get; set; }
        public string IsDisplay { get; set; }
    }
}
