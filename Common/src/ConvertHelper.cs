using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// DataTable 转实体列表：按列名给同名可写属性赋值（类型自动转换，未知列忽略）
    /// </summary>
    public class ConvertHelper<T> where T : new()
    {
        public List<T> ConvertToList(DataTable dt)
        {
            List<T> list = new List<T>();
            if (dt == null) return list;
            PropertyInfo[] props = typeof(T).GetProperties();
            foreach (DataRow dr in dt.Rows)
            {
                T t = new T();
                foreach (PropertyInfo p in props)
                {
                    if (!p.CanWrite || !dt.Columns.Contains(p.Name) || dr[p.Name] == DBNull.Value) continue;
                    Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    p.SetValue(t, type.IsEnum ? Enum.ToObject(type, dr[p.Name]) : Convert.ChangeType(dr[p.Name], type), null);
                }
                list.Add(t);
            }
            return list;
        }
    }
}
