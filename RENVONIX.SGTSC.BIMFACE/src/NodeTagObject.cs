/*
 * Plain property bag for a tree node: its type, load state, level, file identifiers and untyped
 * payload slots, with no logic or validation.
 */
namespace RENVONIX.SGTSC.BIMFACE
{
    public class NodeTagObject
    {
        public NodeType NodeType { get; set; }

        /// <summary>
        /// 数据存储状态   0未经处理；1，树形加载；2，目录下树形加载；3，md文件夹列表加载
        /// </summary>
        public int Datastate { get; set; }

        public int NodeLevel { get; set; }

        /// <summary>
        /// Stored as a string with no format check, and null until set.
        /// </summary>
        public string BIMFaceFileId { get; set; }
        public string BIMFaceFileTranslateStatus { get; set; }
        /// <summary>
        /// Untyped slots; readers must cast, and a wrong explicit cast throws at runtime.
        /// </summary>
        public object Object1 { get; set; }
        public object Object2 { get; set; }
        public object Object3 { get; set; }
        public object Object4 { get; set; }
        public object Object5 { get; set; }
        public object Object6 { get; set; }
        public object Object7 { get; set; }
        public object Object8 { get; set; }
        public object Object9 { get; set; }
        public object Object10 { get; set; }

        /// <summary>
        /// 当前节点所属专业分类代码
        /// </summary>
        public string TZ_SCZY_Code { get; set; }
    }
}
