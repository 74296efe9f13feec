/*
 * Returns a MaxDateTime string and a Trancing string together as one response.
 */
namespace CybeLix
{
    public class GetAllPOSTrancingResponse
    {
        public string MaxDateTime { get; set; }
        public string Trancing { get; set; }
    }
}
