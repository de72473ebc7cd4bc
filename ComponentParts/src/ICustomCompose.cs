/*
 * The same empty hook set as the UserControl base, but derived from WPF Control. IMenuLogin hands
 * the subclass the menu object, which holds the user properties and events.
 */
using System;
using System.Windows.Controls;

namespace ComponentParts
{
    /// <summary>
    /// 用户自定义控件
    /// </summary>
    public class ICustomCompose: Control
    {     
        public ICustomCompose()
        {
            
        }


        public virtual void IMenuLogin(IMenuCompose IMenuAuth)
        {

        }
        public virtual void IChangeLanguage()
        {

        }
        public virtual object Action(params object[] args)
        {
            return null;
        }


       
    }
}
