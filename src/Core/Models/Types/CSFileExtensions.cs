namespace talretra.cs.core.net.Models.Types
{
    public static class CSFileExtensions
    {
        /// <summary>
        /// The extension of an HLS playlist, the files sent for conversion.
        /// </summary>
        public const string m3u8 = ".m3u8";
    }
}
