/*
 * Holds a base address and a path base as settable static strings.
 */
namespace talretra.cs.client.blazor.wasm.aspnetcore.net
{
    public static class CSClientBlazorWasmStatic
    {
        public static string BaseAddress { set; get; }
        public static string PathBase { set; get; }
    }
}
