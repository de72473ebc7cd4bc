namespace UserAuthority.Model
{
    /// <summary>
    /// 用户权限：菜单项 Tag 与 AuthNo 相同的项可用
    /// </summary>
    public class AuthModel
    {
        public string AuthNo { get; set; }
    }
}
