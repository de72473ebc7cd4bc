/*
 * Holds helpers shared by the report screens, together with the Chinese toolbar texts for the
 * report viewer. ReportViewCommon looks up control captions in a language table and issues random
 * lowercase column names that stay unique within one instance. It also tests whether a piece of
 * text reads as a plain decimal number. ReportViewMessageClass is assigned to each viewer's
 * Messages property, and the viewer reads its properties for button tool tips, menu items and
 * progress text.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FormSystem.Forms.ReportsForms
{
    public class ReportViewCommon
    {
        /// <summary>
        /// Every name that GetColName returns is recorded here, so a later call that draws an
        /// existing name tries again.
        /// </summary>
        List<string> randNameLsit = new List<string>();
        public string GetLangName(System.Data.DataTable dtLang, string controlName, string msg)
        {
            // Single quotes are doubled so the name stays a valid string literal in the Select
            // filter; for example, Btn'A becomes 'Btn''A'. A null name is matched as an empty
            // string. The first matching row's ControlText is returned, and msg is returned when
            // nothing matches.
            System.Data.DataRow[] drs = dtLang.Select("ControlName='" + (controlName ?? "").Replace("'", "''") + "'");
            if (drs.Length > 0)
                return drs[0]["ControlText"].ToString();
            else
                return msg;
        }
        #region 重新编号，按照字母
        /// <summary>
        /// 重设表格数据列，避免报表列名冲突
        /// </summary>
        /// <param name="codeCount"></param>
        /// <returns></returns>
        public string GetColName(int codeCount)
        {

            string all = "a,b,c,d,e,f,g,h,i,j,k,l,m,n,o,p,q,r,s,t,u,v,w,x,y,z";
            string[] allArr = all.Split(',');
            string RandomCode = "";
            int temp = -1;
            // Letters are picked by index from the 26 in all. After the first pick, the generator
            // is reseeded from the previous index, the loop position and the clock ticks.
            Random rand = new Random();
            for (int i = 0; i < codeCount; i++)
            {
                if (temp != -1)
                {
                    rand = new Random(temp * i * ((int)DateTime.Now.Ticks));
                }
                // Next(26) yields an index from 0 to 25. The while loop redraws whenever the index
                // equals the previous one, so no letter follows itself: kqdk can come out, but
                // kqqd cannot.
                int t = rand.Next(allArr.Length);
                while (temp == t)
                {
                    t = rand.Next(allArr.Length);
                }
                temp = t;
                RandomCode += allArr[t];
            }
            // A name this instance has already issued is dropped and a new one is drawn
            // recursively. The result is then recorded, so this instance never hands out the same
            // name twice.
            if (randNameLsit.Where(w => w == RandomCode).Count() > 0)
            {
                RandomCode = GetColName(codeCount);
            }
            randNameLsit.Add(RandomCode);
            return RandomCode;
        }
        #endregion

        /// <summary>
        /// 判断是否为数值
        /// </summary>
        /// <param name="input">判断的字符串</param>
        /// <returns></returns>
        public bool IsNumber(string input)
        {
            // The pattern accepts an optional minus sign, digits and an optional fraction. For
            // example, -3 and 12.50 match, while +3, .5, 1,000 and 1e3 do not.
            string pattern = @"^-?\d+$|^(-?\d+)(\.\d+)?$";
            Regex rgx = new Regex(pattern);
            return rgx.IsMatch(input);
        }
    }
    /// <summary>
    /// Every text here is fixed and does not pass through the language dictionaries, so the viewer
    /// toolbar shows the same words whatever language the forms use.
    /// </summary>
    public class ReportViewMessageClass : IReportViewerMessages
    {
        public string BackButtonToolTip
        {
            get { return "返回"; }
        }

        public string BackMenuItemText
        {
            get { return "返回"; }
        }

        public string ChangeCredentialsText
        {
            get { return "Add your custom text here."; }
        }

        public string CurrentPageTextBoxToolTip
        {
            get { return "当前页"; }
        }

        public string DocumentMapButtonToolTip
        {
            get { return "文档结构"; }
        }

        public string DocumentMapMenuItemText
        {
            get { return "文档结构"; }
        }

        public string ExportButtonToolTip
        {
            get { return "导出"; }
        }

        public string ExportMenuItemText
        {
            get { return "导出"; }
        }

        public string FalseValueText
        {
            get { return "FalseValueText"; }
        }

        public string FindButtonText
        {
            get { return "查找"; }
        }

        public string FindButtonToolTip
        {
            get { return "查找"; }
        }

        public string FindNextButtonText
        {
            get { return "下一个"; }
        }

        public string FindNextButtonToolTip
        {
            get { return "下一个"; }
        }

        public string FirstPageButtonToolTip
        {
            get { return "首页"; }
        }

        public string LastPageButtonToolTip
        {
            get { return "最后一页"; }
        }

        public string NextPageButtonToolTip
        {
            get { return "下一页"; }
        }

        public string NoMoreMatches
        {
            get { return "NoMoreMatches"; }
        }

        public string NullCheckBoxText
        {
            get { return "NullCheckBoxText"; }
        }

        public string NullCheckBoxToolTip
        {
            get { return "NullCheckBoxToolTip"; }
        }

        public string NullValueText
        {
            get { return "NullValueText"; }
        }

        /// <summary>
        /// Shown between the current page number and the page count, for example 3 / 12.
        /// </summary>
        public string PageOf
        {
            get { return "/"; }
        }

        public string PageSetupButtonToolTip
        {
            get { return "页面设置"; }
        }

        public string PageSetupMenuItemText
        {
            get { return "页面设置"; }
        }

        public string ParameterAreaButtonToolTip
        {
            get { return "ParameterAreaButtonToolTip"; }
        }

        public string PasswordPrompt
        {
            get { return "PasswordPrompt"; }
        }

        public string PreviousPageButtonToolTip
        {
            get { return "上一页"; }
        }

        public string PrintButtonToolTip
        {
            get { return "打印"; }
        }

        public string PrintLayoutButtonToolTip
        {
            get { return "打印布局"; }
        }

        public string PrintLayoutMenuItemText
        {
            get { return "打印布局"; }
        }

        public string PrintMenuItemText
        {
            get { return "打印"; }
        }

        public string ProgressText
        {
            // Shown while the viewer is rendering the report.
            get { return "正在生成报表"; }
        }

        public string RefreshButtonToolTip
        {
            get { return "刷新"; }
        }

        public string RefreshMenuItemText
        {
            get { return "刷新"; }
        }

        public string SearchTextBoxToolTip
        {
            get { return "搜索"; }
        }

        public string SelectAValue
        {
            get { return "SelectAValue"; }
        }

        public string SelectAll
        {
            get { return "SelectAll"; }
        }

        public string StopButtonToolTip
        {
            get { return "停止"; }
        }

        public string StopMenuItemText
        {
            get { return "停止"; }
        }

        public string TextNotFound
        {
            get { return "Add your custom text here."; }
        }

        public string TotalPagesToolTip
        {
            get { return "全部页"; }
        }
        public string FoundResultText
        {
            get;
        }

        public string TrueValueText
        {
            get { return "Add your custom text here."; }
        }

        public string UserNamePrompt
        {
            get { return "Add your custom text here."; }
        }

        public string ViewReportButtonText
        {
            get { return "Add your custom text here."; }
        }

        public string ViewReportButtonToolTip
        {
            get { return "Add your custom text here."; }
        }

        public string ZoomControlToolTip
        {
            get { return "Add your custom text here."; }
        }

        public string ZoomMenuItemText
        {
            get { return "Add your custom text here."; }
        }

        public string ZoomToPageWidth
        {
            get { return "页宽"; }
        }

        public string ZoomToWholePage
        {
            get { return "整页"; }
        }
    }
}
