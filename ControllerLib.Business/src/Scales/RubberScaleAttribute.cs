/*
 * Keeps the state of a feeding-machine scale as flags, barcode text and check data. Most flag
 * properties store into a private field and call OnPropertyChanged with the property name only
 * when the value actually changes, so writing the same value again stays silent. ScanCompleteFlag
 * and MScaleCompleteFlag also raise a parameterless event when they fall from true to false, and
 * they do so before the new value is stored. The remaining auto-properties raise no notification
 * when set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ControllerLib.Business.Scales
{
    /// <summary>
    /// 投料机通用秤
    /// </summary>
    public class RubberScaleAttribute : ScaleAttribute, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Parameterless delegate used by both falling-edge events, so handlers get no sender or
        /// value and must read the properties themselves.
        /// </summary>
        public delegate void ValueChangeEventArgs();

        #region 属性
        /// <summary>
        /// 自动模式
        /// </summary>		
        private bool _Auto = false;

        public bool Auto
        {
            get { return _Auto; }
            set
            {
                // The comparison makes repeated writes free of notifications; for example, setting
                // Auto to false while it is already false does nothing.
                if (_Auto != value)
                {
                    _Auto = value;
                    OnPropertyChanged("Auto");
                }
            }
        }
        /// <summary>
        /// 手动模式
        /// </summary>		
        private bool _Manual = false;
        public bool Manual
        {
            get { return _Manual; }
            set
            {
                if (_Manual != value)
                {
                    _Manual = value;
                    OnPropertyChanged("Manual");
                }
            }
        }

        /// <summary>
        /// 扫描标签类型
        /// </summary>		
        public bool ScanRubberBarcode { get; set; } = false;

        /// <summary>
        /// 验胶标识序号
        /// </summary>		
        public int RubberSNum { get; set; } = 1;
        /// <summary>
        /// Has no initializer, so it is null until a caller assigns it; readers must assign it
        /// first or check for null.
        /// </summary>
        public Dictionary<string, string[]> RubberChecks { get; set; }
        /// <summary>
        /// 通用标签枪扫码条码
        /// </summary>		
        public string ScanGeneralBarcode { get; set; } = "";
        private bool _ScaleSensor = false;
        /// <summary>
        /// 配料秤下料重量达到
        /// </summary>		
        public bool ScaleSensor
        {
            get { return _ScaleSensor; }
            set
            {
                if (_ScaleSensor != value)
                {
                    _ScaleSensor = value;
                    OnPropertyChanged("ScaleSensor");
                }
            }
        }

        private bool _ConveyorSensor = false;
        /// <summary>
        /// 管路秤下料重量达到
        /// </summary>		
        public bool ConveyorSensor
        {
            get { return _ConveyorSensor; }
            set
            {
                if (_ConveyorSensor != value)
                {
                    _ConveyorSensor = value;
                    OnPropertyChanged("ConveyorSensor");
                }
            }
        }
        private bool _ScaleRun = false;
        /// <summary>
        /// 配料秤执行投料
        /// </summary>		
        public bool ScaleRun
        {
            get { return _ScaleRun; }
            set
            {
                if (_ScaleRun != value)
                {
                    _ScaleRun = value;
                    OnPropertyChanged("ScaleRun");
                }
            }
        }
        private bool _ConveyorRun = false;
        /// <summary>
        /// 管路秤执行投料
        /// </summary>		
        public bool ConveyorRun
        {
            get { return _ConveyorRun; }
            set
            {
                if (_ConveyorRun != value)
                {
                    _ConveyorRun = value;
                    OnPropertyChanged("ConveyorRun");
                }
            }
        }

        /// <summary>
        /// 远程调用称量
        /// </summary>		
        public bool RemoteCall { set; get; }

        /// <summary>
        /// Starts false, so the first change can only be false to true, which raises no
        /// ScanCompleteFlagChange.
        /// </summary>
        private bool _ScanCompleteFlag = false;
        /// <summary>
        /// 前臂扫码完成标识
        /// </summary>	
        public event ValueChangeEventArgs ScanCompleteFlagChange;
        public bool ScanCompleteFlag
        {
            get { return _ScanCompleteFlag; }
            set
            {
                if (_ScanCompleteFlag != value)
                {
                    // Only a true-to-false change fires the event. A change from false to true, or
                    // a write of an unchanged value, does not; for example, writing true, true,
                    // false fires it once.
                    if(_ScanCompleteFlag == true && value == false)
                    {
                        // With no subscribers the event field is null, and invoking it would
                        // throw.
                        if (this.ScanCompleteFlagChange != null)
                        {
                            this.ScanCompleteFlagChange();
                        }
                    }
                    // The field is stored after the handler runs, so a handler that reads
                    // ScanCompleteFlag still sees true.
                    _ScanCompleteFlag = value;
                    OnPropertyChanged("ScanCompleteFlag");
                }
            }
        }
        private bool _MScaleLinkState = false;
        /// <summary>
        /// 手动称链接状态
        /// </summary>	
        public bool MScaleLinkState
        {
            get { return _MScaleLinkState; }
            set
            {
                if (_MScaleLinkState != value)
                {
                    _MScaleLinkState = value;
                    OnPropertyChanged("MScaleLinkState");
                }
            }
        }
       
        /// <summary>
        /// 胶片定量秤下料满通知机台
        /// </summary>
        private bool _MScaleCompleteFlag = false;
        public event ValueChangeEventArgs MScaleCompleteFlagChange;
        public bool MScaleCompleteFlag
        {
            get { return _MScaleCompleteFlag; }
            set
            {
                if (_MScaleCompleteFlag != value)
                {
                    // Uses the same falling-edge rule as ScanCompleteFlag:
                    // MScaleCompleteFlagChange runs before the field becomes false, and before
                    // OnPropertyChanged is called.
                    if (_MScaleCompleteFlag == true && value == false)
                    {
                        if (this.MScaleCompleteFlagChange != null)
                        {
                            this.MScaleCompleteFlagChange();
                        }
                    }
                    _MScaleCompleteFlag = value;
                    OnPropertyChanged("MScaleCompleteFlag");
                }
            }
        }

        /// <summary>
        /// 通用胶片标签验证是否需要处理流程结束
        /// </summary>
        public bool RubberProcessEnd { get; set; } = false;
        #endregion
    }
}
