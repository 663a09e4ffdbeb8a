// Stand-in for the Office 365 sign-in (MSAL's interactive flow against Azure AD, which can't be reached here):
// signs the user in without a network. The interactive sign-in makes up an access token and remembers the
// account; a silent request for that account then gives a token too. The Exchange replacement accepts any
// non-empty token.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Identity.Client
{
    public enum AzureCloudInstance
    {
        AzurePublic
    }

    public interface IAccount
    {
        string Username { get; }
    }

    public interface IPublicClientApplication
    {
        AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes);

        AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account);

        Task<IEnumerable<IAccount>> GetAccountsAsync();
    }

    public class AuthenticationResult
    {
        internal AuthenticationResult(string accessToken)
        {
            AccessToken = accessToken;
        }

        public string AccessToken { get; }
    }

    // Thrown (through the task) when a token can't be had without signing in interactively.
    public class MsalUiRequiredException : Exception
    {
        public MsalUiRequiredException(string message)
            : base(message)
        {
        }
    }

    public sealed class PublicClientApplicationBuilder
    {
        private readonly string clientId;

        private PublicClientApplicationBuilder(string clientId)
        {
            this.clientId = clientId;
        }

        public static PublicClientApplicationBuilder Create(string clientId)
        {
            if (clientId == null)
            {
                throw new ArgumentNullException(nameof(clientId));
            }
            if (clientId.Trim().Length == 0)
            {
                throw new ArgumentException("No client id was given.", nameof(clientId));
            }
            return new PublicClientApplicationBuilder(clientId);
        }

        // Nothing is contacted, so the redirect URI and the authority are accepted and not used.
        public PublicClientApplicationBuilder WithRedirectUri(string redirectUri)
        {
            return this;
        }

        public PublicClientApplicationBuilder WithAuthority(AzureCloudInstance azureCloudInstance, string tenant, bool validateAuthority)
        {
            return this;
        }

        public IPublicClientApplication Build()
        {
            return new PublicClientApplication(clientId);
        }
    }

    public sealed class AcquireTokenInteractiveParameterBuilder
    {
        private readonly PublicClientApplication application;

        internal AcquireTokenInteractiveParameterBuilder(PublicClientApplication application)
        {
            this.application = application;
        }

        public Task<AuthenticationResult> ExecuteAsync()
        {
            return Task.FromResult(application.SignIn());
        }
    }

    public sealed class AcquireTokenSilentParameterBuilder
    {
        private readonly PublicClientApplication application;
        private readonly IAccount account;
        private bool forceRefresh;

        internal AcquireTokenSilentParameterBuilder(PublicClientApplication application, IAccount account)
        {
            this.application = application;
            this.account = account;
        }

        public AcquireTokenSilentParameterBuilder WithForceRefresh(bool forceRefresh)
        {
            this.forceRefresh = forceRefresh;
            return this;
        }

        public Task<AuthenticationResult> ExecuteAsync()
        {
            if (account == null || !application.Accounts.Contains(account))
            {
                return Task.FromException<AuthenticationResult>(new MsalUiRequiredException("No account is signed in; sign in interactively first."));
            }
            return Task.FromResult(application.GetToken(forceRefresh));
        }
    }

    internal sealed class PublicClientApplication : IPublicClientApplication
    {
        private readonly string clientId;
        private readonly List<IAccount> accounts = new List<IAccount>();
        private string accessToken;

        internal PublicClientApplication(string clientId)
        {
            this.clientId = clientId;
        }

        internal IList<IAccount> Accounts
        {
            get { return accounts; }
        }

        public AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes)
        {
            // Scopes are ignored: the interactive request never shows a window or contacts a
            // server, unlike MSAL, which prompts the user for the requested scopes.
            return new AcquireTokenInteractiveParameterBuilder(this);
        }

        public AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account)
        {
            return new AcquireTokenSilentParameterBuilder(this, account);
        }

        public Task<IEnumerable<IAccount>> GetAccountsAsync()
        {
            return Task.FromResult<IEnumerable<IAccount>>(accounts.ToList());
        }

        // Signs the local user in: remembers the account and hands out a new token.
        internal AuthenticationResult SignIn()
        {
            if (accounts.Count == 0)
            {
                // The account is named after the local user from Environment, since no one enters
                // credentials here.
                accounts.Add(new Account(Environment.UserName));
            }
            return GetToken(true);
        }

        internal AuthenticationResult GetToken(bool forceRefresh)
        {
            if (forceRefresh || accessToken == null)
            {
                // The token is the client id, a dot and a random GUID rather than a signed JWT
                // from Azure AD; with forceRefresh it is simply replaced by a new one.
                accessToken = clientId + "." + Guid.NewGuid().ToString("N");
            }
            return new AuthenticationResult(accessToken);
        }

        private sealed class Account : IAccount
        {
            public Account(string username)
            {
                Username = username;
            }

            public string Username { get; }
        }
    }
}
