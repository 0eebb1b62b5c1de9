// Stand-in for the sign-in library's token cache (Microsoft.IdentityModel.Clients.ActiveDirectory), which needs
// Azure AD and is not available here. It keeps one access token per (authority, resource, client id); the token is
// the account name the user typed into the sign-in prompt. Subclasses persist it through BeforeAccess/AfterAccess.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.IdentityModel.Clients.ActiveDirectory
{
    public delegate void TokenCacheNotification(TokenCacheNotificationArgs args);

    public sealed class TokenCacheNotificationArgs
    {
    }

    public class TokenCache
    {
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

        public TokenCacheNotification BeforeAccess { get; set; }

        public TokenCacheNotification AfterAccess { get; set; }

        public bool HasStateChanged { get; set; }

        // One "key\ttoken" line per entry.
        public byte[] Serialize()
        {
            var text = new StringBuilder();
            foreach (var entry in tokens)
            {
                text.Append(entry.Key).Append('\t').Append(entry.Value).Append('\n');
            }

            return Encoding.UTF8.GetBytes(text.ToString());
        }

        public void Deserialize(byte[] state)
        {
            tokens.Clear();
            if (state == null)
            {
                return;
            }

            foreach (string line in Encoding.UTF8.GetString(state).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 2)
                {
                    tokens[parts[0]] = parts[1];
                }
            }
        }

        public virtual void Clear()
        {
            tokens.Clear();
            HasStateChanged = true;
            AfterAccess?.Invoke(new TokenCacheNotificationArgs());
        }

        internal string Read(string key)
        {
            BeforeAccess?.Invoke(new TokenCacheNotificationArgs());
            string token;
            tokens.TryGetValue(key, out token);
            AfterAccess?.Invoke(new TokenCacheNotificationArgs());
            return token;
        }

        internal void Write(string key, string token)
        {
            BeforeAccess?.Invoke(new TokenCacheNotificationArgs());
            tokens[key] = token;
            HasStateChanged = true;
            AfterAccess?.Invoke(new TokenCacheNotificationArgs());
        }
    }
}
