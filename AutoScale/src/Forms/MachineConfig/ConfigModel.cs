/*
 * Shared between AppConfig and the pages it hosts: a page sets IsSave when its Save was pressed.
 */
namespace AutoScale.Forms.MachineConfig
{
    public class ConfigModel
    {
        /// <summary>
        /// 是否保存
        /// </summary>
        public bool IsSave { get; set; }
    }
}
