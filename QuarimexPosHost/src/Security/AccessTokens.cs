/*
 * Declares the token contracts: the data a terminal token is issued from, the checked token with
 * its expiry and terminal id, and a generic service that turns data into a token string and back.
 * It also provides the terminal-specific implementations of the data and the token.
 */
using System;

namespace braratroBiz.Auth.Security
{
    public interface IAccessTokenData
    {
        string TerminalId { get; }
    }

    public interface IAccessToken
    {
        DateTime ExpiresOn { get; }
    }

    public interface ITerminalAccessToken : IAccessToken
    {
        string TerminalId { get; }
    }

    public interface IAccessTokenService<TData, TToken>
    {
        string Encrypt(TData data);

        /// <summary>The token's content, or null when the token is empty, forged or expired.</summary>
        TToken DecryptAndCheck(string token);
    }

    public class TerminalAccessTokenData : IAccessTokenData
    {
        public TerminalAccessTokenData(string terminalId)
        {
            TerminalId = terminalId;
        }

        public string TerminalId { get; }
    }

    /// <summary>
    /// Result of a successful check, built by AccessTokenService.DecryptAndCheck.
    /// </summary>
    public class TerminalAccessToken : ITerminalAccessToken
    {
        public TerminalAccessToken(string terminalId, DateTime expiresOn)
        {
            TerminalId = terminalId;
            ExpiresOn = expiresOn;
        }

        public string TerminalId { get; }
        public DateTime ExpiresOn { get; }
    }
}
