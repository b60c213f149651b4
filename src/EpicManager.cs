/*
 * Connects the game to Epic Online Services so achievements can be unlocked. Start initializes and
 * creates the platform, then tries three account logins in order, each only after the previous one
 * reports a completed failure: persistent auth, then an exchange code read from the command line,
 * then the account portal. A successful account login continues to a game services (Connect)
 * login, which creates a game services user when none exists. That login stores the product user
 * id UnlockAchievement needs. Update ticks the platform so these callbacks are delivered, and
 * OnApplicationQuit releases it.
 */
using Assets.Scripts.Manager;
using Epic.OnlineServices;
using Epic.OnlineServices.Achievements;
using Epic.OnlineServices.Auth;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.Platform;
using System;
using UnityEngine;
using Credentials = Epic.OnlineServices.Auth.Credentials;
using LoginOptions = Epic.OnlineServices.Auth.LoginOptions;

public class EpicManager : Singleton<EpicManager>
{
    public string m_ProductName = "Alex Kidd in Miracle World DX";
    public string m_ProductVersion = "1.0";
    public string m_ProductId = "";
    public string m_SandboxId = "";
    public string m_DeploymentId = "";
    public string m_ClientId = "";
    public string m_ClientSecret = "";

    /// <summary>
    /// Static so that UnlockAchievement, a static method, can reach the platform.
    /// </summary>
    private static PlatformInterface s_PlatformInterface;
    private const float c_PlatformTickInterval = 0.1f;
    private float m_PlatformTickTimer = 0.0f;
    /// <summary>
    /// Set from the command-line arguments before any login starts; the exchange-code login sends
    /// it as its token.
    /// </summary>
    private static string token;
    private static string epicUserId;
    private ProductUserId productUserId;
    /// <summary>
    /// Id of the current auth-expiration notification, removed before each new registration and on
    /// quit.
    /// </summary>
    private ulong authExpirationCallbackId;

    protected override void Awake()
    {
        base.Awake();
        if (!DrmMode.EpicMode())
        {
            // Destroy(this) removes only this component and leaves its GameObject in place.
            Destroy(this);
        }
    }

    void OnApplicationQuit()
    {
        // Removes the notification and releases the platform before Shutdown; if no platform was
        // created there is nothing to release.
        if (s_PlatformInterface != null)
        {
            s_PlatformInterface.GetConnectInterface().RemoveNotifyAuthExpiration(authExpirationCallbackId);
            s_PlatformInterface.Release();
            s_PlatformInterface = null;
            PlatformInterface.Shutdown();
        }
    }

    void Start()
    {
        Result result = PlatformInterface.Initialize(new InitializeOptions()
        {
            ProductName = m_ProductName,
            ProductVersion = m_ProductVersion,
        });
        if (result != Result.Success)
        {
            // A failed initialization stops Start here, so no login is attempted.
            throw new System.Exception("Failed to initialize platform: " + result);
        }

        s_PlatformInterface = PlatformInterface.Create(new Epic.OnlineServices.Platform.Options()
        {
            ProductId = m_ProductId,
            SandboxId = m_SandboxId,
            DeploymentId = m_DeploymentId,
            ClientCredentials = new ClientCredentials()
            {
                ClientId = m_ClientId,
                ClientSecret = m_ClientSecret,
            },
        });

        if (s_PlatformInterface == null)
        {
            throw new System.Exception("Failed to create platform");
        }

        // Arguments are parsed before any login, because the exchange-code fallback reads the
        // token they set.
        ParseCommandLineArguments();

        // Each login's error callback starts the next method; the account portal login has no
        // further fallback.
        PersistentAuthLogin(() =>
        {
            ExchangeCodeLogin(AccountPortalLogin);
        });


        // DontDestroyOnLoad works only on root objects, so the object is detached from its parent
        // first.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (s_PlatformInterface != null)
        {
            m_PlatformTickTimer += Time.deltaTime;
            // The timer resets to zero and drops any overshoot: with 0.04-second frames it reaches
            // 0.12 on the third frame, ticks, and starts again from zero.
            if (m_PlatformTickTimer >= c_PlatformTickInterval)
            {
                m_PlatformTickTimer = 0.0f;
                s_PlatformInterface.Tick();
            }
        }
    }

    void ExchangeCodeLogin(Action errorCallback)
    {
        LoginOptions loginOptions = new LoginOptions()
        {
            Credentials = new Credentials()
            {
                Type = LoginCredentialType.ExchangeCode,
                Token = token
            },
            ScopeFlags = AuthScopeFlags.BasicProfile
        };

        s_PlatformInterface.GetAuthInterface().Login(loginOptions, null, loginCallbackInfo =>
        {
            if (loginCallbackInfo.ResultCode == Result.Success)
            {
                GameServicesLogin(loginCallbackInfo.LocalUserId);
            }
            else if (Common.IsOperationComplete(loginCallbackInfo.ResultCode))
            {
                Debug.LogError("Login failed: " + loginCallbackInfo.ResultCode);
                errorCallback?.Invoke();
            }
        });
    }

    void PersistentAuthLogin(Action errorCallback)
    {
        LoginOptions loginOptions = new LoginOptions()
        {
            Credentials = new Credentials()
            {
                Type = LoginCredentialType.PersistentAuth
            },
            ScopeFlags = AuthScopeFlags.BasicProfile
        };

        s_PlatformInterface.GetAuthInterface().Login(loginOptions, null, loginCallbackInfo =>
        {
            if (loginCallbackInfo.ResultCode == Result.Success)
            {
                GameServicesLogin(loginCallbackInfo.LocalUserId);
            }
            else if (Common.IsOperationComplete(loginCallbackInfo.ResultCode))
            {
                Debug.LogError("Login failed: " + loginCallbackInfo.ResultCode);
                errorCallback?.Invoke();
            }
        });
    }

    void AccountPortalLogin()
    {
        LoginOptions loginOptions = new LoginOptions()
        {
            Credentials = new Credentials()
            {
                Type = LoginCredentialType.AccountPortal
            },
            ScopeFlags = AuthScopeFlags.BasicProfile
        };

        s_PlatformInterface.GetAuthInterface().Login(loginOptions, null, loginCallbackInfo =>
        {
            if (loginCallbackInfo.ResultCode == Result.Success)
            {
                GameServicesLogin(loginCallbackInfo.LocalUserId);
            }
            else if (Common.IsOperationComplete(loginCallbackInfo.ResultCode))
            {
                Debug.LogError("Login failed: " + loginCallbackInfo.ResultCode);
            }
        });
    }

    void GameServicesLogin(EpicAccountId localUserId)
    {
        // The Epic account's access token becomes the external credential for the Connect login.
        s_PlatformInterface.GetAuthInterface().CopyUserAuthToken(new Epic.OnlineServices.Auth.CopyUserAuthTokenOptions(), localUserId, out var authToken);
        var loginConnectOptions = new Epic.OnlineServices.Connect.LoginOptions
        {
            Credentials = new Epic.OnlineServices.Connect.Credentials
            {
                Token = authToken.AccessToken,
                Type = ExternalCredentialType.Epic
            }
        };

        s_PlatformInterface.GetConnectInterface().Login(loginConnectOptions, null, data =>
        {
            if (data.ResultCode == Result.Success)
            {
                Debug.LogError("--- GAME SERVICES LOGIN SUCCESS");
                productUserId = data.LocalUserId;
            }
            else if (data.ResultCode == Result.InvalidUser)
            {
                // InvalidUser means no game services user is linked to this account yet; the
                // continuance token lets CreateGameServicesUser make one.
                CreateGameServicesUser(data.ContinuanceToken);
            }
            else
            {
                Debug.LogError("--- GAME SERVICES LOGIN ERROR: " + data.ResultCode);
            }
        });

        // On auth expiration the whole game services login is repeated for the same account; each
        // call replaces the previous notification, so only one is registered at a time.
        s_PlatformInterface.GetConnectInterface().RemoveNotifyAuthExpiration(authExpirationCallbackId);
        authExpirationCallbackId = s_PlatformInterface.GetConnectInterface().AddNotifyAuthExpiration(new AddNotifyAuthExpirationOptions(), null, data =>
        {
            GameServicesLogin(localUserId);
        });
    }

    void CreateGameServicesUser(ContinuanceToken continuanceToken)
    {
        CreateUserOptions options = new CreateUserOptions();
        options.ContinuanceToken = continuanceToken;

        s_PlatformInterface.GetConnectInterface().CreateUser(options, null,
            createUserCallbackInfo =>
            {
                if (createUserCallbackInfo.ResultCode == Result.Success)
                {
                    Debug.LogError("--- GAME SERVICES USER CREATED");
                    productUserId = createUserCallbackInfo.LocalUserId;
                }
                else
                {
                    Debug.LogError("--- GAME SERVICES LOGIN ERROR: " + createUserCallbackInfo.ResultCode);
                }
            });
    }

    void ParseCommandLineArguments()
    {
        foreach (var argument in Environment.GetCommandLineArgs())
        {
            if (argument.Contains("AUTH_PASSWORD"))
            {
                // Takes the segment after the first '=' of an argument containing AUTH_PASSWORD as
                // the exchange code.
                token = argument.Split("=")[1];
            }

            if (argument.Contains("epicuserid"))
            {
                epicUserId = argument.Split("=")[1];
            }
        }
    }

    public static void UnlockAchievement(string achievementId)
    {
        var options = new UnlockAchievementsOptions();
        options.AchievementIds = new[] { achievementId };
        // Uses the product user id from the latest successful Connect login or user creation;
        // until one completes, the field holds its default.
        options.UserId = Instance.productUserId;
        s_PlatformInterface.GetAchievementsInterface().UnlockAchievements(options, null,
            data =>
            {
                if (data.ResultCode == Result.Success)
                {
                    Debug.LogError("--- ACHIEVEMENT UNLOCKED: " + achievementId);
                }
                else
                {
                    Debug.LogError("--- ACHIEVEMENT UNLOCK (" + achievementId + ") ERROR: " + data.ResultCode);
                }
            });
    }
}
