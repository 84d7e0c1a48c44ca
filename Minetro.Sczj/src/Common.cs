/*
 * Holds what the program shares: the static WorkUser for the current review context, the enums for
 * view modes, ledger categories, review modes, upload and drawing states, and JWT creation.
 * SetJwtToken builds the claims from Global's user fields and the requested operation, sets an
 * expiry 1200 seconds ahead, and passes them to CreateJwtToken. CreateJwtToken signs them with
 * HMAC-SHA256 using the JwtSecret app setting. Global's user fields are read when the token is
 * built, not cached.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Web.Script.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using Bigdesk8.Data;
using System.Security.AccessControl;
using System.Security.Principal;
using DevComponents.DotNetBar;
using Microsoft.Win32;
using JWT;
using JWT.Algorithms;
using JWT.Serializers;

namespace Minetro.Sczj
{
    /// <summary>
    /// 公共方法类
    /// </summary>
    public class Common
    {

        /// <summary>
        /// 审查上下文变量对象
        /// </summary>
        public static AppUser WorkUser;

        /// <summary>
        /// 编辑视图方式
        /// </summary>
        public enum EditType
        {
            view,
            edit
        }
        /// <summary>
        /// 台账类别
        /// </summary>
        public enum GclbType
        {

            FJ,
            SZ,
            FK,
            SK,
            JC,
            JK,
            ZX,
            LJ,
            JG
        }
        /// <summary>
        /// 审查模式
        /// </summary>
        public enum ScMode
        {
            /// <summary>
            /// Only the first member has an explicit value and the rest count on from it, so
            /// inserting a member before the others renumbers them.
            /// </summary>
            一审一校 = 0,
            独立审查汇总, //=1
            并行审查 //=2
        }
        /// <summary>
        /// 审查方式
        /// </summary>
        public enum ScType
        {
            一审 = 0,
            复审 = 1
        }
        /// <summary>
        /// 上传状态
        /// </summary>
        public enum UploadZt
        {
            /// <summary>
            /// Numbered 0 to 3 by declaration order, so reordering members changes their numeric
            /// values.
            /// </summary>
            待上传,
            上传中,
            已上传,
            上传失败
        }
        /// <summary>
        /// 文件图纸上传结果
        /// </summary>
        public enum WjTzState
        {
            /// <summary>
            /// These values match the codes DataUtility.GetImage turns into icons: 0 fileAdd, 10
            /// filePass, -10 Filecandle.
            /// </summary>
            未上传 = 0,
            已上传 = 10,
            上传失败 = -10

        }
        /// <summary>
        /// 消防人防施工图文件图纸审查
        /// </summary>
        public enum TZType
        {
            BIM = 0,
            CAD = 1,
            PDF = 2
        }

        public enum Tzfl
        {
            施工图审查 = 0
        }
        /// <summary>
        /// 消防(2001) 人防(3) 施工图(4)
        /// </summary>
        public enum Xmsczy
        {
            消防 = 2001,
            人防 = 3,
            施工图 = 4
        }
        /// <summary>
        /// 图审计划推送方式
        /// </summary>
        public enum LinkType
        {
            Tzxx = 0,
            Tztj = 1
        }


        /// <summary>
        /// 意见类型
        /// </summary>
        public enum YjType
        {
            本专业 = 1,
            其他专业 = 2
        }

        /// <summary>
        /// 审查上下文变量结果
        /// </summary>
        public enum Tzscjl
        {
            通过 = 0,
            整改 = 1
        }

        /// <summary>
        /// 图纸审查进度
        /// </summary>
        public enum Tzscjd
        {
            已审查 = 1,
            已抽验 = 2
        }

        /// <summary>
        /// 生成jwt加密后的token
        /// </summary>
        /// <returns></returns>
        public static string SetJwtToken(string operateType)
        {
            // HMAC-SHA256 is symmetric, so whoever verifies the token needs this same secret.
            string secret = System.Configuration.ConfigurationManager.AppSettings["JwtSecret"];
            var extraHeaders = new Dictionary<string, object>
                {
                    { "myName", Global.gstrUserName }
                };
            // exp is a Unix-epoch time in seconds, 1200 s (20 minutes) from now, kept as a double
            // with its fractional part; e.g. at 1,700,000,000 s past the epoch, exp is about
            // 1,700,001,200.
            var secondsSinceEpoch = (DateTime.UtcNow.AddSeconds(1200) - new DateTime(1970, 1, 1))
                .TotalSeconds;
            // digitUserId and digitUserName come from Global at call time, operateRole is fixed,
            // and operateType is the caller's argument.
            var payload = new Dictionary<string, object>()
            {
                { "digitUserId", Global.gstrUserID},
                { "digitUserName", Global.gstrUserName},
                { "operateRole", "审图专家" },
                { "operateType", operateType },
                { "exp", secondsSinceEpoch }
            };
            string token = CreateJwtToken(payload, secret, extraHeaders);
            return token;
        }


        /// <summary>
        /// 生成jwt秘钥
        /// </summary>
        /// <param name="secret">秘钥</param>
        /// <param name="payload">jwt中的数据</param>
        /// <param name="extraHeaders">额外的项</param>
        /// <returns></returns>
        public static string CreateJwtToken(IDictionary<string, object> payload, string secret, IDictionary<string, object> extraHeaders = null)
        {
            // A fresh encoder is built per call: it serializes with Json.NET, Base64Url-encodes
            // header and payload, and signs them with HMAC-SHA256 keyed by secret.
            IJwtAlgorithm algorithm = new JWT.Algorithms.HMACSHA256Algorithm();
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, urlEncoder);

            string token = encoder.Encode(payload, secret);
            return token;
        }
    }
}
