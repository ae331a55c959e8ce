// Stand-in for Google Play Games (a sign-in service is not rebuilt): Activate makes it Social's
// platform, and the machine's user is signed in on a later frame unless RefuseSignIn is set.
// This configuration asks for no server code, so GetServerAuthCode answers with an error status.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success = 0, DeveloperError = 10 }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>Set by a test: the sign-in is refused.</summary>
        public static bool RefuseSignIn;
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        public ILocalUser localUser { get; } = new LocalUser();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback) =>
            Engine.Later(() => callback(CommonStatusCodes.DeveloperError, string.Empty));

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName => authenticated ? Environment.UserName : string.Empty;
            public Texture2D image { get; private set; }

            public void Authenticate(Action<bool> callback) => Engine.Later(() =>
            {
                authenticated = !RefuseSignIn;
                Engine.Print("[sign-in] " + (authenticated ? "signed in as " + userName : "refused"));
                if (authenticated) image = new Texture2D(1, 1);
                callback(authenticated);
            });
        }
    }
}
