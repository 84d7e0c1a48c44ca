// Stand-in for Bigdesk8.Business.UserRightManager.UserModel: one user (g_User row).
namespace Bigdesk8.Business.UserRightManager
{
    public class UserModel
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string LoginName { get; set; }
        public string UserMobile { get; set; }
        public string UserType { get; set; }
        public string OrgName { get; set; }
        public string LoginPassword { get; set; }
    }
}
