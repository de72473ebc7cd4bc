namespace ScreenMonitor.Common
{
    /// <summary>
    /// 012 的 Common.Log：本程序中写作 Common.Log 的调用(解析到 ScreenMonitor.Common)由此落到同一个日志
    /// </summary>
    public class Log : global::Common.Log
    {
    }
}
