namespace Minetro.Base
{
    /// <summary>
    /// 节点审查状态（SetNodeImage 的 int 参数）
    /// </summary>
    public static class CheckType
    {
        public const int NO = 0;
        public const int RECTIFYING = 1;
        public const int CHECK = 2;
    }
}
