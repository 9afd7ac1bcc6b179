using System.Collections.Generic;

namespace talretra.cs.core.net.Models.Helper
{
    /// <summary>
    /// Asks the customers API to convert the files at Urls, in the bucket these credentials reach.
    /// </summary>
    public class CSTransmuxingRequest
    {
        public List<string> Urls { get; set; }
        public string AccessKeyId { get; set; }
        public string SecretAccessKey { get; set; }
        public string bucketName { get; set; }
    }
}
