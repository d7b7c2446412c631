namespace Lorlelor
{
    /// <summary>
    /// Plain holder for one shape item's settings, with no validation. ShapeType and ShapeTypeText
    /// are separate properties, and nothing here keeps them in step, so whoever sets one must
    /// update the other. Color and BorderColor are kept as strings rather than parsed colour values.
    /// </summary>
    public class ShapeData
    {
        public int ShapeID
        {
            get;
            set;
        }

        public int ShapeType
        {
            get;
            set;
        }

        public string ShapeTypeText
        {
            get;
            set;
        }

        public double Width
        {
            get;
            set;
        }

        public double Height
        {
            get;
            set;
        }

        public string Color
        {
            get;
            set;
        }

        public double BorderWidth
        {
            get;
            set;
        }

        public string BorderColor
        {
            get;
            set;
        }

        public double Left
        {
            get;
            set;
        }

        public double Top
        {
            get;
            set;
        }

        public double Angle
        {
            get;
            set;
        }
    }
}
