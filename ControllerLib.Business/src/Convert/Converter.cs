/*
 * Reduces the values of WPF multi-bindings to one display value, and provides a List<T> subclass
 * that raises events after each change, plus helpers that copy or store objects through
 * XmlSerializer. The converters cast their bound inputs directly and catch every exception,
 * falling back to an empty string or false, so a mistyped or unset input gives the fallback
 * instead of breaking the binding. Their ConvertBack methods return null, so they serve one-way
 * bindings. PList<T> performs each change on the base list first and only then raises its event,
 * so handlers see the list already updated.
 */
using ControllerLib.Business.Enum;
using ControllerLib.Business.Model;
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Linq;

namespace ControllerLib.Business.Convert
{
    /// <summary>
    /// 胶料条码扫描
    /// </summary>
    public class RubberScanBarcode : IMultiValueConverter
    {

        /// <summary>
        /// Takes values[0] as the formula detail collection and returns the MaterialBarcode of the
        /// first detail whose MeteringEnum is Metering. For details [MeteringComplete, Metering
        /// with barcode A, Metering with barcode B] the result is A. A null collection or no such
        /// detail gives an empty string. So does an input of another type, because the cast throws
        /// and the exception is caught.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Count() > 0)
                {
                    AsyncObservableCollection<RubberFormulaDetailModel> detaillist = (AsyncObservableCollection<RubberFormulaDetailModel>)values[0];
                    if (detaillist != null)
                    {
                        RubberFormulaDetailModel meteringDetail = detaillist.Where((RubberFormulaDetailModel ms) => ms.MeteringEnum == MeteringEnum.Metering).FirstOrDefault();
                        if (meteringDetail != null)
                            return meteringDetail.MaterialBarcode;
                        else
                            return "";
                    }
                    else
                        return "";
                }
                else
                    return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    public class ConduitStateCovertBool : IMultiValueConverter
    {

        /// <summary>
        /// Combines any number of bound bools with logical OR: [false, true, false] gives true, and
        /// an empty array gives false. Each value is cast to bool, so a null or non-bool input
        /// throws inside the try and the result is false, even if another input is true.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Count() > 0)
                {
                    bool[] boolItems = values.Select((object v) => (bool)v).ToArray();
                    if (boolItems.Count((bool s) => s) > 0)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class IListSum : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Count() > 2 && !string.IsNullOrWhiteSpace(parameter.ToString()))
                {
                    return null;
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 自定义委托事件中转类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PList<T> : List<T> where T : new()
    {
        /// <summary>
        /// 委托事件
        /// </summary>
        public event EventHandler<NListEventArgs<T>> OnDelete = null;
        /// <summary>
        /// 委托事件
        /// </summary>
        public event EventHandler OnDeleteALL = null;
        /// <summary>
        /// 委托事件
        /// </summary>
        public event EventHandler OnClear = null;
        /// <summary>
        /// 委托事件
        /// </summary>
        public event EventHandler<NListEventArgs<T>> OnInsert = null;


        /// <summary>
        /// 添加单个对象
        /// </summary>
        /// <param name="item"></param>
        public new void Add(T item)
        {
            // These members hide the List<T> methods with new rather than override them. Calls
            // made through a List<T>, IList<T> or ICollection<T> reference therefore run the base
            // method and raise no event; only calls on a PList<T> reference notify subscribers.
            base.Add(item);
            // OnInsert is raised only after the item is in the list, so a handler reading Count or
            // indexing the list sees the new item.
            if (OnInsert != null)
            {
                OnInsert(this, new NListEventArgs<T>(item, this.Count));
            }
        }
        /// <summary>
        /// 选择插入到那个位置
        /// </summary>
        /// <param name="index">位置</param>
        /// <param name="item">对象</param>
        public new void Insert(int index, T item)
        {
            base.Insert(index, item);
            if (OnInsert != null)
            {
                OnInsert(this, new NListEventArgs<T>(item, index));
            }
        }

        /// <summary>
        /// 删除单个对象
        /// </summary>
        /// <param name="item">对象</param>
        public new void Remove(T item)
        {
            // The position is read before removal, since IndexOf can no longer find the item
            // afterwards. With duplicates it is the first occurrence, which is the one
            // List<T>.Remove deletes.
            int index = base.IndexOf(item);
            bool removed = base.Remove(item);
            // No event is raised when the item was not in the list.
            if (removed && OnDelete != null)
            {
                OnDelete(this, new NListEventArgs<T>(item, index));
            }

        }

        /// <summary>
        /// 根据索引删除对象
        /// </summary>
        /// <param name="index">索引值</param>
        public new void RemoveAt(int index)
        {
            // The item is read first so the event can carry it. An out-of-range index throws
            // ArgumentOutOfRangeException here, before the list changes.
            T item = this[index];
            base.RemoveAt(index);
            if (OnDelete != null)
            {
                OnDelete(this, new NListEventArgs<T>(item, index));
            }

        }
        /// <summary>
        /// 删除所许按条件返回的对象
        /// </summary>
        /// <param name="match">条件</param>
        /// <returns></returns>
        public new int RemoveAll(Predicate<T> match)
        {
            // The returned value is the number of removed items, not a position. OnDeleteALL
            // carries no items and is raised even when nothing matched.
            int index = base.RemoveAll(match);
            if (OnDeleteALL != null)
            {
                OnDeleteALL(this, new EventArgs());
            }
            return index;
        }

        /// <summary>
        /// 清空所有对象
        /// </summary>
        public new void Clear()
        {
            // OnClear follows the clear, so handlers see an empty list.
            base.Clear();
            if (OnClear != null)
            {
                OnClear(this, new EventArgs());
            }
        }

        /// <summary>
        /// 删除指定索引开始删除索引位置加指定数
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        public new void RemoveRange(int index, int count)
        {
            // Removes one item at a time through this class's RemoveAt, so each removal raises
            // OnDelete. All of them report the same index because later items shift down: on [a,
            // b, c, d, e] with index 1 and count 3, b, c and d are each reported at index 1. If
            // count runs past the end, RemoveAt throws after the earlier items are already gone.
            for (int i = 0; i < count; i++)
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>
        /// 添加范围对象
        /// </summary>
        /// <param name="collection">范围对象</param>
        public new void AddRange(IEnumerable<T> collection)
        {
            // Positions start at the old Count, so adding [x, y] to a two-item list reports x at 2
            // and y at 3.
            int index = this.Count;
            // The sequence is copied to a list first, so a lazy source is enumerated only once and
            // the items reported are exactly those added.
            collection = collection.ToList();
            base.AddRange(collection);
            foreach (T item in collection)
            {
                if (OnInsert != null)
                {
                    OnInsert(this, new NListEventArgs<T>(item, index));
                }
                index++;
            }

        }

        /// <summary>
        /// 范围插入到指定位置
        /// </summary>
        /// <param name="index">指定位置</param>
        /// <param name="collection">范围对象</param>
        public new void InsertRange(int index, IEnumerable<T> collection)
        {
            collection = collection.ToList();
            base.InsertRange(index, collection);

            // Each inserted item is reported at its own position, counting up from index:
            // inserting [x, y] at 1 reports x at 1 and y at 2.
            foreach (T item in collection)
            {
                if (OnInsert != null)
                {
                    OnInsert(this, new NListEventArgs<T>(item, index));
                }
                index++;
            }
        }
    }

    /// <summary>
    /// 委托返回
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class NListEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Carries the affected item and its position in the list at the time of the change.
        /// </summary>
        public NListEventArgs(T item, int index)
        {
            this.Item = item;
            this.Index = index;
        }

        public T Item { get; set; }
        public int Index { get; set; }
    }

    public class MultiBoolConvert : IMultiValueConverter
    {
        /// <summary>
        /// Applies the same OR over bound bools as ConduitStateCovertBool, but only when the
        /// converter parameter text is BatchAlarm; any other parameter gives false. A null
        /// parameter makes parameter.ToString() throw, which is caught, so the result is false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Count() > 0 && !string.IsNullOrWhiteSpace(parameter.ToString()))
                {
                    switch (parameter.ToString())
                    {
                        case "BatchAlarm":                          
                            bool[] boolItems = values.Select((object v) => (bool)v).ToArray();
                            if (boolItems.Count((bool s) => s) > 0)
                                return true;
                            else
                                return false;

                        default:
                            return false;                            
                    }
                    
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Static helpers built on XmlSerializer; each call constructs a new serializer for typeof(T).
    /// </summary>
    public class XMLConvert
    {
        /// <summary>
        /// 深拷贝方法
        /// </summary>
        public static T DeepCopy<T>(T obj)
        {
            // Copies by serializing obj to XML in memory and reading it back, so only what
            // XmlSerializer writes survives: public read/write properties and fields. T needs a
            // public parameterless constructor, and events and private state are not carried over.
            using (MemoryStream serStream = new MemoryStream())
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(T));
                xmlSer.Serialize(serStream, obj);

                // The stream must be rewound to the start; otherwise Deserialize would begin
                // reading at the end and find no document.
                serStream.Seek(0, SeekOrigin.Begin);
                var copyObj = xmlSer.Deserialize(serStream);

                serStream.Close();

                return (T)copyObj;
            }
        }

        public static void ClassConvertXMLFile<T>(T obj, string Path)
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(T));

            // FileMode.Create overwrites an existing file or creates a new one. A missing
            // directory or an unwritable path throws to the caller.
            using (Stream TestFileStream = new FileStream(Path, FileMode.Create))
            {
                Serializer.Serialize(TestFileStream, obj);

                TestFileStream.Close();
            }
        }

        public static T XMLFileConvertClass<T>(string Path)
        {
            T obj;
            XmlSerializer Serializer = new XmlSerializer(typeof(T));
            string filePath = Path;
            // FileMode.Open throws FileNotFoundException when the file is absent, and malformed
            // XML makes Deserialize throw InvalidOperationException; neither is caught here.
            using (FileStream FileStream = new FileStream(filePath, FileMode.Open))
            {
                obj = (T)Serializer.Deserialize(FileStream);
                return obj;
            }
        }
    }
}
