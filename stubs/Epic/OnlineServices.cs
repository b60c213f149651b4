// Stand-in for the Epic Online Services C# SDK's common part (namespace Epic.OnlineServices): the
// result codes and the ids of users and sign-in steps. The SDK files in src/Epic hold the rest.
using System;

namespace Epic.OnlineServices
{
    public enum Result
    {
        Success,
        InvalidUser,
        InvalidAuth
    }

    public static class Common
    {
        /// <summary>
        /// False only while the SDK will retry an operation; every result this stand-in gives is
        /// final.
        /// </summary>
        public static bool IsOperationComplete(Result result) => true;
    }

    /// <summary>An Epic account, as the Auth sign-in gives it.</summary>
    public sealed class EpicAccountId
    {
        private readonly string id = Guid.NewGuid().ToString("N");

        internal EpicAccountId()
        {
        }

        public override string ToString() => id;
    }

    /// <summary>A user of the game services, as the Connect sign-in gives it.</summary>
    public sealed class ProductUserId
    {
        private readonly string id = Guid.NewGuid().ToString("N");

        internal ProductUserId()
        {
        }

        public override string ToString() => id;
    }

    /// <summary>Given by a Connect sign-in of an account with no user yet, to create one.</summary>
    public sealed class ContinuanceToken
    {
        internal readonly EpicAccountId Account;

        internal ContinuanceToken(EpicAccountId account)
        {
            Account = account;
        }
    }
}
