using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace ControllerLib.Business.Convert
{
    /// <summary>
    /// 可由工作线程填充的集合：变更通知在创建它的（界面）同步上下文上发出
    /// </summary>
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public AsyncObservableCollection() { }

        public AsyncObservableCollection(IEnumerable<T> list) : base(list) { }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (context == null || SynchronizationContext.Current == context) base.OnCollectionChanged(e);
            else context.Send(_ => base.OnCollectionChanged(e), null);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (context == null || SynchronizationContext.Current == context) base.OnPropertyChanged(e);
            else context.Send(_ => base.OnPropertyChanged(e), null);
        }
    }
}
