/*
 * Holds a second pair of token routines that neither read nor write the cached tokens in settings.
 * GetIkasAccessTokenAsync makes a client-credentials request with the credentials from settings
 * and hands back the raw JSON reply for the caller to parse. EnsureAccessTokenAsync takes a token,
 * refresh token and expiry from the caller. It returns them unchanged while more than two minutes
 * remain, and otherwise posts the refresh token as JSON to a separate refresh endpoint. The caller
 * has to store whatever it returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
namespace ikas_entegrasyon
{
    public class IkasApiClient
    {
        /// <summary>
        /// Shared across calls. The refresh request below uses an absolute URL, which takes
        /// precedence over this BaseAddress.
        /// </summary>
        public static HttpClient httpClient = new HttpClient
        {
            BaseAddress = new Uri(Properties.Settings.Default.ikasApiUrl + "/api/v2/admin/graphql")
        };
        public async Task<cs_metodDonen> GetIkasAccessTokenAsync()
        {
            var md = new cs_metodDonen();

            // A new client is created and disposed on every call, separate from the shared
            // httpClient field.
            using (var client = new HttpClient())
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, Properties.Settings.Default.ikasApiUrl + "/api/admin/oauth/token"))
                {
                    request.Headers.Add("Accept", "application/json");

                    var collection = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("grant_type", "client_credentials"),
                        new KeyValuePair<string, string>("client_id", Properties.Settings.Default.clientId),
                        new KeyValuePair<string, string>("client_secret", Properties.Settings.Default.clientSecret)
                    };

                    request.Content = new FormUrlEncodedContent(collection);

                    using (var response = await client.SendAsync(request))
                    {
                        // A non-success status throws HttpRequestException, so the method never
                        // returns with durum false. Callers get either the raw body with durum
                        // true or an exception.
                        response.EnsureSuccessStatusCode();
                        md.deger = await response.Content.ReadAsStringAsync();
                        md.durum = true;
                        return md;
                    }
                }
            }
        }
        /// <summary>
        /// Nothing is saved here, so the caller must keep the returned triple and pass it back on
        /// the next call. Unlike GetAccessTokenAsync, this check does not look at whether
        /// accessToken is empty.
        /// </summary>
        public async Task<(string accessToken, string refreshToken, DateTime expiresAt)>
       EnsureAccessTokenAsync(string accessToken, string refreshToken, DateTime expiresAt)
        {
            //// 1. Eğer hala geçerliyse
            if (DateTime.UtcNow < expiresAt.AddMinutes(-2))
            {
                Console.WriteLine("✅ Token hala geçerli.");
                return (accessToken, refreshToken, expiresAt);
            }

            ////2.Yenileme endpointine request at
            Console.WriteLine("🔁 Token süresi doldu, yenileniyor...");

            string url = Properties.Settings.Default.ikasApiUrl + "/api/v1/admin/auth/refresh-token";
            // Only the refresh token goes into the JSON body; no client credentials are sent to
            // this endpoint.
            var payload = new { refresh_token = refreshToken };
            string json = JsonConvert.SerializeObject(payload);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync(url, content);
            string result = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                // Unlike GetAccessTokenAsync, there is no fallback to a new client-credentials
                // token; the failure goes straight to the caller.
                throw new Exception($"❌ Token yenileme hatası ({response.StatusCode}): {result}");
            }

            dynamic data = JsonConvert.DeserializeObject(result);
            string newAccessToken = data.access_token;
            // If the reply has no refresh_token, the returned refresh token is null.
            string newRefreshToken = data.refresh_token;
            int expiresIn = data.expires_in;
            DateTime newExpiresAt = DateTime.UtcNow.AddSeconds(expiresIn);

            // Integer division truncates the minutes: an expires_in of 3600 logs 60, and 150 logs
            // 2.
            Console.WriteLine($"✅ Token yenilendi, {expiresIn / 60} dakika geçerli.");

            ////3.Geri dön
            return (newAccessToken, newRefreshToken, newExpiresAt);
        }

    }
}
