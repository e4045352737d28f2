// Stand-in for Google Play Games' PlayGamesPlatform, the social platform behind Unity's Social API
// on Android (sign-in, achievements) plus its cloud save. The service is not rebuilt: sign-in
// succeeds unless a test sets SignInFails, achievements are only logged, and the cloud save keeps
// the bytes in memory for as long as the process runs and calls the listener back at once.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        /// <summary>
        /// Not the plug-in's: a switch for tests only. While it is true, every sign-in fails.
        /// </summary>
        public static bool SignInFails;

        public static bool DebugLogEnabled;

        readonly PlayGamesLocalUser user;
        readonly Dictionary<int, byte[]> states = new Dictionary<int, byte[]>();

        PlayGamesPlatform()
        {
            user = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if(instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        /// <summary>
        /// Makes this platform the one behind Unity's Social API (Social.Active).
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void Authenticate(ILocalUser localUser, Action<bool> callback)
        {
            user.authenticated = !SignInFails;
            Log("Authenticate: " + (user.authenticated ? "signed in" : "failed"));
            if(callback != null) callback(user.authenticated);
        }

        public void ShowAchievementsUI()
        {
            Log("ShowAchievementsUI");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Log("ReportProgress " + achievementID + " " + progress);
            if(callback != null) callback(user.authenticated);
        }

        /// <summary>
        /// Saves a copy of the bytes in the slot and tells the listener that they were saved.
        /// </summary>
        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            states[slot] = data == null ? null : (byte[])data.Clone();
            Log("UpdateState slot " + slot);
            if(listener != null) listener.OnStateSaved(true, slot);
        }

        /// <summary>
        /// Hands the listener a copy of what the slot holds (null if nothing was saved there).
        /// </summary>
        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            byte[] data;
            states.TryGetValue(slot, out data);
            Log("LoadState slot " + slot);
            if(listener != null) listener.OnStateLoaded(true, slot, data == null ? null : (byte[])data.Clone());
        }

        static void Log(string message)
        {
            if(DebugLogEnabled) Debug.Log("PlayGamesPlatform: " + message);
        }
    }
}
