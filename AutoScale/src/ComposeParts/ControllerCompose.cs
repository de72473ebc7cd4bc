/*
 * The type of the station display that MainWindow places in gMain: a composed control that also
 * hears the names raised through GlobalParams.dicGlobalEvent.
 */
using ComponentParts;

namespace AutoScale.ComposeParts
{
    public class ControllerCompose : IControlCompose
    {
        /// <summary>
        /// 全局事件通知(WorkingParameter、BucketStock、RefreshWorkOrderList、UpdateWorkOrderBatch、RefreshManualScaleConfig)
        /// </summary>
        public virtual void Event_ValueChanged(string name)
        {
        }
    }
}
