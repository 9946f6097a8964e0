/*
 * Immutable result of AuthController: the loaded or newly created profile, plus a flag telling
 * whether it was just created.
 */
using Infra.Controllers.Core;

namespace XPool
{
    public class AuthResult : ControllerResultBase
    {
        public bool IsNewProfile { get; }
        public PlayerProfileData ProfileData { get; }
        public AuthResult(PlayerProfileData profileData, bool isNewProfile, ControllerBase controller) : base(controller)
        {
            ProfileData = profileData;
            IsNewProfile = isNewProfile;
        }
    }
}
