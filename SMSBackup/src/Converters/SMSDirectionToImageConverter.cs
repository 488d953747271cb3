/*
 * Chooses the icon for a message's direction. Receive maps to the receive image, and every other
 * SMSDirection value maps to the send image. The two bitmaps are static, so all bindings share one
 * instance of each. Only one-way binding is possible, because converting back throws.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using SMSBackup.Core;

namespace SMSBackup.Converters
{
    public class SMSDirectionToImageConverter : IValueConverter
    {
        private static ImageSource imageSend = new BitmapImage(new Uri("msg_send.png", UriKind.Relative));

        private static ImageSource imageReceive = new BitmapImage(new Uri("msg_receive.png", UriKind.Relative));

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or is not an SMSDirection.
            var direction = (SMSDirection)value;

            if (direction == SMSDirection.Receive)
            {
                return imageReceive;
            }
            else
            {
                return imageSend;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
