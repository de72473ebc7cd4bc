/*
 * Plain data holder for a user account. It keeps both a single UserGroupNo and a ListUserGroupNo
 * list, plus card and face numbers, with IsValid as an integer.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class UserModel
    {
        public string UserNo { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string UserNickName{ get; set; }
        public string Notes { get; set; }
        public int IsValid { get; set; }
        public string UserGroupNo { get; set; }
        public List<string> ListUserGroupNo  { get; set; }

        public string CardNo { get; set; }

        public string FaceNo { get; set; }
    }
}
