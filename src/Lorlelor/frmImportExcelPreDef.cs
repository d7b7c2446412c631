namespace Lorlelor
{
    /// <summary>
    /// 导入预设中奖名单: the same file and options as frmImportExcel, under its own title.
    /// </summary>
    public class frmImportExcelPreDef : frmImportExcel
    {
        public frmImportExcelPreDef()
        {
            this.Title = "导入预设中奖名单";
        }
    }
}
