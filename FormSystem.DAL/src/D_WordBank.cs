/*
 * Builds and runs SQL Server queries that read localized text: the dictionary words of a word
 * group and the captions of a form's controls. Before each query, CheckLanguageIsExist looks at
 * the catalog views to choose between two translation layouts. In one, each word has one row per
 * language, keyed by a LanguageCode column. In the other, each language is its own column named
 * after the language code. The language code, the optional language database and the weighing type
 * are read from Common.Veltevex, so those settings must be in place before any call.
 */
using System;
using System.Data;
using dbHelper;

namespace FormSystem.DAL
{
    /// <summary>
    /// Every query of an instance runs through the single DB helper created by the constructor.
    /// </summary>
    public class D_WordBank
    {
        private DB _db;
        /// <summary>
        /// 构造方法
        /// </summary>
        public D_WordBank()
        {
            _db = new DB();
        }
        /// <summary>
        /// A language database, when configured, is reached through three-part names on this same
        /// connection, so no second connection is opened.
        /// </summary>
        public D_WordBank(string connectionString)
        {
            _db = new DB(connectionString);
        }
        /// <summary>
        /// 获取单词列表
        /// </summary>
        /// <param name="WordClassCode">分类编码</param>
        /// <param name="TypeCode">类型编码 1:编码，2:名称 3:编码+名称 4:编码-名称</param>
        /// <returns>单词列表</returns>
        public DataTable GetWords(string WordClassCode, int TypeCode)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                //先判断是否进行多语言设置
                object IsExist = CheckLanguageIsExist(string.Empty, "t_SYS_WordBank", "LanguageWordCode");
                // Only the row-per-language join keeps this raw value; every other branch replaces
                // it with the result of GetLanguageCode.
                string LanguageName = Common.Veltevex.Language;

                // A LanguageWordCode column on the local dictionary table is what links words to
                // the separate language database; without it, the local language columns are the
                // only source of text.
                if (IsExist != null)
                {
                    // TypeCode 1 needs only WordCode, so it never joins the language database and
                    // uses the local query in the else branch.
                    if (TypeCode > 1 && Common.Veltevex.LanguageDB != null && !string.IsNullOrWhiteSpace(Common.Veltevex.LanguageDB))
                    {
                        //使用多语言数据库
                        string ColumnNameFormat = string.Empty;
                        // The {0} placeholder is filled later with the text column: LanguageText
                        // in the row layout, or the language column name in the column layout. For
                        // TypeCode 4, WordCode 'A01' with text 'Red' gives WordName 'A01-Red'.
                        switch (TypeCode)
                        {
                            case 2:
                                ColumnNameFormat = " B.[{0}] AS WordName ";
                                break;
                            case 3:
                                ColumnNameFormat = " A.WordCode,B.[{0}] AS WordName ";
                                break;
                            case 4:
                                ColumnNameFormat = "A.WordCode,A.WordCode+'-'+B.[{0}] AS WordName";
                                break;
                        }

                        //思路:获取字典表单词表中WordGroup=分类的所有LanguageWordCode,然后在多语言单词库中获取LanguageWordCode对应的values值。
                        string _LanguageDB = Common.Veltevex.LanguageDB;
                        // Reuses IsExist to ask whether the multi-language table stores one row
                        // per language, which it does when it has a LanguageCode column.
                        IsExist = CheckLanguageIsExist(_LanguageDB, "t_SYS_MultiLanguageWords", "LanguageCode");
                        if (IsExist != null)
                        {
                            sb.Clear();
                            // Row layout: the left join keeps every word of the group even when it
                            // has no row for the current language, and WordName is then null.
                            sb.Append("select  " + string.Format(ColumnNameFormat, "LanguageText"));
                            sb.Append(" from t_SYS_WordBank A ");
                            sb.AppendFormat(" Left Join [{0}].dbo.t_SYS_MultiLanguageWords B ", SqlName(_LanguageDB));
                            // The language filter sits in the join condition rather than in WHERE,
                            // so untranslated words are not dropped.
                            sb.AppendFormat(" On A.LanguageWordCode = B.WordCode and B.LanguageCode ='{0}'", SqlValue(LanguageName));
                            sb.AppendFormat(" where WordGroup='{0}' order by SortID", SqlValue(WordClassCode));
                        }
                        else
                        {
                            // Column layout: the language code becomes a bracketed column name in
                            // the multi-language table, and no language filter is needed.
                            LanguageName = GetLanguageCode(_LanguageDB, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                            sb.Clear();
                            sb.Append("select  " + string.Format(ColumnNameFormat, SqlName(LanguageName)));
                            sb.Append(" from t_SYS_WordBank A ");
                            sb.AppendFormat(" Left Join [{0}].dbo.t_SYS_MultiLanguageWords B ", SqlName(_LanguageDB));
                            sb.Append(" On A.LanguageWordCode = B.WordCode");
                            sb.AppendFormat(" where WordGroup='{0}' order by SortID", SqlValue(WordClassCode));
                        }
                    }
                    else
                    {
                        // Same query shapes as the final else branch, reading the language column
                        // directly from t_SYS_WordBank.
                        LanguageName = GetLanguageCode(string.Empty, "t_SYS_WordBank", Common.Veltevex.Language);
                        //使用字典表中的多语言设置
                        switch (TypeCode)
                        {
                            case 1:
                                sb.AppendFormat("select WordCode from t_SYS_WordBank where WordGroup='{0}' order by SortID", SqlValue(WordClassCode));
                                break;
                            case 2:
                                sb.AppendFormat("select [{1}] AS WordName from t_SYS_WordBank where WordGroup='{0}' order by SortID", SqlValue(WordClassCode), SqlName(LanguageName));
                                break;
                            case 3:
                                sb.AppendFormat("select WordCode,[{1}] AS WordName from t_SYS_WordBank where WordGroup='{0}' order by SortID", SqlValue(WordClassCode), SqlName(LanguageName));
                                break;
                            case 4:
                                sb.AppendFormat("select WordCode,WordCode+'-'+[{1}] AS WordName from t_SYS_WordBank where WordGroup='{0}' order by SortID", SqlValue(WordClassCode), SqlName(LanguageName));
                                break;
                        }
                    }
                }
                else
                {
                    // With no link column, text comes from the language-named column of
                    // t_SYS_WordBank; a blank language setting becomes zh-CN through
                    // GetLanguageCode.
                    LanguageName = GetLanguageCode(string.Empty, "t_SYS_WordBank", Common.Veltevex.Language);
                    //使用字典表中的多语言设置
                    switch (TypeCode)
                    {
                        case 1:
                            sb.AppendFormat("select WordCode from t_SYS_WordBank where WordGroup='{0}' order by SortID", SqlValue(WordClassCode));
                            break;
                        case 2:
                            sb.AppendFormat("select [{1}] AS WordName from t_SYS_WordBank where WordGroup='{0}' order by SortID", SqlValue(WordClassCode), SqlName(LanguageName));
                            break;
                        case 3:
                            sb.AppendFormat("select WordCode,[{1}] AS WordName from t_SYS_WordBank where WordGroup='{0}' order by SortID", SqlValue(WordClassCode), SqlName(LanguageName));
                            break;
                        case 4:
                            sb.AppendFormat("select WordCode,WordCode+'-'+[{1}] AS WordName from t_SYS_WordBank where WordGroup='{0}' order by SortID", SqlValue(WordClassCode), SqlName(LanguageName));
                            break;
                    }
                }

                // The SQL runs exactly as built, and any exception reaches the caller unchanged
                // through the bare rethrow.
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 获取指定窗体编号的多语言
        /// </summary>
        /// <param name="FormName">窗体名称</param>
        /// <returns>控件名称及对应文本</returns>
        public DataTable GetMultiLanguageWords(string FormName)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // A blank language returns null instead of an empty table, so callers have to test
                // for null.
                if (string.IsNullOrWhiteSpace(Common.Veltevex.Language))
                    return null;

                string LanguageName = Common.Veltevex.Language;
                if (Common.Veltevex.LanguageDB != null && !string.IsNullOrWhiteSpace(Common.Veltevex.LanguageDB))
                {
                    string _LanguageDB = Common.Veltevex.LanguageDB;
                    // Only the language-database queries filter by weighing type; the local query
                    // in the else branch ignores it.
                    string WeighingTypeValue = Common.Veltevex.WeighingType;
                    object IsExist = CheckLanguageIsExist(_LanguageDB, "t_SYS_MultiLanguageWords", "LanguageCode");
                    // A LanguageCode column means one row per language, so the translation is read
                    // from LanguageText for the current code.
                    if (IsExist != null)
                    {
                        sb.Clear();
                        sb.AppendFormat(" select ControlName,LanguageText AS ControlText from [{0}].[dbo].t_SYS_FormWordMapping t1 ", SqlName(_LanguageDB));
                        // Left join on word code and language: a mapped control with no
                        // translation still appears, with a null ControlText.
                        sb.AppendFormat(" left join [{0}].[dbo].t_SYS_MultiLanguageWords t2 on t1.WordCode=t2.WordCode and t2.LanguageCode='{1}' ", SqlName(_LanguageDB), SqlValue(LanguageName));
                        sb.AppendFormat(" where WeighingType='{0}' and FormName='{1}'", SqlValue(WeighingTypeValue), SqlValue(FormName));
                    }
                    else
                    {
                        // Column layout: the translation is read from a column named after the
                        // language code.
                        LanguageName = GetLanguageCode(_LanguageDB, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                        sb.Clear();
                        sb.AppendFormat(" select ControlName,[{0}] AS ControlText from [{1}].[dbo].t_SYS_FormWordMapping t1 ", SqlName(LanguageName), SqlName(_LanguageDB));
                        sb.AppendFormat(" left join [{0}].[dbo].t_SYS_MultiLanguageWords t2 on t1.WordCode=t2.WordCode ", SqlName(_LanguageDB));
                        sb.AppendFormat(" where WeighingType='{0}' and FormName='{1}'", SqlValue(WeighingTypeValue), SqlValue(FormName));
                    }
                }
                else
                {
                    // Without a language database, both tables are read from the connection's own
                    // database, and the column check runs against the local
                    // t_SYS_MultiLanguageWords.
                    LanguageName = GetLanguageCode(string.Empty, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                    sb.AppendFormat(" select ControlName,[{0}] AS ControlText from t_SYS_FormWordMapping t1 ", SqlName(LanguageName));
                    sb.Append(" left join t_SYS_MultiLanguageWords t2 on t1.WordCode=t2.WordCode ");
                    sb.AppendFormat(" where FormName='{0}'", SqlValue(FormName));
                }
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 检查指定表名，字段名是否存在
        /// </summary>
        /// <param name="LanguageDB">语言数据库名称</param>
        /// <param name="TableName">表名</param>
        /// <param name="ColumnName">列名</param>
        /// <returns>存在返回1，不存在返回null</returns>
        public object CheckLanguageIsExist(string LanguageDB, string TableName, string ColumnName)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // A blank LanguageDB means the connection's current database; otherwise sysobjects
                // and syscolumns are read from the named database. For example, ('',
                // 't_SYS_WordBank', 'LanguageWordCode') finds a row only when that table has that
                // column.
                if (!string.IsNullOrWhiteSpace(LanguageDB))
                {
                    //使用指定的多语言数据库
                    sb.Append("select IsExist from(");
                    sb.AppendFormat(" SELECT 1 as IsExist FROM [{0}].[dbo].SYSOBJECTS  T1 INNER JOIN [{0}].[dbo].SYSCOLUMNS T2 ON T1.ID=T2.ID", SqlName(LanguageDB));
                    sb.AppendFormat("  WHERE T1.NAME='{0}' AND T2.NAME='{1}'", SqlValue(TableName), SqlValue(ColumnName));
                    sb.Append(") A ");

                }
                else
                {
                    //使用系统多语言数据库
                    sb.Append("select IsExist from(");
                    sb.Append(" SELECT 1 as IsExist FROM [dbo].SYSOBJECTS  T1 INNER JOIN [dbo].SYSCOLUMNS T2 ON T1.ID=T2.ID");
                    sb.AppendFormat("  WHERE T1.NAME='{0}' AND T2.NAME='{1}'", SqlValue(TableName), SqlValue(ColumnName));
                    sb.Append(") A ");
                }
                // Callers compare the result only with null, so any non-null value counts as
                // present.
                return _db.ExecuteScalar(sb.ToString());
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 获取语言代码
        /// </summary>
        /// <param name="LanguageDB">语言数据库名称</param>
        /// <param name="TableName">表名</param>
        /// <param name="ColumnName">列名</param>
        /// <returns>返回MTD的Languages的对应称呼</returns>
        public string GetLanguageCode(string LanguageDB, string TableName, string ColumnName)
        {
            string LanguageName = string.Empty;
            // The language code itself is passed as the column name, so a match means the table
            // holds a column for that language.
            object Language = CheckLanguageIsExist(LanguageDB, TableName, ColumnName);
            if (Language != null)
                LanguageName = Common.Veltevex.Language;
            else
            {
                // Either way the setting is returned as it is; only a null or blank setting
                // becomes zh-CN. For example, 'en-US' stays 'en-US' whether or not the column
                // exists, while null gives 'zh-CN'.
                LanguageName = Common.Veltevex.Language == null ? string.Empty : Common.Veltevex.Language.ToString();

                if (string.IsNullOrWhiteSpace(LanguageName))
                    LanguageName = "zh-CN";
            }
            return LanguageName;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal: it's becomes
        /// it''s. Null stays null, and string.Format renders it as empty text.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles each closing bracket so the name stays inside a [ ] identifier: a]b becomes
        /// a]]b. Null is passed through unchanged.
        /// </summary>
        private static string SqlName(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }
    }
}
