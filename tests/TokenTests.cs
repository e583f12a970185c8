using System;
using System.Net.Http;
using System.Threading.Tasks;
using ikas_entegrasyon.Properties;
using Newtonsoft.Json.Linq;
using Xunit;
using static ikas_entegrasyon.dal_ikas;

namespace ikas_entegrasyon.Tests
{
    public class TokenTests : IClassFixture<StandIns>
    {
        public TokenTests(StandIns standIns) { }

        /// <summary>
        /// deger holds the raw JSON text of the token reply.
        /// </summary>
        private static async Task<JObject> NewTokens() => JObject.Parse((await new IkasApiClient().GetIkasAccessTokenAsync()).deger);

        [Fact]
        public async Task GetIkasAccessToken_returns_the_reply_and_throws_when_refused()
        {
            cs_metodDonen md = await new IkasApiClient().GetIkasAccessTokenAsync();
            Assert.True(md.durum);
            Assert.False(string.IsNullOrEmpty((string)JObject.Parse(md.deger)["access_token"]));

            string secret = Settings.Default.clientSecret;
            Settings.Default["clientSecret"] = "yanlis";
            try { await Assert.ThrowsAsync<HttpRequestException>(() => new IkasApiClient().GetIkasAccessTokenAsync()); }
            finally { Settings.Default["clientSecret"] = secret; }
        }

        [Fact]
        public async Task EnsureAccessToken_keeps_a_valid_token_refreshes_an_expiring_one_and_throws_when_refused()
        {
            var client = new IkasApiClient();
            DateTime later = DateTime.UtcNow.AddMinutes(10);
            // With ten minutes left, the same three values come back unchanged.
            Assert.Equal(("a", "r", later), await client.EnsureAccessTokenAsync("a", "r", later));

            JObject tokens = await NewTokens();
            var renewed = await client.EnsureAccessTokenAsync("eski", (string)tokens["refresh_token"], DateTime.UtcNow.AddMinutes(1));
            Assert.NotEqual("eski", renewed.accessToken);
            Assert.Equal((string)tokens["refresh_token"], renewed.refreshToken);
            Assert.True(renewed.expiresAt > DateTime.UtcNow.AddHours(1));

            // An unknown refresh token gets 401 invalid_refresh_token, and both the status text
            // and the error code must appear in the message.
            var error = await Assert.ThrowsAsync<Exception>(() => client.EnsureAccessTokenAsync("eski", "bilinmeyen", DateTime.UtcNow));
            Assert.Contains("Unauthorized", error.Message);
            Assert.Contains("invalid_refresh_token", error.Message);
        }

        [Fact]
        public async Task GetAccessToken_uses_the_cache_then_the_refresh_token_then_new_credentials()
        {
            JObject tokens = await NewTokens();
            Settings.Default.accessToken = "onbellekteki";
            Settings.Default.refreshToken = (string)tokens["refresh_token"];
            Settings.Default.tokenExpiresAt = DateTime.UtcNow.AddMinutes(5);
            // Five minutes left is outside the renewal window, so the cached token comes back as
            // it is.
            Assert.Equal("onbellekteki", await new IkasTokenManager().GetAccessTokenAsync());

            // Within two minutes of expiry: renewed through the saved refresh token.
            Settings.Default.tokenExpiresAt = DateTime.UtcNow.AddMinutes(1);
            string refreshed = await new IkasTokenManager().GetAccessTokenAsync();
            Assert.NotEqual("onbellekteki", refreshed);
            // The renewed token and its expiry are written back to the settings.
            Assert.Equal(refreshed, Settings.Default.accessToken);
            Assert.Equal((string)tokens["refresh_token"], Settings.Default.refreshToken);
            Assert.True(Settings.Default.tokenExpiresAt > DateTime.UtcNow.AddHours(1));

            // A refused refresh falls back to a client-credentials token.
            Settings.Default.refreshToken = "bilinmeyen";
            Settings.Default.tokenExpiresAt = DateTime.UtcNow.AddMinutes(-5);
            // The token is already expired and the refresh is refused, so a client-credentials
            // token is fetched; the saved refresh token stays as it was.
            string created = await new IkasTokenManager().GetAccessTokenAsync();
            Assert.NotEqual(refreshed, created);
            Assert.Equal(created, Settings.Default.accessToken);
            Assert.Equal("bilinmeyen", Settings.Default.refreshToken);
        }
    }
}
