using System.Windows.Forms;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF_View : UserControl
    {
        #region 鼠标操作相关

        /// <summary>
        /// 鼠标的位置有9种
        /// 1、右面,2、左边，3、下面，4、上面 5、左上角  6、右上角  7、左下角  8、右下角  9、拖动
        /// </summary>
        private enum EnumMousePointPosition
        {
            /// <summary>
            /// MouseSizeNone takes value 0, ahead of the nine positions listed above, so a field
            /// left at its default means neither resizing nor dragging.
            /// </summary>
            MouseSizeNone,
            MouseSizeRight, //右
            MouseSizeLeft,//左
            MouseSizeBottom,//下
            MouseSizeTop,//上
            MouseSizeTopLeft,//左上
            MouseSizeTopRight,//右上
            MouseSizeBottomLeft,//左下
            MouseSizeBottomRight,//右下
            /// <summary>
            /// MouseDrag is the ninth position in the summary list; it is the only member that is
            /// not an edge or a corner.
            /// </summary>
            MouseDrag,//拖动
        }
        #endregion
    }
}
