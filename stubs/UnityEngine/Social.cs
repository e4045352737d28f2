// Part of the stand-in for Unity's engine (not Unity's code): the Social API forwards to the
// active platform. Without one set, a plain built-in platform answers: sign-in succeeds,
// achievement progress is kept in memory, and no UI is shown. A sign-in stand-in (Google Play
// Games) replaces it by setting Social.Active.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    class BuiltInPlatform : ISocialPlatform
    {
        readonly BuiltInUser user;
        internal readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public BuiltInPlatform()
        {
            user = new BuiltInUser(this);
        }

        public ILocalUser localUser { get { return user; } }

        public void Authenticate(ILocalUser localUser, Action<bool> callback)
        {
            user.authenticated = true;
            if (callback != null)
                callback(true);
        }

        /// <summary>
        /// Progress is stored and any given callback gets true even when the user has not signed
        /// in; Unity's own local platform first requires an authenticated user before it reports
        /// progress.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            this.progress[achievementID] = progress;
            if (callback != null)
                callback(true);
        }

        public void ShowAchievementsUI() { }
    }

    class BuiltInUser : ILocalUser
    {
        readonly BuiltInPlatform platform;

        public BuiltInUser(BuiltInPlatform platform)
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

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                    active = new BuiltInPlatform();
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}
