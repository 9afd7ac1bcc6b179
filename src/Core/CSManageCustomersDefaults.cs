namespace talretra.cs.core.net
{
    /// <summary>
    /// The customers API's routes and query names.
    /// </summary>
    public static class CSManageCustomersDefaults
    {
        /// <summary>
        /// Takes a CSTransmuxingRequest and starts the conversion of its Urls.
        /// </summary>
        public const string RunMediaConvertUrl = "api/ManageCustomers/RunMediaConvert";
        /// <summary>
        /// Answers a time-limited link to an object of the bucket named in braces.
        /// </summary>
        public const string GetBucketStringFormatUrl = "api/ManageCustomers/Buckets/{bucketName}/PrivateUrl";
        public const string objectKeyQuery = "objectKey";
        public const string durationUnitsQuery = "durationUnits";
        public const string durationNumberQuery = "durationNumber";

        /// <summary>
        /// The units a link's lifetime is counted in; the API is sent their numbers.
        /// </summary>
        public enum eGetDurationUnits
        {
            Seconds,
            Minutes,
            Hours,
            Days
        }
    }
}
