// Stand-in for DevComponents DotNetBar (commercial, not served): the enums the client names, values as it uses them.
using System;

namespace DevComponents.DotNetBar
{
    [Flags]
    public enum eBorderSide { Left = 1, Right = 2, Bottom = 4 }
    public enum eBorderType { None, SingleLine }
    public enum eButtonColor { OrangeWithBackground, BlueWithBackground }
    public enum eButtonStyle { Default, ImageAndText }
    public enum eColorSchemePart { None, PanelBorder, PanelBackground, PanelBackground2, PanelText, ItemText, BarBackground, ItemPressedBackground, ItemPressedBackground2 }
    public enum eDockSide { None, Document, Top }
    public enum eDotNetBarStyle { Office2007, Office2003, VS2005 }
    public enum eItemAlignment { Near, Far }
    public enum eShortcut { F1, CtrlA, CtrlC, CtrlV, CtrlX, CtrlY, CtrlZ, Del, Ins }
    public enum eSplitterStyle { Office2007 }
    public enum eTabCloseButtonPosition { Right }
    public enum eTabLayoutType { FixedWithNavigationBox }
    public enum eTabStripStyle { Office2007Dock, Office2007Document }
    public enum eBarType { Toolbar, StatusBar }
}
