// Stand-in for Bigdesk8.Business.UserRightManager.RoleModel: one role (g_Role row).
namespace Bigdesk8.Business.UserRightManager
{
    public class RoleModel
    {
        public int RoleID { get; set; }
        public string RoleName { get; set; }
        public string RoleDesc { get; set; }
        public int Sort { get; set; }
    }
}
