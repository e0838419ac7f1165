/*
 * Sets the same no-cache headers as the HttpWebRequest extension, on a WebClient's header
 * collection.
 */
using System.Net;

namespace DORLATO.Utils.Net
{
    public static class WebClientExtensions
    {
        public static void ForbidCaching(this WebClient client)
        {
            client.Headers["Pragma"] = "no-cache";
            client.Headers["Cache-Control"] = "no-cache";
        }
    }
}
