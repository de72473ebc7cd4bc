/*
 * Shared form-language helper of the parts whose form template is not frm_template (009, 001): loads
 * Xml\FormWordLanguageMapping.xml (Root / form Name / ControlName + WordCode, as frm_template reads it)
 * and sets each mapped control's text from the language table of the given language.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace FrmTemp
{
    /// <summary>
    /// 画面控件与多语言编码的对应
    /// </summary>
    public class WordLangMappingModel : MenuRole.Model.WordLangMappingModel
    {
    }

    /// <summary>
    /// 公用窗体类：画面文字多语言
    /// </summary>
    public class PublicFrmTemp
    {
        /// <summary>
        /// 读取 assemblyDir\Xml\FormWordLanguageMapping.xml，文件不存在时返回空表
        /// </summary>
        public List<WordLangMappingModel> LoadFormWordMapping(string assemblyDir)
        {
            List<WordLangMappingModel> list = new List<WordLangMappingModel>();
            string filePath = assemblyDir + @"\Xml\FormWordLanguageMapping.xml";
            if (!File.Exists(filePath)) return list;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(filePath);
            foreach (XmlNode formNode in xmlDoc.SelectSingleNode("Root").ChildNodes)
                foreach (XmlNode controlNode in formNode.ChildNodes)
                    list.Add(new WordLangMappingModel
                    {
                        FormName = formNode.Attributes["Name"].Value,
                        ControlName = controlNode.Attributes["ControlName"].Value,
                        WordCode = controlNode.Attributes["WordCode"].Value
                    });
            return list;
        }

        /// <summary>
        /// 按对应表把 form 及其子控件的文字换成 lang 语言的文字；找不到的保持原文字
        /// </summary>
        public void SetFormLanguage(Control form, string lang, List<WordLangMappingModel> listWordLangMapping, Dictionary<string, Hashtable> languageDic)
        {
            if (lang == null || languageDic == null || !languageDic.ContainsKey(lang) || languageDic[lang] == null) return;
            SetLanguage(form.Name, form, languageDic[lang], listWordLangMapping);
        }

        private void SetLanguage(string formName, Control ctl, Hashtable words, List<WordLangMappingModel> listWordLangMapping)
        {
            WordLangMappingModel model = listWordLangMapping.Find(o => o.FormName == formName && o.ControlName == ctl.Name);
            if (model != null && words[model.WordCode] != null) ctl.Text = words[model.WordCode].ToString().Replace(@"\r\n", "\r\n");
            foreach (Control child in ctl.Controls) SetLanguage(formName, child, words, listWordLangMapping);
        }
    }
}
