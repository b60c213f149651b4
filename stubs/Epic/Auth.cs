// Stand-in for the Epic Online Services C# SDK's Auth interface (namespace
// Epic.OnlineServices.Auth): sign-in to the Epic account and the account's access token. Every
// sign-in kind succeeds with the one local account unless a test sets it to fail (LoginResults);
// an exchange code sign-in without a code fails.
using System.Collections.Generic;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.Auth
{
    public enum LoginCredentialType
    {
        ExchangeCode,
        PersistentAuth,
        AccountPortal
    }

    [System.Flags]
    public enum AuthScopeFlags
    {
        BasicProfile = 0x1
    }

    public class Credentials
    {
        public string Token { get; set; }
        public LoginCredentialType Type { get; set; }
    }

    public class LoginOptions
    {
        public Credentials Credentials { get; set; }
        public AuthScopeFlags ScopeFlags { get; set; }
    }

    public class LoginCallbackInfo
    {
        public Result ResultCode { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public delegate void OnLoginCallback(LoginCallbackInfo data);

    public class CopyUserAuthTokenOptions
    {
    }

    public class Token
    {
        public string AccessToken { get; set; }
    }

    public class AuthInterface
    {
        // The stand-in's settings and recording, for a run or a test.

        /// <summary>The result of each sign-in kind; a kind not listed succeeds.</summary>
        public static readonly Dictionary<LoginCredentialType, Result> LoginResults = new Dictionary<LoginCredentialType, Result>();

        /// <summary>The sign-in kinds the game asked for, in order.</summary>
        public static readonly List<LoginCredentialType> Logins = new List<LoginCredentialType>();

        private static EpicAccountId localAccount;
        internal static readonly Dictionary<string, EpicAccountId> AccessTokens = new Dictionary<string, EpicAccountId>();

        private readonly PlatformInterface platform;
        private readonly Dictionary<EpicAccountId, string> signedIn = new Dictionary<EpicAccountId, string>();

        static AuthInterface()
        {
            UnityEngine.Runtime.Resetting += () =>
            {
                LoginResults.Clear();
                Logins.Clear();
                AccessTokens.Clear();
                localAccount = null;
            };
        }

        internal AuthInterface(PlatformInterface platform)
        {
            this.platform = platform;
        }

        public void Login(LoginOptions options, object clientData, OnLoginCallback completionDelegate)
        {
            LoginCredentialType type = options.Credentials.Type;
            Logins.Add(type);
            if (!LoginResults.TryGetValue(type, out Result result)) result = Result.Success;
            // An exchange code comes from the launcher; without one there is nothing to exchange.
            if (type == LoginCredentialType.ExchangeCode && string.IsNullOrEmpty(options.Credentials.Token)) result = Result.InvalidAuth;

            platform.Answer(() =>
            {
                var info = new LoginCallbackInfo { ResultCode = result };
                if (result == Result.Success)
                {
                    if (localAccount == null) localAccount = new EpicAccountId();
                    string accessToken = System.Guid.NewGuid().ToString("N");
                    AccessTokens[accessToken] = localAccount;
                    signedIn[localAccount] = accessToken;
                    info.LocalUserId = localAccount;
                }

                completionDelegate(info);
            });
        }

        /// <summary>The token of an account signed in here; InvalidUser and no token otherwise.</summary>
        public Result CopyUserAuthToken(CopyUserAuthTokenOptions options, EpicAccountId localUserId, out Token outUserAuthToken)
        {
            outUserAuthToken = null;
            if (localUserId == null || !signedIn.TryGetValue(localUserId, out string accessToken)) return Result.InvalidUser;
            outUserAuthToken = new Token { AccessToken = accessToken };
            return Result.Success;
        }
    }
}
