/*
 * Supplies an access token for the admin API and keeps the access token, refresh token and UTC
 * expiry in the application's persisted settings. GetAccessTokenAsync is the entry point. It
 * returns the cached token while more than two minutes of its life remain. Otherwise it tries a
 * refresh-token grant, and if there is no refresh token or that grant fails, it falls back to a
 * client-credentials grant. Both grants post a form to the same token endpoint and turn expires_in
 * seconds into an absolute UTC time. SaveTokens then writes the result back and saves it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using ikas_entegrasyon;

namespace ikas_entegrasyon
{
    public class dal_ikas
    {
        public class IkasTokenManager
        {
            /// <summary>
            /// Credentials are read from settings when the manager is constructed, so a later
            /// change to the settings only takes effect in a new instance.
            /// </summary>
            private string clientId = Properties.Settings.Default.clientId;
            private string clientSecret = Properties.Settings.Default.clientSecret;
            private string tokenUrl = Properties.Settings.Default.ikasApiUrl + "/api/admin/oauth/token";

            //1- Client id ve client secret ile yeni bir access token oluşturma.
            //2- Refresh token ile yeni access token alma.
            //3- Token yenileme (refresh token ile).

            private static readonly HttpClient client = new HttpClient();
            /// <summary>
            /// The order is cache check, then refresh, then a full credentials request. Only a
            /// failure in that last step reaches the caller as an exception.
            /// </summary>
            public async Task<string> GetAccessTokenAsync()
            {
                //1- Token şu anda geçerli ise onu dön.
                string accessToken = Properties.Settings.Default.accessToken;
                string refreshToken = Properties.Settings.Default.refreshToken;
                DateTime expiresAt = Properties.Settings.Default.tokenExpiresAt;

                // Example: an expires_in of 3600 saved at 10:00 UTC gives an expiry of 11:00, so
                // the cached token is reused until 10:58. The two-minute margin stops a token from
                // lapsing partway through a request. An empty token skips the cache even when the
                // expiry is still in the future.
                if (!string.IsNullOrEmpty(accessToken) && DateTime.UtcNow < expiresAt.AddMinutes(-2))
                {
                    Console.WriteLine("✅ Token geçerli, mevcut token kullanılacak.");
                    return accessToken;
                }

                //2- Eğer refresh token varsa → onu kullanarak yenile.
                if (!string.IsNullOrEmpty(refreshToken))
                {
                    try
                    {
                        Console.WriteLine("🔁 Refresh token ile yenileme deneniyor...");
                        var refreshed = await RefreshTokenAsync(refreshToken);
                        // The stored refresh token is saved back unchanged, because
                        // RefreshTokenAsync reads no new one from the response.
                        SaveTokens(refreshed.accessToken, refreshToken, refreshed.expiresAt);
                        Console.WriteLine("✅ Token refresh ile yenilendi.");
                        return refreshed.accessToken;
                    }
                    catch (Exception ex)
                    {
                        // Any error here, such as a network failure, a non-success status or an
                        // unparsable body, is only logged, and control falls through to requesting
                        // a new token.
                        Console.WriteLine("⚠️ Refresh başarısız: " + ex.Message);
                    }
                }
               
                //3- Yeni token al.
                Console.WriteLine("🔐 Yeni token oluşturuluyor...");
                var created = await CreateTokenAsync();
                // Passing null leaves the saved refresh token as it was, because the
                // client-credentials response is not read for one.
                SaveTokens(created.accessToken, null, created.expiresAt);
                Console.WriteLine("✅ Yeni token alındı.");
                return created.accessToken;
            }

            /// <summary>
            /// Throws with the response body when the status is not successful. A body without
            /// expires_in also throws, because a missing dynamic value cannot be converted to int.
            /// </summary>
            private async Task<(string accessToken, DateTime expiresAt)> CreateTokenAsync()
            {
                var form = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("grant_type", "client_credentials"),
                    new KeyValuePair<string, string>("client_id", clientId),
                    new KeyValuePair<string, string>("client_secret", clientSecret)
                });

                var response = await client.PostAsync(tokenUrl, form);
                var result = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    throw new Exception("Token oluşturulamadı: " + result);

                dynamic data = JsonConvert.DeserializeObject(result);
                string token = data.access_token;
                int expiresIn = data.expires_in;
                DateTime expiresAt = DateTime.UtcNow.AddSeconds(expiresIn);

                return (token, expiresAt);
            }
            /// <summary>
            /// Sends the refresh token together with the client credentials to the same endpoint
            /// and parses the reply exactly as CreateTokenAsync does. GetAccessTokenAsync catches
            /// any exception thrown here.
            /// </summary>
            private async Task<(string accessToken, DateTime expiresAt)> RefreshTokenAsync(string refreshToken)
            {
                var form = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("grant_type", "refresh_token"),
                    new KeyValuePair<string, string>("refresh_token", refreshToken),
                    new KeyValuePair<string, string>("client_id", clientId),
                    new KeyValuePair<string, string>("client_secret", clientSecret)
                });

                var response = await client.PostAsync(tokenUrl, form);
                var result = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    throw new Exception("Token yenileme hatası: " + result);

                dynamic data = JsonConvert.DeserializeObject(result);
                string token = data.access_token;
                int expiresIn = data.expires_in;
                DateTime expiresAt = DateTime.UtcNow.AddSeconds(expiresIn);

                return (token, expiresAt);
            }
            /// <summary>
            /// All three values are set first and then persisted by a single Save call.
            /// </summary>
            private void SaveTokens(string accessToken, string refreshToken, DateTime expiresAt)
            {
                Properties.Settings.Default.accessToken = accessToken;
                if (refreshToken != null) Properties.Settings.Default.refreshToken = refreshToken;
                Properties.Settings.Default.tokenExpiresAt = expiresAt;
                Properties.Settings.Default.Save();
            }
        }
    }
}
