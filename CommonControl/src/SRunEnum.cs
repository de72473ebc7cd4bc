namespace CommonControl
{
    /// <summary>
    /// 机台运行状态(ccSRun.RunState, MachineAttribute.SystemButtonRun)
    /// </summary>
    public enum SRunEnum
    {
        /// <summary>错误</summary>
        Error,
        /// <summary>自动待机</summary>
        SysRun,
        /// <summary>自动准备</summary>
        Run,
        /// <summary>手动</summary>
        Manual,
        /// <summary>运行</summary>
        STARTED,
        /// <summary>排料</summary>
        DISCHARGE,
        /// <summary>暂停</summary>
        PAUSED
    }

    /// <summary>
    /// 功能按钮(ccFuncButton.ccClick)
    /// </summary>
    public enum FuncButtonEnum
    {
        AM,
        ChaDan,
        ZhongZhi,
        Reset
    }
}
