/*
 * An empty class whose Execute method does nothing.
 */
namespace talretra.cs.client.blazor.wasm.aspnetcore.net
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
