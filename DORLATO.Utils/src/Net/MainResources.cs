/*
 * Holds integer error codes as constants. Web service codes are listed as given, and local codes
 * add small offsets to a private base to keep them apart.
 */
namespace DORLATO.Utils.Net
{
    public static class MainResources
    {
        public const int WS_ERROR_INTERNAL_ERROR = 5;
        public const int WS_ERROR_PROFIL_CLIENT_PROBLEM = 25;
        public const int WS_ERROR_MSISDN_NOT_AVAILABLE = 26;
        public const int WS_ERROR_NOT_AUTORIZED_APN = 8;
        public const int WS_ERROR_BAD_IP = 16;
        public const int WS_ERROR_TOKEN_NOT_VALID = 19;
        public const int WS_ERROR_ROAMING_OUT = 24;
        public const int WS_ERROR_EMPTY_BUNDLE_ID = 1100;
        public const int WS_ERROR_NOT_EXIST_BUNDLE_ID = 1101;
        public const int WS_ERROR_EMPTY_EPG_ID = 200;
        public const int WS_ERROR_NOT_SURBSCRIBE = 806;
        public const int WS_ERROR_TOKEN_CONTENT_NOT_PUBLISHED = 807;
        public const int WS_ERROR_UNAVAILABLE_CONTENT = 810;
        public const int WS_ERROR_UNAUTORIZED_CONTENT = 811;
        public const int WS_ERROR_UNAVAILABLE_CSA_CAT4 = 812;
        public const int WS_ERROR_DB_ACCESS_ERROR = 100;
        public const int WS_ERROR_MISSING_MSISDN = 101;
        public const int WS_ERROR_MALFORMED_MSISDN = 103;
        public const int WS_ERROR_NOT_PROVISIONNED_MSISDN = 102;

        /// <summary>
        /// The base of 100000 sits above the largest listed service code, 1101, so no derived code
        /// collides with one.
        /// </summary>
        private const int BASE_INTERNAL_ERROR = 100000;
        /// <summary>
        /// For example, NONETWORK is 100000 + 1 = 100001.
        /// </summary>
        public const int INTERNAL_ERROR_NONETWORK = BASE_INTERNAL_ERROR + 1;
        public const int INTERNAL_ERROR_NOWIFICREDENTIAL = BASE_INTERNAL_ERROR + 2;
        public const int INTERNAL_ERROR_NOVIDEO = BASE_INTERNAL_ERROR + 3;
        public const int INTERNAL_ERROR_NOHIGHSPEEDNETWORK = BASE_INTERNAL_ERROR + 4;
        /// <summary>
        /// Despite their WS_ERROR prefix, these three come from the private base, as 100005 to
        /// 100007.
        /// </summary>
        public const int WS_ERROR_WIFI_ACTIVATED = BASE_INTERNAL_ERROR + 5;
        public const int WS_ERROR_DEVICE_HOUR = BASE_INTERNAL_ERROR + 6;
        public const int WS_ERROR_ZUNE_ACTIVATED = BASE_INTERNAL_ERROR + 7;
    }
}
