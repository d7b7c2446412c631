/*
 * Two plain property bags hold a column condition: an ordering number, a relation given as both an
 * int code and a name, a customer column given by index, ID and name, and a string value, with
 * ColumnPreset adding an integer range.
 */
namespace Lorlelor
{
    /// <summary>
    /// The setters store whatever they are given, and nothing ties the relation code to its name or
    /// a column's index, ID and name to each other, so callers keep them consistent; unset ints
    /// read 0 and unset strings read null.
    /// </summary>
    public class Filter
    {
        private int filterOrder;
        private int relation;
        private string relationName;
        private int customerColumnIndex;
        private int customerColumnId;
        private string customerColumnName;
        private string value;
        public int FilterOrder
        {
            get { return filterOrder; }
            set { filterOrder = value; }
        }

        public int Relation
        {
            get { return relation; }
            set { relation = value; }
        }
        public string RelationName
        {
            get { return relationName; }
            set { relationName = value; }
        }

        public int CustomerColumnIndex
        {
            get { return customerColumnIndex; }
            set { customerColumnIndex = value; }
        }

        public int CustomerColumnID
        {
            get { return customerColumnId; }
            set { customerColumnId = value; }
        }

        public string CustomerColumnName
        {
            get { return customerColumnName; }
            set { customerColumnName = value; }
        }
        public string Value
        {
            get { return this.value; }
            // Inside a setter the bare name value is the incoming argument, so this. is what
            // reaches the field; writing value = value would leave the field unchanged.
            set { this.value = value; }
        }
    }

    /// <summary>
    /// Carries the same fields as Filter, with PreDefOrder in place of FilterOrder plus a range,
    /// but shares no base type with it, so code handling both must treat each class separately.
    /// </summary>
    public class ColumnPreset
   {
        private int preDefOrder;
        private int relation;
        private string relationName;
        private int customerColumnIndex;
        private int customerColumnId;
        private string customerColumnName;
        private string value;
        private int rangeStart;
        private int rangeEnd;
        public int PreDefOrder {
          get { return preDefOrder; }
          set { preDefOrder = value; }
        }

        public int Relation {
          get { return relation; }
          set { relation = value; }
        }
        public string RelationName {
          get { return relationName; }
          set { relationName = value; }
        }

        public int CustomerColumnIndex {
          get { return customerColumnIndex; }
          set { customerColumnIndex = value; }
        }

        public int CustomerColumnID {
          get { return customerColumnId; }
          set { customerColumnId = value; }
        }

        public string CustomerColumnName {
          get { return customerColumnName; }
          set { customerColumnName = value; }
        }
        public string Value {
          get { return this.value; }
          // As in Filter, this. selects the field over the setter's implicit argument.
          set { this.value = value; }
        }
        /// <summary>
        /// No check relates RangeStart to RangeEnd, so a start above the end is stored as given;
        /// both default to 0.
        /// </summary>
        public int RangeStart {
          get { return rangeStart; }
          set { rangeStart = value; }
        }

        public int RangeEnd {
          get { return rangeEnd; }
          set { rangeEnd = value; }
        }
    }

}
