/*
 * Probes reachability with a HEAD request, counting a 200 or a 301/302 with a Location header as
 * reachable; any other result, including an exception, reads as unreachable.
 */
using System;
using System.Threading.Tasks;
using System.Net;

namespace Steam_Desktop_Authenticator
{
    public class SteamNetClient
    {
        public static async Task<bool> CheckSteamCommunityNetwork()
        {
            return await CheckUrlAccessibility("https://steamcommunity.com/sharedfiles/ajaxgetvotes/");
        }

        public static async Task<bool> CheckUrlAccessibility(string url) {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                // Redirects are not followed, so a 302 reaches the status check below instead of
                // being replaced by the target's response.
                request.AllowAutoRedirect = false;

                using (HttpWebResponse response = (HttpWebResponse)await request.GetResponseAsync())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                        return true;
                    else if ((response.StatusCode == HttpStatusCode.Found || 
                        response.StatusCode == HttpStatusCode.Moved) &&
                        !String.IsNullOrEmpty(response.Headers["Location"]))
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception) {
                // Failures such as DNS errors, timeouts or error statuses that the request throws
                // on all yield false rather than propagating.
                return false;
            }
        }
    }
}
