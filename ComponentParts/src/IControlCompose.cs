/*
 * A WPF UserControl base whose virtual hooks for menu login, language change and Action do nothing
 * or return null until a subclass overrides them.
 */
using System;
using System.Windows.Controls;

namespace ComponentParts
{
    public class  IControlCompose : UserControl
    {
        public IControlCompose()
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
