// Stand-in for the BIMFACE cloud SDK's API clients (BasicApi, ModelCompareApi). Nothing goes to the network:
// a token is issued for a non-blank app key and secret, a compare is kept in this process under a new id with a
// status computed from its file ids, and its diff is empty, since the stand-in holds no model contents.
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using BIMFace.SDK.CSharp.Entity.Response;

namespace BIMFace.SDK.CSharp.API
{
    public interface IBasicApi
    {
        AccessTokenResponse GetAccessToken(string appKey, string appSecret);
    }

    public interface IModelCompareApi
    {
        ModelCompareResponse Compare(string accessToken, long followingId, long previousId);
        ModelCompareResponse GetCompareStatus(string accessToken, long compareId);
        ModelCompareDiffResponse GetModelCompareDiffAll(string accessToken, long compareId, string category, string elementName);
    }

    public class BasicApi : IBasicApi
    {
        internal static readonly ConcurrentDictionary<string, bool> IssuedTokens = new ConcurrentDictionary<string, bool>();

        public AccessTokenResponse GetAccessToken(string appKey, string appSecret)
        {
            if (string.IsNullOrWhiteSpace(appKey) || string.IsNullOrWhiteSpace(appSecret))
            {
                return new AccessTokenResponse { Code = "authentication.failed", Message = "appKey or appSecret is empty" };
            }
            string token;
            using (SHA256 sha = SHA256.Create())
            {
                // The token is the lowercase hex SHA-256 of key:secret, so the same credentials
                // always get the same token; it never expires, and ExpireTime stays null, while
                // the BIMFACE service issues tokens that expire.
                token = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(appKey + ":" + appSecret))).Replace("-", "").ToLowerInvariant();
            }
            IssuedTokens[token] = true;
            return new AccessTokenResponse { Code = "success", Data = new AccessToken { Token = token } };
        }
    }

    public class ModelCompareApi : IModelCompareApi
    {
        private static readonly ConcurrentDictionary<long, ModelCompareBean> compares = new ConcurrentDictionary<long, ModelCompareBean>();
        private static long lastCompareId = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;

        public ModelCompareResponse Compare(string accessToken, long followingId, long previousId)
        {
            if (!Authorized(accessToken)) return new ModelCompareResponse { Code = "authentication.failed", Message = "invalid access token" };
            bool valid = followingId > 0 && previousId > 0;
            // The compare is finished as soon as it is made: Status is success or failed at once,
            // with no in-progress state such as the BIMFACE service reports while a compare runs,
            // so polling GetCompareStatus sees the final state on its first call.
            ModelCompareBean compare = new ModelCompareBean
            {
                CompareId = Interlocked.Increment(ref lastCompareId),
                Name = previousId + "-" + followingId,
                Type = "model",
                Status = valid ? "success" : "failed",
                Reason = valid ? null : "followingId and previousId must both be file ids",
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                OfflineDatabagStatus = string.Empty
            };
            compares[compare.CompareId] = compare;
            return new ModelCompareResponse { Code = "success", Data = compare };
        }

        public ModelCompareResponse GetCompareStatus(string accessToken, long compareId)
        {
            if (!Authorized(accessToken)) return new ModelCompareResponse { Code = "authentication.failed", Message = "invalid access token" };
            ModelCompareBean compare;
            if (!compares.TryGetValue(compareId, out compare))
            {
                return new ModelCompareResponse { Code = "compare.not.found", Message = "no compare " + compareId };
            }
            return new ModelCompareResponse { Code = "success", Data = compare };
        }

        public ModelCompareDiffResponse GetModelCompareDiffAll(string accessToken, long compareId, string category, string elementName)
        {
            if (!Authorized(accessToken)) return new ModelCompareDiffResponse { Code = "authentication.failed", Message = "invalid access token" };
            ModelCompareBean compare;
            if (!compares.TryGetValue(compareId, out compare) || compare.Status != "success")
            {
                return new ModelCompareDiffResponse { Code = "compare.not.finished", Message = "no finished compare " + compareId };
            }
            return new ModelCompareDiffResponse { Code = "success", Data = new Pagination<ModelCompareDiff> { Data = new ModelCompareDiff[0] } };
        }

        private static bool Authorized(string accessToken) => BasicApi.IssuedTokens.ContainsKey(accessToken ?? "");
    }
}
