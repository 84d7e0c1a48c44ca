/*
 * Holds the logged-in user's identity, type, review agency and unit ids. HospiceDAL.HasScxmRight
 * matches LoginID against jggl_scry.UserID.
 */
namespace SGTSC
{
    /// <summary>
    /// 登录用户信息（由 SundriesBFP.GenerateUserInfo 填写）
    /// </summary>
    public class AppUser
    {
        public string LoginID { get; set; }
        public string LoginName { get; set; }
        public string UserName { get; set; }
        public UserType UserType { get; set; }
        public Scjg jgID { get; set; }
        public string qyID { get; set; }
        public string zzjgdm { get; set; }
    }
}
