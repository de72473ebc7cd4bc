/*
 * A menu and login base class. Overrides build menus and report permissions, and the ISet methods
 * raise events so subscribers can react to authorization checks, menu clicks and language changes.
 * The default queries return null, so callers must handle null. The login user name and number are
 * plain properties that subclasses or callers fill in.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ComponentParts
{
    public class IMenuCompose
    {
        //绑定点击菜单事件代理
        public delegate void DelegEvent(object obj);
        /// <summary>
        /// Each event does nothing when it has no subscribers. Its single argument is null for
        /// AuthCheck, the menu number for MenuClick and the language string for Language.
        /// </summary>
        public event DelegEvent AuthCheckDelegentEvent;
        public event DelegEvent MenuClickDelegentEvent;
        public event DelegEvent LanguageDelegentEvent;

        /// <summary>当前登录的名称
        /// 
        /// </summary>
        public string IUserName { get; set; }

        public string IUserNo { get; set; }


        /// <summary>返回登录的菜单对象
        /// 
        /// </summary>
        public virtual MenuItem IGetMenu(string pMenuNo)
        {
            #region   

            try
            {
                return null;
            }
            catch
            {

                throw;
            }



            #endregion


        }

        /// <summary> 根据菜单编号返回权限
        /// 
        /// </summary>
        public virtual List<string> IGetAuthByMenuNo(string MenuNo)
        {
            return null;
        }

        /// <summary>生成菜单集合
        /// 
        /// </summary>
        public virtual void IGenerateMenu(ref Menu mRoot)
        {

        }

        /// <summary>权限触发事件
        /// 
        /// </summary>
        public void ISetAuthCheckDelegentEvent()
        {
            AuthCheckDelegentEvent?.Invoke(null);

        }

        /// <summary>菜单触发事件
        /// 
        /// </summary>
        public void ISetMenuClickDelegentEvent(string MenuNo)
        {

            if (MenuClickDelegentEvent != null)
                MenuClickDelegentEvent(MenuNo);
        }

        /// <summary>语言触发事件
        /// 
        /// </summary>
        public void ISetLanguageDelegentEvent(string Lan)
        {

            if (LanguageDelegentEvent != null)
                LanguageDelegentEvent(Lan);
        }

        public virtual void ILogin()
        { }

        /// <summary>
        /// The ref flag lets an override tell the caller whether the login succeeded.
        /// </summary>
        public virtual void ILogin(string UserName, ref bool isLogin)
        { }

        public virtual object Action(params object[] args)
        {
            return null;
        }







    }
}
