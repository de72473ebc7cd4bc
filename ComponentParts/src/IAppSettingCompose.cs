/*
 * A base class for supplying settings; GetAppSettings and Action return null unless a subclass
 * overrides them.
 */
using System;
using System.Collections.Generic;

namespace ComponentParts
{
    public class IAppSettingCompose
    {
        public IAppSettingCompose()
        {

        }

        public virtual Dictionary<string, string> GetAppSettings()
        {
            return null;
        }

        public virtual object Action(params object[] args) { return null; }
    }
}
