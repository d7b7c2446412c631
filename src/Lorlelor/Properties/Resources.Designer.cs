namespace Lorlelor.Properties {
    
    
    /// <summary>
    /// 数据块的默认字符串（文化名、字体、名称、序号列标题、删除确认、复制后缀）。
    /// </summary>
    internal static class Resources {
        
        internal const string myDefaultCulture = "zh-CN";
        
        internal const string myDefaultFontName = "Microsoft YaHei";
        
        internal const string myDefaultSelectCategoryName = "新数据块";
        
        internal const string myDefaultSerialHeader = "序号";
        
        internal const string myMessageDeleteDataBlock = "确定要删除此数据块吗？";
        
        internal const string myDataBlockDuplicated = "(副本)";
    }
}
