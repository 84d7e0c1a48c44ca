namespace Minetro.Sczj
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public class Global
    {
        /// <summary>
        /// All members are static; this constructor is not needed to reach them.
        /// </summary>
        public Global()
        {
        }
        /// <summary>
        /// 登录用户的ID
        /// </summary>
        public static string gstrUserID = string.Empty;
        /// <summary>
        /// 登录名
        /// </summary>
        public static string gstrLoginName = string.Empty;
        /// <summary>
        /// 登录用户的用户名
        /// </summary>
        public static string gstrUserName = string.Empty;
        /// <summary>
        /// 登录用户的密码（未加密）
        /// </summary>
        public static string gstrPwd = string.Empty;
        /// <summary>
        /// 密码加密
        /// </summary>
        public static string gstrPwdSecurity = string.Empty;
        /// <summary>
        /// 用户类型 0-超级管理员 1-专家用户
        /// </summary>
        public static string gstrUserType = string.Empty;
        /// <summary>
        /// 是否修改过密码 0-未修改密码 1-已修改密码
        /// </summary>
        public static string gstrSfxgmm = string.Empty;
    }
}
