using System.Web.Services.Protocols;

namespace SGTSC.WebService
{
    /// <summary>
    /// 客户端每次调用都带的身份令牌：AESUtilX 加密的 "登录名|密码|时间"
    /// </summary>
    public class SparkSoapHeader : SoapHeader
    {
        public string Token { get; set; }
    }
}
