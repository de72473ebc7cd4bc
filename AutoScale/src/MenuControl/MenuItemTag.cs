/*
 * Extends the WPF MenuItem with the fields of one configured menu entry, so ucMenu keeps the raw
 * configuration on the visual item it builds. Each setter stores the value and raises
 * PropertyChanged with the property name, even when the value is unchanged. The flags stay as
 * text: ucMenu compares them with "1" and sets the inherited Visibility and IsEnabled itself.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace AutoScale.MenuControl
{
    /// <summary>
    /// 菜单项实体类
    /// </summary>
    public class MenuItemTag: MenuItem, INotifyPropertyChanged
    {
        /// <summary>
        /// 菜单编号
        ///(0-99)每台机台都要一致
        ///(0)文件菜单
        ///  (0-29) 公用菜单
        ///  (30-39) 欧姆龙机型
        ///  (40-49) 台达
        ///  (50-59) 三菱
        ///  (60-69) 费拉罗里
        ///  (70-79) 北美工业
        ///  (80-89) 自定义机型
        /// (1)编辑菜单
        /// (2)视图菜单
        /// (3)维护菜单
        /// (4)帮助菜单
        /// (100-199)机种编辑
        /// (200-299)操作画面
        /// (300-399)画面监控
        /// (400-499)参数维护
        /// (500-599)系统管理
        /// （600-699）生产统计
        /// </summary>
        private string _MenuNo;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Checks for subscribers first, since raising the event with no handler attached would
        /// throw.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Compared as a plain string with permission entries, so "01" and "1" are different menus.
        /// </summary>
        public string MenuNo
        {
            get { return _MenuNo; }
            set
            {
                _MenuNo = value; OnPropertyChanged("MenuNo");
            }
        }
        /// <summary>
        /// 菜单名称
        /// </summary>
        private string _MenuText;
        public string MenuText
        {
            get { return _MenuText; }
            set
            {
                _MenuText = value; OnPropertyChanged("MenuText");
            }
        }
        /// <summary>
        /// 语言编码
        /// </summary>
        private string _WordCode;
        public string WordCode
        {
            get { return _WordCode; }
            set
            {
                _WordCode = value; OnPropertyChanged("WordCode");
            }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        private string _IsDisplay;
        /// <summary>
        /// Only "1" makes ucMenu show the item once permissions are applied; any other value
        /// collapses it.
        /// </summary>
        public string IsDisplay
        {
            get { return _IsDisplay; }
            set
            {
                _IsDisplay = value; OnPropertyChanged("IsDisplay");
            }
        }
        /// <summary>
        /// 是否启用
        /// </summary>
        private string _IsEnable;
        /// <summary>
        /// This is not the inherited IsEnabled: ucMenu trims this text and enables the item only
        /// when it equals "1".
        /// </summary>
        public string IsEnable
        {
            get { return _IsEnable; }
            set
            {
                _IsEnable = value; OnPropertyChanged("IsEnable");
            }
        }
        /// <summary>
        /// 排序
        /// </summary>
        private int _Sort;
        /// <summary>
        /// Ascending key that ucMenu uses to order each item's children; top-level entries keep
        /// their given order.
        /// </summary>
        public int Sort
        {
            get { return _Sort; }
            set
            {
                _Sort = value; OnPropertyChanged("Sort");
            }
        }
        /// <summary>
        /// 是否有效
        /// </summary>
        private string _IsValid;
        /// <summary>
        /// Items whose value is not exactly "1" are built but never added to the menu.
        /// </summary>
        public string IsValid
        {
            get { return _IsValid; }
            set
            {
                _IsValid = value; OnPropertyChanged("IsValid");
            }
        }
        /// <summary>
        /// 菜单类型
        /// </summary>
        private int _Type;
        /// <summary>
        /// Numeric value of the MenuType the entry came from.
        /// </summary>
        public int Type
        {
            get { return _Type; }
            set
            {
                _Type = value; OnPropertyChanged("Type");
            }
        }
        /// <summary>
        /// 菜单路径
        /// </summary>
        private string _MenuPath;
        public string MenuPath
        {
            get { return _MenuPath; }
            set
            {
                _MenuPath = value; OnPropertyChanged("MenuPath");
            }
        }
    }
}
