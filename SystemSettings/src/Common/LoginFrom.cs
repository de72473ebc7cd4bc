using ComponentParts;
using MenuRole.Forms;
using MenuRole.MultiLanguage;
using System.Collections;
using System.Collections.Generic;

namespace SystemSettings.Common
{
    /// <summary>
    /// 登录：载入语言包，打开登录画面；登录后 LoginFrm.FrmAutoList 为可用的菜单编号
    /// </summary>
    public class LoginFrom
    {
        /// <summary>登录画面</summary>
        public IFormManageCompose LoginFrm { get; private set; }

        /// <summary>登录用户</summary>
        public Dictionary<string, string> LoginUser { get; } = new Dictionary<string, string>();

        /// <summary>
        /// 语言包填入 langs（原对象），再以登录画面登录
        /// </summary>
        public void LoadLogin(Dictionary<string, string> cfg, Dictionary<string, Hashtable> langs)
        {
            Dictionary<string, Hashtable> loaded = new MultilingualSetting().GetMultilingual();
            if (loaded != null)
                foreach (KeyValuePair<string, Hashtable> lang in loaded) langs[lang.Key] = lang.Value;
            LoginFrm = new frm_LoginComboBox(cfg, langs, LoginUser, null);
            LoginFrm.ShowDialog();
        }
    }
}
