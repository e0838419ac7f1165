using System.Net;

namespace DORLATO.Utils.Net
{
    public static class HttpWebRequestExtensions
    {
        public static void ForbidCaching(this HttpWebRequest request)
        {
            request.Headers["Pragma"] = "no-cache";
            request.Headers["Cache-Control"] = "no-cache";
        }
    }
}
