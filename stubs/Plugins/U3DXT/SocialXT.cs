// Stand-in for U3DXT's SocialXT (posting to Twitter or Facebook through the iOS share sheet).
// Sharing is not rebuilt: a post is written to the log (Debug.Log) and reported done through
// PostCompleted.
using System;
using UnityEngine;

namespace U3DXT.iOS.Social
{
    public static class SocialXT
    {
        public static event EventHandler<PostCompletedEventArgs> PostCompleted;

        public static void Post(string serviceType, string message, Texture2D image, string url, bool checkServiceAvailable)
        {
            Debug.Log("SocialXT: Post to " + serviceType + ": " + message + " " + url);
            if(PostCompleted != null) PostCompleted(null, new PostCompletedEventArgs(true));
        }
    }
}
