/*
 * Plain data holder for a logged-in user: result value, user number, names, group number, stored
 * password string and login time.
 */
using System;
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class LoginUserModel
    {
        public int ResultVal { get; set; }
        public string UserNo { get; set; }
        public string UserName { get; set; }
        public string UserGroupNo { get; set; }
        public string UserNickName { get; set; }
        public string PasswordEncrypt { get; set; }
        public DateTime LoginTime { get; set; }
    }
}
