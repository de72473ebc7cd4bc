/*
 * Holds boolean handshake flags that raise a change event with an integer index whenever a flag's
 * value actually changes. StateValue wraps one flag whose index is set at construction, and
 * HandshakeValue holds five named flags whose indices come from HandshakeEnum. All flags start
 * false, and setting a flag to its current value raises nothing.
 */
using System;

/// <summary>
/// HandshakeValue passes these integer values to ValueChange as the index.
/// </summary>
enum HandshakeEnum
{
    System = 0,
    ///<summary>
    /// 握手请求
    ///</summary>
    Start = 1,

    ///<summary>
    /// 确认请求 8bit
    ///</summary>
    Request = 2,

    ///<summary>
    /// 组接收 16bit
    ///</summary>
    Receive = 3,

    ///<summary>
    /// 组完成 32bit
    ///</summary>
    Complete = 4,

    SinglePoint = 5,
}

namespace Opc.Ua.Reference.Client.Handshake
{
    public class StateValue
    {
        /// <summary>
        /// The index is fixed here and sent with every change.
        /// </summary>
        public StateValue(int Index)
        {
            this.AttributeIndex = Index;
        }

        private int AttributeIndex { get; }

        private bool _Value = false;

        public bool Value
        {
            get { return this._Value; }
            set
            {
                // Equal assignments are ignored, so the first true after construction raises once
                // and repeated trues raise nothing.
                if (this._Value != value)
                {
                    this._Value = value;
                    this.ValueChange(AttributeIndex,value);
                }
            }
        }

        /// <summary>
        /// 握手数值改变事件
        /// </summary>
        public event ValueChangeEventArgs ValueChange;

        /// <summary>
        /// 通知客户端Node改变
        /// </summary>
        /// <param name="AttributeIndex"></param>
        /// <param name="Value"></param>
        public delegate void ValueChangeEventArgs(int AttributeIndex, bool Value);
    }

    public class HandshakeValue
    {
        /// <summary>
        /// 握手数值改变事件
        /// 握手操作需要加入缓冲
        /// </summary>
        public event ValueChangeEventArgs ValueChange;

        private bool _Start = false;

        public bool Start
        {
            get { return this._Start; }
            set
            {
                if (this._Start != value)
                {
                    this._Start = value;
                    // Raised after the field is updated, so a handler that reads Start sees the
                    // new value.
                    this.ValueChange((int)HandshakeEnum.Start, value);
                }
            }
        }

        private bool _Request = false;

        public bool Request
        {
            get { return this._Request; }
            set
            {
                if (this._Request != value)
                {
                    this._Request = value;
                    this.ValueChange((int)HandshakeEnum.Request, value);
                }
            }
        }

        private bool _Receive = false;

        public bool Receive
        {
            get { return this._Receive; }
            set
            {
                if (this._Receive != value)
                {
                    this._Receive = value;
                    this.ValueChange((int)HandshakeEnum.Receive, value);
                }
            }
        }

        private bool _Complete = false;

        public bool Complete
        {
            get { return this._Complete; }
            set
            {
                if (this._Complete != value)
                {
                    this._Complete = value;
                    this.ValueChange((int)HandshakeEnum.Complete, value);
                }
            }
        }

        private bool _SinglePoint = false;

        public bool SinglePoint
        {
            get { return this._SinglePoint; }
            set
            {
                if (this._SinglePoint != value)
                {
                    this._SinglePoint = value;
                    this.ValueChange((int)HandshakeEnum.SinglePoint, value);
                }
            }
        }

        /// <summary>
        /// 通知客户端Node改变
        /// </summary>
        /// <param name="AttributeIndex"></param>
        /// <param name="Value"></param>
        public delegate void ValueChangeEventArgs(int AttributeIndex, bool Value);
    }
}
