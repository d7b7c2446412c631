/*
 * Holds the display settings for a grid: row height, and the font family, size, weight and style
 * of its data. Each setter stores the value and then raises PropertyChanged with that property's
 * name, even when the value is unchanged, so anything bound to it can refresh. The constructor
 * sets a row height of 20, the KaiTi font family and a size of 12, and leaves weight and style at
 * their default values.
 */
using DevExpress.Xpf.Editors.Helpers;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
namespace Lorlelor
{
	public class MyDataBinding : INotifyPropertyChanged
	{
		/// <summary>
		/// Grid行高
		/// </summary>
		private double gridRowHeight;
		/// <summary>
		/// 字体名称
		/// </summary>
		private FontFamily gridDataFontFamily;
		/// <summary>
		/// 字体大小
		/// </summary>
		private double gridDataFontSize;
		/// <summary>
		/// 字体粗体样式
		/// </summary>
		private FontWeight gridDataFontWeight;
		/// <summary>
		/// 字体斜体样式
		/// </summary>
		private FontStyle gridDataFontStyle;
		/// <summary>
		/// Grid行高
		/// </summary>
		public double GridRowHeight
		{
			get
			{
				return gridRowHeight;
			}
			set
			{
				gridRowHeight = value;
				// The name passed must match the property name exactly, or bound listeners will
				// not pick up the change.
				OnPropertyChanged("GridRowHeight");
			}
		}
		/// <summary>
		/// 字体名称
		/// </summary>
		public FontFamily GridDataFontFamily
		{
			get
			{
				return gridDataFontFamily;
			}
			set
			{
				gridDataFontFamily = value;
				OnPropertyChanged( "GridDataFontFamily" );
			}
		}
		/// <summary>
		/// 字体大小
		/// </summary>
		public double GridDataFontSize
		{
			get
			{
				return gridDataFontSize;
			}
			set
			{
				gridDataFontSize = value;
				OnPropertyChanged( "GridDataFontSize" );
			}
		}
		/// <summary>
		/// 字体粗体样式
		/// </summary>
		public FontWeight GridDataFontWeight
		{
			get
			{
				return gridDataFontWeight;
			}
			set
			{
				gridDataFontWeight = value;
				OnPropertyChanged( "GridDataFontWeight" );
			}
		}
		/// <summary>
		/// 字体斜体样式
		/// </summary>
		public FontStyle GridDataFontStyle
		{
			get
			{
				return gridDataFontStyle;
			}
			set
			{
				gridDataFontStyle = value;
				OnPropertyChanged( "GridDataFontStyle" );
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		//增加操作事件到Grid交互，以便以后增加对其操作
		private void OnPropertyChanged( string PropertyName )
		{
			// Copying the delegate to a local first means a handler removed after the null check
			// cannot cause a null call.
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if( propertyChanged != null )
			{
				propertyChanged( this , new PropertyChangedEventArgs( PropertyName ) );
			}
		}

		/// <summary>
		/// Assigning the fields directly means no change events are raised during construction.
		/// </summary>
		public MyDataBinding()
		{
			gridRowHeight = 20;
			gridDataFontFamily = new FontFamily( "KaiTi" );
			gridDataFontSize = 12;
		}
	}
}
