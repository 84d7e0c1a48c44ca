// Stand-in for the BIMFACE cloud SDK (not served): response and diff DTOs, the diff-type constants and the SDK's
// log helper, only the members the server (BimReviewBLL) and the client's drawing-compare code use.
using System.Collections.Generic;
using System.Diagnostics;

namespace BIMFace.SDK.CSharp.Entity.Response
{
    /// <summary>Envelope of every answer: code ("success" when it worked), message and data.</summary>
    public class GeneralResponse<T>
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }

    public class Pagination<T>
    {
        public T[] Data { get; set; }
    }

    public class AccessTokenResponse : GeneralResponse<AccessToken> { }

    public class AccessToken
    {
        public string Token { get; set; }
        public string ExpireTime { get; set; }
    }

    public class ModelCompareResponse : GeneralResponse<ModelCompareBean> { }

    public class ModelCompareBean
    {
        public long CompareId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Reason { get; set; }
        public string CreateTime { get; set; }
        public string OfflineDatabagStatus { get; set; }
        public int Priority { get; set; }
    }

    public class ModelCompareDiffResponse : GeneralResponse<Pagination<ModelCompareDiff>> { }

    public class ModelCompareDiff
    {
        public string DiffType { get; set; }
        public string CategoryName { get; set; }
        public string ElementId { get; set; }
        public string ElementName { get; set; }
    }

    public class DrawingCompareDiffResponse : GeneralResponse<Pagination<DrawingCompareDiff>> { }

    public class DrawingCompareDiff
    {
        public string DiffType { get; set; }
        public string Id { get; set; }
    }

    /// <summary>Drawing-compare databag: the changed elements with the frame (图框) each lies in.</summary>
    public class DrawingCompareDatabagDiffResult
    {
        public Model Model { get; set; }
    }

    public class Model
    {
        public List<Addition> Additions { get; set; }
        public List<Modification> Modifications { get; set; }
        public List<Addition> Deletions { get; set; }
    }

    public class Addition
    {
        public string Id { get; set; }
        public Frame Frame { get; set; }
    }

    public class Modification
    {
        public string Id { get; set; }
        public Frame CurrentFrame { get; set; }
    }

    public class Frame
    {
        public string Name { get; set; }
    }
}

namespace BIMFace.SDK.CSharp.Constants
{
    /// <summary>Diff types, named as the callers spell them (compared by name with the diff JSON).</summary>
    public enum ModelCompareDiffType
    {
        add, modification, delete,
        ADD, MODIFY, DELETE, DEL
    }
}

namespace BIMFace.SDK.CSharp.Common.Log
{
    public static class LogUtility
    {
        public static void Error(string message)
        {
            Trace.TraceError(message);
        }
    }
}
