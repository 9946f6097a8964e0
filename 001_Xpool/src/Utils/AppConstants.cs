/*
 * Holds constant legal-page links and a support link format.
 */
namespace Xpool.Utils
{
    public static class AppConstants
    {
        public const string PrivacyPolicyUrl = "https://www.studio.example/privacy-policy/";
        public const string TermOfUseUrl = "https://www.studio.example/terms-of-service/";
        
        /// <summary>
        /// Composite format string that takes the user id, name and email, in that order, for {0},
        /// {1} and {2}.
        /// </summary>
        public const string SupportLinkFormat =
            "https://support.publisher.example/support_main.do" +
            "?user_id={0}" +
            "&name={1}" +
            "&email={2}";
    }
}
