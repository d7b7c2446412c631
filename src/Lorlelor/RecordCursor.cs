
namespace Lorlelor
{
	/// <summary>
	/// Holds the current record number for manual input; the setter stores any int, including
	/// negatives, without checks or notification.
	/// </summary>
	public class RecordCursor
	{
		/// <summary>
		/// 记录号
		/// </summary>
		private int recordIndex;
		/// <summary>
		/// 记录号
		/// </summary>
		public int RecordIndex
		{
			get
			{
				return recordIndex;
			}
			set
			{
				recordIndex = value;
			}
		}

	}
}
