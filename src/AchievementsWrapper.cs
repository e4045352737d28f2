/*
 * Wraps Unity's Social API for achievements. AuthenticateAndShowAchievements signs the local user
 * in when needed, opens the achievements UI and sets the static authenticated flag. ReportProgress
 * forwards reports only while that flag is true. Connect activates the Google Play Games platform
 * at most once. onAuthenticationComplete passes the outcome of either path to its subscribers.
 */
using UnityEngine;
using U3DXT.Core;
using PS.Utils;
using GooglePlayGames;

public class AchievementsWrapper
{
    public delegate void AuthenticationCompleteHandler(bool success);
 
    /// <summary>
    /// Set true only after a successful sign-in, or by a call made while already signed in; until
    /// then ReportProgress drops every report.
    /// </summary>
    public static bool authenticated = false;

    public static event AuthenticationCompleteHandler onAuthenticationComplete;
    
    /// <summary>
    /// Static guard so PlayGamesPlatform.Activate runs at most once for the life of the process.
    /// </summary>
    private static bool activated;
    
    public static void AuthenticateAndShowAchievements()
    {
        if(Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
            // The authenticated flag is set on this path too, so ReportProgress is enabled.
            authenticated = true;
            if(onAuthenticationComplete != null) onAuthenticationComplete(true);
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if(success) 
                {
                    Social.ShowAchievementsUI();

                    authenticated = true;
                }
                // Raised on failure too, with false, so listeners hear every outcome and not just
                // success.
                if(onAuthenticationComplete != null) onAuthenticationComplete(success);
            });
        }
    }
    
    /// <summary>
    /// Social.ReportProgress takes progress as a percentage, so the default of 100 reports the
    /// achievement as complete; the result callback below ignores success or failure.
    /// </summary>
    public static void ReportProgress(string achievementID, double progress = 100)
    {
        if(!authenticated) return;
        
        Social.ReportProgress(achievementID, progress, (bool success) => {});
    }
    
    public static void Connect()
    {
        if(activated) return;
        
        activated = true;

        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
    }
    
    /// <summary>
    /// Logs the description carried by a U3DXT error event; its signature matches an event handler
    /// taking a sender and U3DXTErrorEventArgs.
    /// </summary>
    private static void LocalPlayerAuthenticationFailed(object sender, U3DXTErrorEventArgs e)
    {
        Logger.Log("Local player authentication failed: " + e.description);
    }

    public static void ResetAchievements()
    {
    }
}
