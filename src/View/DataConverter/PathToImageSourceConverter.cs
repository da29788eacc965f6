namespace KeyMissionUtility.View.DataConverter
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// A PathToImageSourceConverter class.
    /// </summary>
    public class PathToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Convert value.
        /// </summary>
        /// <param name="value">An argument of type object.</param>
        /// <param name="targetType">An argument of type Type.</param>
        /// <param name="parameter">An argument of type object.</param>
        /// <param name="culture">An argument of type CultureInfo.</param>
        /// <returns>An argument of type object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty input yields an empty BitmapImage rather than null.
            if (value == null || string.IsNullOrEmpty((string)value))
            {
                return new BitmapImage();
            }            

            var uri = new Uri((string)value, UriKind.RelativeOrAbsolute);

            // Drive paths parse as absolute file URIs, so they take this branch and are read from
            // disk through LocalPath.
            if (uri.IsAbsoluteUri)
            {
                var bitmap = new BitmapImage();
                try
                {
                    // The image is loaded into memory so that the file is not locked and can be deleted.
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;                   
                    bitmap.StreamSource = new MemoryStream(File.ReadAllBytes(uri.LocalPath));
                    bitmap.EndInit();
                    // Freezing makes the bitmap read-only and usable from other threads.
                    bitmap.Freeze();
                    return bitmap;                    
                }
                catch (Exception e)
                {
                    // A missing or unreadable file writes its message to the console and shows no
                    // image.
                    System.Console.WriteLine(e.Message);
                    return null;
                }
            }
            else
            {
                // Relative paths go straight to BitmapImage, without the in-memory copy made
                // above.
                return new BitmapImage(new Uri((string)value, UriKind.RelativeOrAbsolute));
            }            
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
