// Stand-in for the sign-in library's AuthenticationContext (Microsoft.IdentityModel.Clients.ActiveDirectory). The real
// one signs in against Azure AD in an Internet Explorer window; this one asks for the account name in a small dialog
// and issues that name as the access token, which the contract service stand-in takes as the user.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.IdentityModel.Clients.ActiveDirectory
{
    public enum PromptBehavior
    {
        Auto,
        Always,
        Never
    }

    public interface IPlatformParameters
    {
    }

    public class PlatformParameters : IPlatformParameters
    {
        /// <summary>
        /// The prompt behavior is dropped here, so Always, Auto and Never all act the same; in the
        /// sign-in library, Never forbids any prompt and Auto may answer from the cache without
        /// one.
        /// </summary>
        public PlatformParameters(PromptBehavior promptBehavior)
        {
        }
    }

    public sealed class AuthenticationResult
    {
        internal AuthenticationResult(string accessToken)
        {
            AccessToken = accessToken;
        }

        public string AccessToken { get; private set; }
    }

    public sealed class AuthenticationContext
    {
        private readonly string authority;

        public AuthenticationContext(string authority, TokenCache tokenCache)
        {
            this.authority = authority;
            TokenCache = tokenCache;
        }

        public TokenCache TokenCache { get; private set; }

        /// <summary>
        /// Unlike the sign-in library, this always shows the prompt and never reads the cache
        /// first; the cache is only written, after a name is entered.
        /// </summary>
        public Task<AuthenticationResult> AcquireTokenAsync(string resource, string clientId, Uri redirectUri, IPlatformParameters parameters)
        {
            var completion = new TaskCompletionSource<AuthenticationResult>();

            // The prompt gets a thread of its own, so it works whatever thread (and blocking wait) the caller is on.
            var thread = new Thread(() =>
            {
                try
                {
                    string account = SignInPrompt.Ask();
                    if (account == null)
                    {
                        throw new InvalidOperationException("The sign-in was cancelled.");
                    }

                    if (account.Trim().Length == 0)
                    {
                        throw new InvalidOperationException("No account name was entered.");
                    }

                    TokenCache.Write(Key(resource, clientId), account.Trim());
                    completion.SetResult(new AuthenticationResult(account.Trim()));
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();

            return completion.Task;
        }

        public Task<AuthenticationResult> AcquireTokenSilentAsync(string resource, string clientId)
        {
            var completion = new TaskCompletionSource<AuthenticationResult>();
            try
            {
                string token = TokenCache.Read(Key(resource, clientId));
                if (token == null)
                {
                    // The sign-in library fails a silent request with no cached token with an
                    // AdalSilentTokenAcquisitionException; this stub raises an
                    // InvalidOperationException instead.
                    throw new InvalidOperationException("No token is cached for this resource; sign in first.");
                }

                completion.SetResult(new AuthenticationResult(token));
            }
            catch (Exception ex)
            {
                completion.SetException(ex);
            }

            return completion.Task;
        }

        private string Key(string resource, string clientId)
        {
            return authority + "|" + resource + "|" + clientId;
        }
    }

    internal sealed class SignInPrompt : Form
    {
        private readonly TextBox accountName = new TextBox { Name = "AccountName", Left = 12, Top = 32, Width = 276 };

        private SignInPrompt()
        {
            Name = "SignInPrompt";
            Text = "Sign in";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(300, 100);

            var label = new Label { Text = "Account name:", Left = 12, Top = 10, Width = 276 };
            var ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Left = 132, Top = 64, Width = 75 };
            var cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 213, Top = 64, Width = 75 };

            Controls.AddRange(new Control[] { label, accountName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        internal static string Ask()
        {
            using (var prompt = new SignInPrompt())
            {
                return prompt.ShowDialog() == DialogResult.OK ? prompt.accountName.Text : null;
            }
        }
    }
}
