/*
 * A WPF Window base whose Action returns null unless a subclass overrides it.
 */
using System.Windows;

namespace ComponentParts
{
    public class IWindowCompose : Window
    {
        public IWindowCompose()
        { }

        public virtual object Action(params object[] args)
        {
            return null;
        }

    }



}
