/*
 * Issues and checks signed access tokens for POS terminals. DecryptAndCheck recomputes the
 * signature over the decoded payload, compares its base64 form, and returns a TerminalAccessToken
 * only while the expiry is still in the future.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using jalneLio.Common;

namespace braratroBiz.Auth.Security
{
    /// <summary>
    /// Token = base64(expiry ticks + "|" + terminal id) + "." + base64(HMAC-SHA256 of that payload).
    /// The key is made anew for each instance, so tokens do not outlive the process.
    /// </summary>
    public class AccessTokenService : IAccessTokenService<IAccessTokenData, IAccessToken>
    {
        private static readonly TimeSpan Lifetime = TimeSpan.FromHours(24);
        private readonly byte[] key = new byte[32];

        public AccessTokenService()
        {
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(key);
        }

        public string Encrypt(IAccessTokenData data)
        {
            var expiresOn = SystemTime.UtcNow.Add(Lifetime);
            // Ticks are written in invariant culture so they parse back; for example, the payload
            // '1000|T1' carries expiry ticks 1000 and terminal id T1.
            var payload = Encoding.UTF8.GetBytes(expiresOn.Ticks.ToString(CultureInfo.InvariantCulture) + "|" + data.TerminalId);
            return Convert.ToBase64String(payload) + "." + Convert.ToBase64String(Sign(payload));
        }

        public IAccessToken DecryptAndCheck(string token)
        {
            // Base64 text contains no dots, so a well-formed token splits into exactly two parts;
            // null, empty and other shapes give null.
            var parts = token?.Split('.');
            if (parts == null || parts.Length != 2)
                return null;
            try
            {
                var payload = Convert.FromBase64String(parts[0]);
                if (Convert.ToBase64String(Sign(payload)) != parts[1])
                    return null;
                var text = Encoding.UTF8.GetString(payload);
                var separator = text.IndexOf('|');
                var expiresOn = new DateTime(long.Parse(text.Substring(0, separator), CultureInfo.InvariantCulture), DateTimeKind.Utc);
                // The terminal id is everything after the first '|'; a token whose expiry equals
                // the current time already counts as expired.
                return expiresOn > SystemTime.UtcNow ? new TerminalAccessToken(text.Substring(separator + 1), expiresOn) : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private byte[] Sign(byte[] payload)
        {
            using (var hmac = new HMACSHA256(key))
                return hmac.ComputeHash(payload);
        }
    }
}
