// Part of the SQL Server stand-in: the T-SQL functions the statements use, registered as SQLite
// functions (dates are kept as text "yyyy-MM-dd HH:mm:ss.fff", as the stand-in writes GETDATE() and as the
// triggers of the DATETIME columns store every value).
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal static class TSqlFunctions
    {
        private static bool done;

        public static void Register()
        {
            if (done) return;
            done = true;
            foreach (Type t in typeof(TSqlFunctions).GetNestedTypes(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                if (typeof(SqliteFunction).IsAssignableFrom(t)) SqliteFunction.RegisterFunction(t);
        }

        internal static string Text(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }

        internal static DateTime Date(object v)
        {
            if (v is DateTime) return (DateTime)v;
            if (v is long || v is double) return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));
            if (Convert.ToString(v, CultureInfo.InvariantCulture).Trim().Length == 0) return new DateTime(1900, 1, 1);   // '' as SQL Server reads it
            return DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        private static string Part(object p)
        {
            switch (p.ToString().ToLowerInvariant())
            {
                case "yy": case "yyyy": return "year";
                case "qq": case "q": return "quarter";
                case "mm": case "m": return "month";
                case "dd": case "d": return "day";
                case "wk": case "ww": return "week";
                case "hh": return "hour";
                case "mi": case "n": return "minute";
                case "ss": case "s": return "second";
                case "ms": return "millisecond";
                default: return p.ToString().ToLowerInvariant();
            }
        }

        private static bool Null(object[] a) { foreach (var x in a) if (x == null || x is DBNull) return true; return false; }

        /// <summary>CONCAT(a, b, ...): NULL counts as ''.</summary>
        [SqliteFunction(Name = "concat", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class Concat : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                var sb = new System.Text.StringBuilder();
                foreach (object x in a) sb.Append(x is DBNull ? "" : Convert.ToString(x, CultureInfo.InvariantCulture));
                return sb.ToString();
            }
        }

        [SqliteFunction(Name = "tsql_dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null;
                DateTime d = Date(a[2]);
                double n = Convert.ToDouble(a[1], CultureInfo.InvariantCulture);
                switch (Part(a[0]))
                {
                    case "year": d = d.AddYears((int)n); break;
                    case "quarter": d = d.AddMonths(3 * (int)n); break;
                    case "month": d = d.AddMonths((int)n); break;
                    case "week": d = d.AddDays(7 * n); break;
                    case "hour": d = d.AddHours(n); break;
                    case "minute": d = d.AddMinutes(n); break;
                    case "second": d = d.AddSeconds(n); break;
                    case "millisecond": d = d.AddMilliseconds(n); break;
                    default: d = d.AddDays(n); break;
                }
                return Text(d);
            }
        }

        [SqliteFunction(Name = "tsql_datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null;
                DateTime x = Date(a[1]), y = Date(a[2]);
                switch (Part(a[0]))
                {
                    case "year": return (long)(y.Year - x.Year);
                    case "quarter": return (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3);
                    case "month": return (long)((y.Year - x.Year) * 12 + y.Month - x.Month);
                    case "week": return (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7);
                    case "hour": return (long)(Trunc(y, TimeSpan.TicksPerHour) - Trunc(x, TimeSpan.TicksPerHour));
                    case "minute": return (long)(Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute));
                    case "second": return (long)(Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond));
                    case "millisecond": return (long)(y - x).TotalMilliseconds;
                    default: return (long)(y.Date - x.Date).TotalDays;
                }
            }

            private static long Trunc(DateTime d, long unit) { return d.Ticks / unit; }
        }

        [SqliteFunction(Name = "tsql_datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class DatePart : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null;
                DateTime d = Date(a[1]);
                switch (Part(a[0]))
                {
                    case "year": return (long)d.Year;
                    case "quarter": return (long)((d.Month - 1) / 3 + 1);
                    case "month": return (long)d.Month;
                    case "hour": return (long)d.Hour;
                    case "minute": return (long)d.Minute;
                    case "second": return (long)d.Second;
                    case "weekday": case "dw": return (long)d.DayOfWeek + 1;
                    case "dayofyear": case "dy": return (long)d.DayOfYear;
                    default: return (long)d.Day;
                }
            }
        }

        [SqliteFunction(Name = "tsql_year", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Year : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)(long)Date(a[0]).Year; } }

        [SqliteFunction(Name = "tsql_month", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Month : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)(long)Date(a[0]).Month; } }

        [SqliteFunction(Name = "tsql_day", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Day : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)(long)Date(a[0]).Day; } }

        /// <summary>CONVERT(type, value[, style]).</summary>
        [SqliteFunction(Name = "tsql_convert", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class Convert_ : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object v = a[1];
                if (v == null || v is DBNull) return null;
                string type = a[0].ToString().ToLowerInvariant();
                int open = type.IndexOf('(');
                string baseType = open < 0 ? type : type.Substring(0, open);
                if (baseType.Contains("date")) { DateTime d = Date(v); return baseType == "date" ? d.ToString("yyyy-MM-dd") : Text(d); }
                if (baseType == "decimal" || baseType == "numeric")
                {
                    // s places of decimal(p,s) (none when not given), rounded half away from zero
                    int comma = type.IndexOf(',');
                    int scale = comma < 0 ? 0 : int.Parse(type.Substring(comma + 1).TrimEnd(')').Trim());
                    return (double)Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture), scale, MidpointRounding.AwayFromZero);
                }
                if (baseType == "bit") return Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0 ? "True" : "False";   // read back as a boolean
                if (baseType.Contains("int")) return Convert.ToInt64(Math.Round(Convert.ToDouble(v, CultureInfo.InvariantCulture)));
                if (!baseType.Contains("char")) return Convert.ToDouble(v, CultureInfo.InvariantCulture);
                string s;
                int style = a.Length > 2 && !(a[2] is DBNull) ? Convert.ToInt32(a[2]) : -1;
                if (style >= 0 && (v is DateTime || (v is string && DateTime.TryParse((string)v, CultureInfo.InvariantCulture, DateTimeStyles.None, out _))))
                    s = Date(v).ToString(Style(style), CultureInfo.InvariantCulture);
                else s = Convert.ToString(v, CultureInfo.InvariantCulture);
                int len;
                if (open > 0 && int.TryParse(type.Substring(open + 1).TrimEnd(')'), out len) && s.Length > len) s = s.Substring(0, len);
                return s;
            }

            private static string Style(int style)
            {
                switch (style)
                {
                    case 23: return "yyyy-MM-dd";
                    case 112: return "yyyyMMdd";
                    case 111: return "yyyy/MM/dd";
                    case 102: return "yyyy.MM.dd";
                    case 101: return "MM/dd/yyyy";
                    case 103: return "dd/MM/yyyy";
                    case 8: case 24: case 108: return "HH:mm:ss";
                    case 21: case 121: return "yyyy-MM-dd HH:mm:ss.fff";
                    default: return "yyyy-MM-dd HH:mm:ss";
                }
            }
        }

        [SqliteFunction(Name = "tsql_left", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Left : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null;
                string s = Convert.ToString(a[0], CultureInfo.InvariantCulture);
                return s.Substring(0, Math.Max(0, Math.Min(s.Length, Convert.ToInt32(a[1]))));
            }
        }

        [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Right : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null;
                string s = Convert.ToString(a[0], CultureInfo.InvariantCulture);
                int n = Math.Max(0, Math.Min(s.Length, Convert.ToInt32(a[1])));
                return s.Substring(s.Length - n);
            }
        }

        [SqliteFunction(Name = "tsql_charindex", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class CharIndex : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null;
                int start = a.Length > 2 ? Math.Max(1, Convert.ToInt32(a[2])) - 1 : 0;
                string s = a[1].ToString();
                return start > s.Length ? 0L : (long)(s.IndexOf(a[0].ToString(), start, StringComparison.OrdinalIgnoreCase) + 1);
            }
        }

        [SqliteFunction(Name = "tsql_newid", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class NewId : SqliteFunction { public override object Invoke(object[] a) { return Guid.NewGuid().ToString().ToUpperInvariant(); } }

        [SqliteFunction(Name = "tsql_ceiling", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Ceiling : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)Math.Ceiling(Convert.ToDouble(a[0])); } }

        [SqliteFunction(Name = "tsql_floor", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Floor : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)Math.Floor(Convert.ToDouble(a[0])); } }

        /// <summary>DB_ID('name'): the dbid of the catalog in master's sysdatabases, NULL when the stand-in holds none of that name.</summary>
        [SqliteFunction(Name = "tsql_db_id", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class DbId : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                int i = Null(a) ? -1 : SqlStandInFactory.HeldCatalogs().FindIndex(x => x.Equals(a[0].ToString(), StringComparison.OrdinalIgnoreCase));
                return i < 0 ? null : (object)(long)(i + 1);
            }
        }

        /// <summary>FULLTEXTSERVICEPROPERTY('IsFullTextInstalled'): 0, the stand-in has no full-text search.</summary>
        [SqliteFunction(Name = "fulltextserviceproperty", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class FullTextServiceProperty : SqliteFunction { public override object Invoke(object[] a) { return 0L; } }

        /// <summary>OBJECT_ID('dbo.t'): the bare name, which sysobjects.id holds in the stand-in.</summary>
        [SqliteFunction(Name = "tsql_object_id", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class ObjectId : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                string n = a[0].ToString();
                n = n.Substring(n.LastIndexOf('.') + 1);
                return n.Trim('[', ']');
            }
        }
    }
}
