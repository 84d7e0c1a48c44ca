namespace Minetro.Sczj
{
    /// <summary>
    /// Value type: assigning or passing an AppUser copies every field, so changes made to a copy do
    /// not reach the original.
    /// </summary>
    public struct AppUser
    {
        /// <summary>
        /// 人员编号
        /// </summary>
        public string UserID;
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName;
        /// <summary>
        /// 用户姓名
        /// </summary>
        public string UserRealName;
        /// <summary>
        /// 参建单位唯一标识：通用代码+组织机构代码
        /// </summary>
        public string qyID;
        /// <summary>
        /// 组织机构代码
        /// </summary>
        public string zzjgdm;
    }
    /// <summary>
    /// Holds one drawing-file record; IsUploaded defaults to false, so a record counts as not yet
    /// uploaded until it is set.
    /// </summary>
    public struct WjTzxx
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string WjTzId;
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName;
        /// <summary>
        /// 是否上传
        /// </summary>
        public bool IsUploaded;
    }
    /// <summary>
    /// Url类型
    /// </summary>
    public enum UrlType
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        SeverUrl,
        /// <summary>
        /// 接收数据包生成的Url地址
        /// </summary>
        UploadServerUrl,
        /// <summary>
        /// 接收批注图片及批注保存申请
        /// </summary>
        SignedServerUrl
    }
    /// <summary>
    /// 用户类型
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// Codes are explicit and not contiguous, so stored or transmitted values depend on these
        /// numbers rather than on declaration order.
        /// </summary>
        未定义 = 0,
        住建机构用户 = 10,
        住建专家 = 20,
        建设单位 = 30,
        设计单位 = 40,
        消防专家 = 80,
        人防专家 = 90
    }
    public enum PDFVerifyresult
    {
        正常 = 0,
        文件损坏 = 1,
        签章无效 = 2,
        无签章 = 3,
        CAD批注 = 4,
        加密 = 5,
        /// <summary>
        /// 其他 sits at 99, apart from the sequential codes 0 to 5.
        /// </summary>
        其他 = 99
    }
}
