/*
 * A WinForms Form base that holds a language string and a list of strings, both unset until a
 * caller assigns them. Action returns null unless it is overridden.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ComponentParts
{
    public class IFormManageCompose : Form
    {      

        /// <summary>
        /// The public field and the FrmLanguage property share this storage, so writing either one
        /// changes both.
        /// </summary>
        public string _FrmLanguage;
        private List<string> _FrmAutoList = null;

        public IFormManageCompose()
        {
            
        }

        public List<string> FrmAutoList {
            get { return _FrmAutoList; }
            set { _FrmAutoList = value; }
        }
        public string FrmLanguage {
            get { return _FrmLanguage; }
            set { _FrmLanguage = value; } }

        
        public virtual object Action(params object[] args)
        {
            return null;
        }
    }
}
