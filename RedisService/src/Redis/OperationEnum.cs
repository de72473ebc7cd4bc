using System.Security.Principal;


namespace RedisService.Redis
{
    /// <summary>
    /// 返回结果枚举
    /// </summary>
    public enum OperationEnum
    {
        Default = 0,//默认状态
        OK = 1,//表示操作成功
        Underway = 2,//表示操作正在进行中
        TimeOut = 100//表示操作超时
    }
}
