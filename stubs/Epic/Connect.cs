// Stand-in for the Epic Online Services C# SDK's Connect interface (namespace
// Epic.OnlineServices.Connect): sign-in to the game services with an Epic access token. An
// account with no game services user yet is answered InvalidUser with a continuance token, which
// CreateUser turns into a user; later sign-ins of that account succeed with the same user. A run
// or a test can make the auth expire (ExpireAuth), which answers the expiration notifications.
using System.Collections.Generic;
using Epic.OnlineServices.Auth;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.Connect
{
    public enum ExternalCredentialType
    {
        Epic
    }

    public class Credentials
    {
        public string Token { get; set; }
        public ExternalCredentialType Type { get; set; }
    }

    public class LoginOptions
    {
        public Credentials Credentials { get; set; }
    }

    public class LoginCallbackInfo
    {
        public Result ResultCode { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public ContinuanceToken ContinuanceToken { get; set; }
    }

    public delegate void OnLoginCallback(LoginCallbackInfo data);

    public class CreateUserOptions
    {
        public ContinuanceToken ContinuanceToken { get; set; }
    }

    public class CreateUserCallbackInfo
    {
        public Result ResultCode { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public delegate void OnCreateUserCallback(CreateUserCallbackInfo data);

    public class AddNotifyAuthExpirationOptions
    {
    }

    public class AuthExpirationCallbackInfo
    {
    }

    public delegate void OnAuthExpirationCallback(AuthExpirationCallbackInfo data);

    public class ConnectInterface
    {
        /// <summary>The stand-in's recording: the user last signed in to the game services.</summary>
        public static ProductUserId LoggedInUser { get; private set; }

        /// <summary>The stand-in's recording: the sign-ins to the game services asked for.</summary>
        public static int Logins { get; private set; }

        internal static readonly Dictionary<EpicAccountId, ProductUserId> Users = new Dictionary<EpicAccountId, ProductUserId>();
        private static readonly List<ConnectInterface> interfaces = new List<ConnectInterface>();

        private readonly PlatformInterface platform;
        private readonly Dictionary<ulong, OnAuthExpirationCallback> expirationNotifications = new Dictionary<ulong, OnAuthExpirationCallback>();
        private ulong lastNotificationId;

        static ConnectInterface()
        {
            UnityEngine.Runtime.Resetting += () =>
            {
                LoggedInUser = null;
                Logins = 0;
                Users.Clear();
                interfaces.Clear();
            };
        }

        internal ConnectInterface(PlatformInterface platform)
        {
            this.platform = platform;
            interfaces.Add(this);
        }

        /// <summary>
        /// The stand-in's setting: the game services' auth is about to expire. As in the SDK, each
        /// expiration notification added is answered on the next Tick.
        /// </summary>
        public static void ExpireAuth()
        {
            foreach (ConnectInterface connect in interfaces)
            {
                foreach (OnAuthExpirationCallback notification in connect.expirationNotifications.Values)
                {
                    connect.platform.Answer(() => notification(new AuthExpirationCallbackInfo()));
                }
            }
        }

        public void Login(LoginOptions options, object clientData, OnLoginCallback completionDelegate)
        {
            Logins++;
            string accessToken = options.Credentials.Token;
            platform.Answer(() =>
            {
                var info = new LoginCallbackInfo();
                if (options.Credentials.Type != ExternalCredentialType.Epic || accessToken == null
                    || !AuthInterface.AccessTokens.TryGetValue(accessToken, out EpicAccountId account))
                {
                    info.ResultCode = Result.InvalidAuth;
                }
                else if (Users.TryGetValue(account, out ProductUserId user))
                {
                    info.ResultCode = Result.Success;
                    info.LocalUserId = user;
                    LoggedInUser = user;
                }
                else
                {
                    info.ResultCode = Result.InvalidUser;
                    info.ContinuanceToken = new ContinuanceToken(account);
                }

                completionDelegate(info);
            });
        }

        public void CreateUser(CreateUserOptions options, object clientData, OnCreateUserCallback completionDelegate)
        {
            ContinuanceToken token = options.ContinuanceToken;
            platform.Answer(() =>
            {
                var info = new CreateUserCallbackInfo();
                if (token == null || Users.ContainsKey(token.Account))
                {
                    info.ResultCode = Result.InvalidAuth;
                }
                else
                {
                    var user = new ProductUserId();
                    Users[token.Account] = user;
                    info.ResultCode = Result.Success;
                    info.LocalUserId = user;
                    LoggedInUser = user;
                }

                completionDelegate(info);
            });
        }

        public ulong AddNotifyAuthExpiration(AddNotifyAuthExpirationOptions options, object clientData, OnAuthExpirationCallback notification)
        {
            expirationNotifications[++lastNotificationId] = notification;
            return lastNotificationId;
        }

        public void RemoveNotifyAuthExpiration(ulong inId)
        {
            expirationNotifications.Remove(inId);
        }
    }
}
