/*
 * A form base that adds static language and user fields shared by every instance.
 */
namespace ComponentParts
{
   public class IFrmTemp : IFormManageCompose
    {
        public static string language;
        public static string UserNo;
        public static string UserName;


        public IFrmTemp()
        {
        }

    }
}
