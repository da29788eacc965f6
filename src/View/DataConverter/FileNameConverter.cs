namespace KeyMissionUtility.View.DataConverter
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Windows.Data;

    /// <summary>
    /// FileNameConverter class to convert filename.
    /// </summary>
    internal class FileNameConverter : IValueConverter
    {
        /// <summary>
        /// Convert value.
        /// </summary>
        /// <param name="value">An argument of type object.</param>
        /// <param name="targetType">An argument of type Type</param>
        /// <param name="parameter">An argument of type object.</param>
        /// <param name="culture">An argument of type CultureInfo.</param>
        /// <returns>Return of objects after convert.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a string; other types throw InvalidCastException.
            string path = (string)value;
            string extension = Path.GetExtension(path);
            string file = string.Empty;
            string fileName = Path.GetFileNameWithoutExtension(path);

            // Names longer than 7 Shift_JIS bytes are shortened to up to 3 bytes from the front,
            // "..", and up to 2 bytes from the end, with the extension kept. For example
            // "abcdefghij.txt" becomes "abc..ij.txt". The directory part is always dropped.
            if (Encoding.GetEncoding("shift_jis").GetByteCount(fileName) > 7)
            {
                string front = string.Empty;
                string last = string.Empty;
                int getLength = 0;
                for (int i = 0; i < fileName.Length; i++)
                {
                    int size = Encoding.GetEncoding("shift_jis").GetByteCount(fileName[i].ToString());
                    getLength += size;
                    // A double-byte character counts 2, so the front holds at most three
                    // single-byte characters, or one double-byte and one single-byte character.
                    if (getLength < 4)
                    {
                        front += fileName[i].ToString();
                    }
                }

                // The tail is collected from the end backwards and reversed below.
                getLength = 0;
                for (int i = fileName.Length - 1; i >= 0; i--)
                {
                    int size = Encoding.GetEncoding("shift_jis").GetByteCount(fileName[i].ToString());
                    getLength += size;
                    if (getLength <= 2)
                    {
                        last += fileName[i].ToString();
                    }
                }

                char[] charArray = last.ToCharArray();
                Array.Reverse(charArray);
                last = new string(charArray);
                file = front + ".." + last + extension;
            }
            else
            {
                file = fileName + extension;
            }            

            return string.Format("{0}", file);
        }

        /// <summary>
        /// ConvertBack method.
        /// </summary>
        /// <param name="value">An argument of type object.</param>
        /// <param name="targetType">An argument of type Type.</param>
        /// <param name="parameter">An argument of type object.</param>
        /// <param name="culture">An argument of type CultureInfo.</param>
        /// <returns>An argument of type object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
