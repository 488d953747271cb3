/*
 * Holds GUID strings as public constants, split by comment headers into two groups. Because they
 * are const, their values are compiled into every referencing assembly, so changing one requires
 * rebuilding those callers. Each value uses the hyphenated 8-4-4-4-12 form without braces, which
 * Guid parsing accepts.
 */
namespace wFormPowerTools
{
    // standard Microsoft apps and MS app fetch GUIDs
    public class stdGuids
    {
        //standard Microsoft apps
        //------------------------
        public const string Microsoft_Themes = "165705CD-200B-4b23-961D-E3F66F844514";

        public const string Microsoft_Sounds = "92F34415-4D78-4430-9933-D2DEEA0C9D3D";

        public const string Microsoft_FlightMode = "1DEF9B7D-2322-40eb-A007-16A75D5CDA62";

        public const string Microsoft_Accessibility = "C5A90F1C-112F-43d3-8C80-C5D1746F3B68";

        public const string Microsoft_WiFi = "291A7CF3-48C4-4319-A6F6-E4BABFCCB8E8";

        public const string Microsoft_Bluetooth = "BFBBBF37-35E3-447b-BE65-DFC149EF614F";

        public const string Microsoft_Location = "41954AAF-E1C4-4b81-A5EC-A5C8961FE34C";

        public const string Microsoft_CellularConn = "FD427838-F373-40a3-9FEC-76C6CFFAFC04";

        public const string Microsoft_Accounts = "87F5E764-4AB3-4664-B2A3-BE00A2E8AF4A";

        public const string Microsoft_Brightness = "B7AFEE4D-7738-48df-8CA4-588D14AE256B";

        public const string Microsoft_TouchKeyboard = "071692BE-EC17-463e-94C7-64FB874A6180";

        public const string Microsoft_Regional = "E37398A2-CEAD-423c-9EC2-F43251C0B2CE";

        public const string Microsoft_DateTime = "9CB05CAE-D2CF-4409-8E64-352DD8F6FDE2";

        public const string Microsoft_PhoneLock = "37966764-79C8-4090-A8CF-FB65D638E529";

        public const string Microsoft_Updates = "C956380A-087F-4548-A5F6-CEF3616A55DA";

        public const string Microsoft_About = "9DAD8821-3F8C-474f-AB2B-D120BA03AFDC";

        public const string Microsoft_Speech = "7D878951-E418-46a3-AF6B-DCB45CD375B9";

        public const string Microsoft_Contacts = "2D267C1E-C53A-4718-8032-FAC545DDDF8C";

        public const string Microsoft_Photos = "864AAEB9-9419-40f9-BA88-03E986859450";

        public const string Microsoft_Messaging = "D651D70D-B141-4d71-8FFB-1004C24FB12B";

        public const string Microsoft_Phone = "83171528-D3B9-49b6-BC05-BBB3B4B25460";

        public const string Microsoft_IE = "A7DD1D7D-C7CA-4566-A5E7-015C7940276E";

        public const string Microsoft_Maps = "21EF1D0A-5EBE-4056-9622-2D9615C967E1";

        public const string Microsoft_Search = "90A593C1-F945-4bf7-AB56-A999E425F16F";

        public const string Microsoft_OfficeMobile = "5962CFCF-8008-4d55-B048-BDCDD7A90EAB";

        public const string Microsoft_Games = "B193A538-115B-4789-93D1-F3981B9D7B11";

        /// <summary>
        /// Unlike most values in this group, this one is all lower case. Guid parsing ignores case,
        /// but ordinal string comparison with == or Equals does not, so comparisons against
        /// device-reported strings should go through Guid or a case-insensitive comparer.
        /// </summary>
        public const string Microsoft_Radio = "18916419-df98-4042-bb27-6ae39dbc3310";

        public const string Microsoft_FindMyPhone = "1691B767-686D-4934-A844-C0057C6024A0";

        public const string Microsoft_Feedback = "BF0D001A-1988-4cf3-81E1-16A1CCAB5DA3";

        public const string Microsoft_Marketplace = "1D36BBB8-9EEE-4e30-A72B-77ED9CFF11D1";

        public const string Microsoft_BatterySaver = "F49426E4-5DC9-460e-8A85-B578B5D11387";

        public const string Microsoft_BGServices = "483611F8-92D9-42d3-B5FA-B7252696F66A";


        //MS app fetch GUIDs
        //------------------
        public const string SMS_Backup = "09125ea9-95de-469a-aedc-22e35389ab0a";

        /// <summary>
        /// Like SMS_Backup above, this value is lower case and belongs to the second group, so the
        /// same case rule applies when it is compared as a string.
        /// </summary>
        public const string JalvoZa = "bc4f319a-9a9a-df11-a490-00237de2db9e";
    }
}
