/// <summary>
/// This is a place holder so that I can easily make calls to social networking sites to an endless list of places
/// </summary>
public class SocialNetworking {
    public enum Capabilities {
        InviteFriend = 0,
        PostAchievement,
        PostLeaderboard
    }

    private static SocialNetworking s_Mgr = null;

    public SocialNetworking() {

    }

    public static SocialNetworking Instance {
        get {
            if (s_Mgr == null) {
                s_Mgr = new SocialNetworking();
            }
            return s_Mgr;
        }
    }

    /// <summary>
    /// Every capability is currently reported as unsupported.
    /// </summary>
    public bool CanSupportFeature(Capabilities caps) {
        return false;
    }
}
