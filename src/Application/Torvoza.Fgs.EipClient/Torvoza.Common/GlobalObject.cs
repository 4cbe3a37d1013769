using System;

namespace Torvoza.Common
{
    /// <summary>
    /// 版本
    /// </summary>
    public enum VersionMode
    {
        Standard,
        Eplus
    }

    /// <summary>
    /// 单据编辑状态
    /// </summary>
    public enum EditStatus
    {
        View,
        New,
        Modify
    }

    /// <summary>
    /// 全局对象: 当前用户与版本(由程序启动时从 App.config 设置)
    /// </summary>
    public static class GlobalObject
    {
        public static string UserID { get; set; }
        public static VersionMode VersionMode { get; set; }
    }

    /// <summary>
    /// 自定义事件参数
    /// </summary>
    public class CommonCustomerEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public object Value { get; set; }
    }
}
