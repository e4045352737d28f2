// Stand-in for Google Play Games' local user, what Social.localUser gives while PlayGamesPlatform
// is active. Signing in goes through the platform (see PlayGamesPlatform.Authenticate).
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(this, callback);
        }
    }
}
