/*
 * Stores one process attribute record keyed by work order, batch, process type and process serial
 * number, with an attribute group, code, name and value. AttributeTime and CreateTime start at
 * DateTime.Now when the object is built. A record that never sets them therefore carries its
 * construction time, not DateTime.MinValue.
 */
using System;

namespace ControllerModel
{
    public class ProcessTypeRecordModel
    {
        /// <summary>
        /// ID
        /// </summary>
        private long _id;
        /// <summary>
        /// ID is 0 until assigned, so an unsaved record cannot be told apart from one whose ID
        /// really is 0.
        /// </summary>
        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 工单号
        /// </summary>
        private string _workorderno;
        public string WorkOrderNo
        {
            get { return _workorderno; }
            set { _workorderno = value; }
        }
        /// <summary>
        /// 批次
        /// </summary>
        private int _batch;
        public int Batch
        {
            get { return _batch; }
            set { _batch = value; }
        }


        #region 工序类型~工序流水号
        /// <summary>
        /// 工序类型
        /// </summary>
        private int _processtype;
        /// <summary>
        /// ProcessType and ProcessSN also default to 0, which reads the same as an explicit zero.
        /// </summary>
        public int ProcessType
        {
            get { return _processtype; }
            set { _processtype = value; }
        }


        /// <summary>
        /// 工序流水号
        /// </summary>
        private int _processsn;
        public int ProcessSN
        {
            get { return _processsn; }
            set { _processsn = value; }
        }


        /// <summary>
        /// 属性分组
        /// </summary>
        private string _attributegroup;
        public string AttributeGroup
        {
            get { return _attributegroup; }
            set { _attributegroup = value; }
        }

        /// <summary>
        /// 属性编码
        /// </summary>
        private string _attributeid;
        public string AttributeID
        {
            get { return _attributeid; }
            set { _attributeid = value; }
        }

        /// <summary>
        /// 属性名称
        /// </summary>
        private string _attributename;
        public string AttributeName
        {
            get { return _attributename; }
            set { _attributename = value; }
        }

        /// <summary>
        /// 属性值
        /// </summary>

        private string _attributevalue;
        /// <summary>
        /// Held as a string for every attribute, so a numeric value must be parsed by whoever reads
        /// it.
        /// </summary>
        public string AttributeValue
        {
            get { return _attributevalue; }
            set { _attributevalue = value; }
        }

        /// <summary>
        /// 属性采集时间
        /// </summary>
        private DateTime _attributetime = DateTime.Now;
        /// <summary>
        /// The two defaults come from separate DateTime.Now calls in local time during
        /// construction, so AttributeTime and CreateTime may differ by a few ticks.
        /// </summary>
        public DateTime AttributeTime
        {
            get { return _attributetime; }
            set { _attributetime = value; }
        }


        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        public DateTime CreateTime
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        #endregion
    }
}
