/*
 * Handles menu code MI0108 by passing the Exit action, with no payload, to the host callback; the
 * host decides what exiting does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ComponentParts;

namespace MenuRole.Class
{
    /// <summary>
    /// 退出程序
    /// </summary>
    [Export(typeof(IActionCompose))]
    [ExportMetadata("name", "MI0108")]
    public class SignOutParts : IActionCompose
    {
        IComposeEvent.ActionParamsEventArgs backEvent;
        private Dictionary<string, string> dicConfig;
        private Dictionary<string, Hashtable> dicLanguages;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="backEvent">带参数的回调事件</param>
        [ImportingConstructor]
        public SignOutParts([Import("BackEvent")] IComposeEvent.ActionParamsEventArgs backEvent)
        {
            this.backEvent = backEvent;
        }
        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override object Action(params object[] args)
        {
            // With no callback imported this does nothing. The return value is always the empty
            // string, and the arguments are never read.
            backEvent?.Invoke("Exit");
            return string.Empty;
        }
    }
}
