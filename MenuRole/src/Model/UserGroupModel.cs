/*
 * Plain data holder for a user group: number, name, name text, notes and an integer validity flag.
 */
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class UserGroupModel
    {
        public string GroupNo { get; set; }
        public string GroupName { get; set; }
        public string GroupNameText { get; set; }
        public string Notes { get; set; }
        public int IsValid { get; set; }
    }
}
