/*
 * A base class whose virtual hooks do nothing or return null until a subclass overrides them, so
 * callers of GetMultilingual or Action must handle null.
 */
using System.Collections.Generic;
namespace ComponentParts
{
    public class IActionCompose
    {       
        public virtual void Action()
        { 
        }

        public virtual Dictionary<string, System.Collections.Hashtable> GetMultilingual()
        {
            return null;
        }

        public virtual object Action(params object[] args)
        {
            return null;
        }
    }
}
