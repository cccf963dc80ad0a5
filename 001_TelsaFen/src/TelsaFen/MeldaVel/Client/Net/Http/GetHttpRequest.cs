/*
 * A concrete request that uses GET and otherwise keeps the base defaults.
 */
namespace TelsaFen.MeldaVel.Client.Net.Http
{
    public class GetHttpRequest : BaseHttpRequest
    {
        public GetHttpRequest() { }

        protected override string Method
        {
            get { return Methods.Get; }
        }
    }
}
