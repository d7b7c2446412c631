/*
 * Holds one text item's content, font settings, color, rotation angle, position and direction as
 * plain auto-properties with no checks or behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Lorlelor
{
    public class TextData
    {
        public int TextID
        {
            get;
            set;
        }

        public string Content
        {
            get;
            set;
        }

        public string FontName
        {
            get;
            set;
        }

        public double FontSize
        {
            get;
            set;
        }

        public bool FontItalic
        {
            get;
            set;
        }

        public bool FontBold
        {
            get;
            set;
        }

        /// <summary>
        /// Color is kept as a string; nothing here checks that it names a valid color.
        /// </summary>
        public string Color
        {
            get;
            set;
        }



        public double Angle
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

        public int Direction
        {
            get;
            set;
        }


        /// <summary>
        /// Stored apart from Direction; setting one does not change the other.
        /// </summary>
        public string DirectionText
        {
            get;
            set;
        }


    }
}
