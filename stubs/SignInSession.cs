/*
 * STAND-IN for the sign-in service, which is not part of this code and is not rebuilt here. It
 * holds no signed-in user: AccessToken is null, so no entitlement is found and the orchestrator's
 * entitlement check keeps the tasks stopped. Nothing outside the tests sets it.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Stubs
{
    public static class SignInSession
    {
        /// <summary>
        /// The signed-in user's JWT access token; null while no user is signed in.
        /// </summary>
        public static string AccessToken { get; set; }
    }
}
