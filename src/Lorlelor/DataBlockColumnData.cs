/*
 * Holds column settings as plain mutable objects in three independent classes. Each class is a set
 * of fields exposed through get/set properties, with no validation, conversion or change
 * notification. Nothing links the classes or keeps any two values consistent, so callers may fill
 * and read them in any order. Unset values keep the language defaults: zero for numbers, false for
 * flags and null for strings. Only CustomerColumn uses the WPF brush type brought in by the
 * System.Windows.Media import.
 */
using System;
using System.Windows.Media;

namespace Lorlelor
{
    //报表定义

    public class DataBlockColumnData
    {
        #region 定义字段

        /// <summary>
        /// Every setter in this class stores its value exactly as given, so an ID of zero cannot be
        /// told apart from one that was never set.
        /// </summary>
        private Int32 columnID;
        public Int32 ColumnID
        {
            get { return columnID; }
            set { columnID = value; }
        }

        /// <summary>
        /// ColumnType and ColumnTypeText are stored separately, and setting one does not update the
        /// other, so whoever fills this object must keep them in agreement.
        /// </summary>
        private Int32 columnType;
        public Int32 ColumnType
        {
            get { return columnType; }
            set { columnType = value; }
        }

        /// <summary>
        /// ColumnIndex and ColumnOrder are separate numbers with no check between them, and
        /// duplicates or negative values are accepted as they are.
        /// </summary>
        private Int32 columnIndex;
        public Int32 ColumnIndex
        {
            get { return columnIndex; }
            set { columnIndex = value; }
        }

        private String columnName;
        public String ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        private String columnTypeText;
        public String ColumnTypeText
        {
            get { return columnTypeText; }
            set { columnTypeText = value; }
        }

        private Int32 columnOrder;
        public Int32 ColumnOrder
        {
            get { return columnOrder; }
            set { columnOrder = value; }
        }

        private String columnHeader;
        public String ColumnHeader
        {
            get { return columnHeader; }
            set { columnHeader = value; }
        }

        /// <summary>
        /// Widths and positions are doubles with no range check, so zero, negative or NaN values
        /// pass through unchanged.
        /// </summary>
        private Double columnHeaderWidth;
        public Double ColumnHeaderWidth
        {
            get { return columnHeaderWidth; }
            set { columnHeaderWidth = value; }
        }

        /// <summary>
        /// Colors are kept as raw strings and nothing here parses them, so an invalid color string
        /// is only noticed by whatever code later converts it.
        /// </summary>
        private String columnHeaderColor;
        public String ColumnHeaderColor
        {
            get { return columnHeaderColor; }
            set { columnHeaderColor = value; }
        }

        private String columnDataColor;
        public String ColumnDataColor
        {
            get { return columnDataColor; }
            set { columnDataColor = value; }
        }

        private Double columnLeft;
        public Double ColumnLeft
        {
            get { return columnLeft; }
            set { columnLeft = value; }
        }

        private Boolean columnDataCenterHorizontal;
        public Boolean ColumnDataCenterHorizontal
        {
            get { return columnDataCenterHorizontal; }
            set { columnDataCenterHorizontal = value; }
        }

        /// <summary>
        /// ReplaceString and ReplaceFrom are stored independently, so a null string paired with a
        /// nonzero ReplaceFrom is accepted without complaint.
        /// </summary>
        private String replaceString;
        public String ReplaceString
        {
            get { return replaceString; }
            set { replaceString = value; }
        }

        private Int32 replaceFrom;
        public Int32 ReplaceFrom
        {
            get { return replaceFrom; }
            set { replaceFrom = value; }
        }
        #endregion
    }

    //Customer table

    public class CustomerColumn
    {
        #region 数据属性

        /// <summary>
        /// CustomerColumn carries the same data and header properties, with the same names and
        /// types, as HouseColumn, plus a brush, so values can be copied between the two field by
        /// field.
        /// </summary>
        private String fieldName;
        public String FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        /// <summary>
        /// DataColor and BrushDataColor are not linked: assigning the string does not build a
        /// brush, and assigning a brush does not change the string.
        /// </summary>
        private String dataColor;
        public String DataColor
        {
            get { return dataColor; }
            set { dataColor = value; }
        }

        private String dataFontName;
        public String DataFontName
        {
            get { return dataFontName; }
            set { dataFontName = value; }
        }

        /// <summary>
        /// Font size defaults to 0.0 when never set, and no minimum is enforced here.
        /// </summary>
        private Double dataFontSize;
        public Double DataFontSize
        {
            get { return dataFontSize; }
            set { dataFontSize = value; }
        }

        private Boolean dataFontItalic;
        public Boolean DataFontItalic
        {
            get { return dataFontItalic; }
            set { dataFontItalic = value; }
        }

        private Boolean dataFontBold;
        public Boolean DataFontBold
        {
            get { return dataFontBold; }
            set { dataFontBold = value; }
        }

        /// <summary>
        /// Left is a plain double, and no check keeps it within ColumnHeaderWidth or any other
        /// bound.
        /// </summary>
        private Double left;
        public Double Left
        {
            get { return left; }
            set { left = value; }
        }

        private Boolean columnDataCenterHorizontal;
        public Boolean ColumnDataCenterHorizontal
        {
            get { return columnDataCenterHorizontal; }
            set { columnDataCenterHorizontal = value; }
        }

        private String replaceString;
        public String ReplaceString
        {
            get { return replaceString; }
            set { replaceString = value; }
        }

        private Int32 replaceFrom;
        public Int32 ReplaceFrom
        {
            get { return replaceFrom; }
            set { replaceFrom = value; }
        }
        #endregion

        #region header data      
        private String columnHeader;
        public String ColumnHeader
        {
            get { return columnHeader; }
            set { columnHeader = value; }
        }

        private Double columnHeaderWidth;
        public Double ColumnHeaderWidth
        {
            get { return columnHeaderWidth; }
            set { columnHeaderWidth = value; }
        }
        #endregion
        #region 界面属性
        /// <summary>
        /// The brush is a WPF object. Unless it is frozen, it may be used only on the thread that
        /// created it, which matters if this column is shared across threads.
        /// </summary>
        private SolidColorBrush brushDataColor;
        public SolidColorBrush BrushDataColor
        {
            get { return brushDataColor; }
            set { brushDataColor = value; }
        }
        #endregion
    }
    /// <summary>
    /// HouseColumn has the same data and header properties as CustomerColumn but no brush, so its
    /// color exists here only as the DataColor string.
    /// </summary>
    public class HouseColumn
    {
        #region 数据属性

        private String fieldName;
        public String FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        private String dataColor;
        public String DataColor
        {
            get { return dataColor; }
            set { dataColor = value; }
        }

        private String dataFontName;
        public String DataFontName
        {
            get { return dataFontName; }
            set { dataFontName = value; }
        }

        private Double dataFontSize;
        public Double DataFontSize
        {
            get { return dataFontSize; }
            set { dataFontSize = value; }
        }

        private Boolean dataFontItalic;
        public Boolean DataFontItalic
        {
            get { return dataFontItalic; }
            set { dataFontItalic = value; }
        }

        private Boolean dataFontBold;
        public Boolean DataFontBold
        {
            get { return dataFontBold; }
            set { dataFontBold = value; }
        }

        private Double left;
        public Double Left
        {
            get { return left; }
            set { left = value; }
        }

        private Boolean columnDataCenterHorizontal;
        public Boolean ColumnDataCenterHorizontal
        {
            get { return columnDataCenterHorizontal; }
            set { columnDataCenterHorizontal = value; }
        }

        private String replaceString;
        public String ReplaceString
        {
            get { return replaceString; }
            set { replaceString = value; }
        }

        private Int32 replaceFrom;
        public Int32 ReplaceFrom
        {
            get { return replaceFrom; }
            set { replaceFrom = value; }
        }
        #endregion

        #region header data      
        /// <summary>
        /// Header text and width are independent of the data fields above, and they default to a
        /// null header and a zero width.
        /// </summary>
        private String columnHeader;
        public String ColumnHeader
        {
            get { return columnHeader; }
            set { columnHeader = value; }
        }

        private Double columnHeaderWidth;
        public Double ColumnHeaderWidth
        {
            get { return columnHeaderWidth; }
            set { columnHeaderWidth = value; }
        }
        #endregion
    }
}
