using System;
using System.Threading.Tasks;

namespace talretra.cs.client.blazor.wasm.aspnetcore.net.Models.Helper
{
    /// <summary>
    /// A value of a meeting that script needs; null when the meeting has none.
    /// </summary>
    public class CSAWSChimeMeetingValue<T> where T : class
    {
        readonly T value;
        readonly Func<string, T> fromFallback;

        /// <summary>
        /// fromFallback turns a caller's fallback into a value of this type.
        /// </summary>
        public CSAWSChimeMeetingValue(T value, Func<string, T> fromFallback)
        {
            this.value = value;
            this.fromFallback = fromFallback;
        }

        /// <summary>
        /// Gives the meeting's value, and the fallback only when the meeting has none.
        /// </summary>
        public ValueTask<T> getValueAsync(string fallback)
        {
            return new ValueTask<T>(value ?? fromFallback(fallback));
        }
    }
}
