namespace SMSMan
{
    /// <summary>
    /// Hex property tags looked up on Property elements in the backup XML.
    /// </summary>
    public class consts
    {
        /* Property names used when parsing a phone backup file.
         * This is potentially only the base for parsing other
         * backup files. */
        public const string PHONE_NUMBER_FIELD = "0x3003001f";
        public const string CONENT_FIELD = "0x37001f";
        public const string DIRECTION_FIELD = "0xe070003";
        public const string TIME_FIELD = "0x550040";
    }
}
