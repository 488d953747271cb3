/*
 * Name attribute values that ExtractSMS matches on Property elements when reading an original
 * backup file.
 */
namespace SMSMan
{
    public class consts
    {
        //Backup File Constants
        public const string PHONE_NUMBER_FIELD = "0x3003001f";
        /// <summary>
        /// A message without this property is skipped.
        /// </summary>
        public const string CONTENT_FIELD = "0x37001f";
        public const string DIRECTION_FIELD = "0xe070003";
        /// <summary>
        /// Its value is read as a hex file time; a message lacking it is skipped.
        /// </summary>
        public const string TIME_FIELD = "0x550040";
               
    }
}
