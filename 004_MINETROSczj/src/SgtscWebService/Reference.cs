#pragma warning disable 1591

namespace Minetro.Sczj.SgtscWebService {
    using System.Web.Services;
    using System.Xml.Serialization;

    /// <summary>
    /// CanAddTzCompletedEventHandler 的摘要
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void CanAddTzCompletedEventHandler(object sender, CanAddTzCompletedEventArgs e);
    /// <summary>
    /// CheckConnectCompletedEventHandler 的摘要
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void CheckConnectCompletedEventHandler(object sender, CheckConnectCompletedEventArgs e);
}

#pragma warning restore 1591
