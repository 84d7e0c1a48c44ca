/*
 * Declares a private enum of ten mouse-position states inside the partial UserControl, one for no
 * sizing, eight edges and corners, and one for dragging.
 */
using System.Windows.Forms;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc : UserControl
    {
        #region 项目工况盒子拖拽，拖动窗体

        /// <summary>
        /// 各种状态，拉伸
        /// </summary>
        private enum EnumMousePointPosition
        {
            /// <summary>
            /// As the first member this is 0, the default value of any unassigned field of this
            /// enum.
            /// </summary>
            MouseSizeNone,
            MouseSizeRight,
            MouseSizeLeft,
            MouseSizeBottom,
            MouseSizeTop,
            MouseSizeTopLeft,
            MouseSizeTopRight,
            MouseSizeBottomLeft,
            MouseSizeBottomRight,
            MouseDrag
        }
        #endregion
    }
}
