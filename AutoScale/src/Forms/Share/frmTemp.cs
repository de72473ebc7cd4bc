/*
 * Base of 001's parameter dialogs: 005's FrmTemp4 (configuration, language tables, font and window
 * size, 25-px tool strip at the top) under the names these dialogs call.
 */
using FormSystem.Forms.frmTemplates;

namespace AutoScale.Forms.Share
{
    public class frmTemp : FrmTemp4
    {
        /// <summary>
        /// 设置窗体语言
        /// </summary>
        protected void setForm()
        {
            SetLanguage();
        }

        /// <summary>
        /// 按词条编码取当前语言的提示,取不到时返回text
        /// </summary>
        public string LanguageTips(string wordCode, string text)
        {
            return wordCode == null ? text : GetWordByCode(wordCode, text);
        }
    }
}
