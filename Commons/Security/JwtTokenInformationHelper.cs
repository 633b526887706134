/*
 * Reads the signed-in user's entitlements from the access token of the sign-in session: the
 * "entitlements" array of the JWT's payload. No signed-in user gives null.
 */
#region Assemblies
using System;
using System.Collections.Generic;
using System.Text;
using IXVEVO.TouchpointAnalyticsClient.Stubs;
using Newtonsoft.Json.Linq;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Security
{
    public class JwtTokenInformationHelper
    {
        public List<string> GetEntitlements()
        {
            string token = SignInSession.AccessToken;
            if (string.IsNullOrEmpty(token))
                return null;

            // The payload is the JWT's middle part, base64url without padding.
            string payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            JObject claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            return claims["entitlements"]?.ToObject<List<string>>();
        }
    }
}
