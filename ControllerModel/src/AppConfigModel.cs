/*
 * Holds one application setting as a row-shaped record. A group code and an item name identify the
 * setting, and a value, a title and a language word code sit beside them. Each field is a plain
 * backing field behind a pass-through property, so nothing is checked or converted on get or set.
 */
namespace ControllerModel
{
    /// <summary>
    /// 应用配置模型
    /// </summary>
    public class AppConfigModel
    {
        /// <summary>
        /// ID
        /// </summary>
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 主分组
        /// </summary>
        private string _groupcode;
        public string GroupCode
        {
            get { return _groupcode; }
            set { _groupcode = value; }
        }
        /// <summary>
        /// 配置项
        /// </summary>
        private string _configitem;
        public string ConfigItem
        {
            get { return _configitem; }
            set { _configitem = value; }
        }
        /// <summary>
        /// 值
        /// </summary>
        private string _configvalue;
        /// <summary>
        /// The value is a string whatever the setting's kind, so any number or flag in it must be
        /// parsed by the caller; a null value passes through unchanged.
        /// </summary>
        public string ConfigValue
        {
            get { return _configvalue; }
            set { _configvalue = value; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        private string _configtitle;
        public string ConfigTitle
        {
            get { return _configtitle; }
            set { _configtitle = value; }
        }
        /// <summary>
        /// 多语言ID
        /// </summary>
        private string _languagewordcode;
        public string LanguageWordCode
        {
            get { return _languagewordcode; }
            set { _languagewordcode = value; }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }
        
    }
}
