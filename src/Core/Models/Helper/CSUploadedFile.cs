namespace talretra.cs.core.net.Models.Helper
{
    /// <summary>
    /// A file that script uploaded: its name and where it now is in the bucket.
    /// </summary>
    public class CSUploadedFile
    {
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
