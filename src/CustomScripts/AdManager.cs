/*
 * Shows Unity Ads videos. Interstitial requests play the non-rewarded video placement only when it
 * is ready and report nothing back. Rewarded requests report their outcome by method name to the
 * scene object the caller names. The first AdManager to wake becomes the static instance.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    #region Fields

    public static AdManager instance = null;

    private const string VIDEO_ZONE = "video";
    private const string REWARDED_VIDEO_ZONE = "rewardedVideo";
    private const int REWARD_AMOUNT = 1;

    //name of the scene object whose onRewardedVideo* callbacks get the result (Custom2, GameOverPanel)
    private string _listenerName = string.Empty;

    #endregion

    #region Unity callbacks

    public void Awake()
    {
        singleton();
    }

    #endregion

    #region Ads

    public void ShowInterstitial(bool isForced)
    {
        showVideo();
    }

    public void ShowUnityAds(bool isForced)
    {
        showVideo();
    }

    public void ShowRewardedAd(string listenerName)
    {
        // Stored first because rewardedAdCallbackHandler reads it to find the listener, including
        // on the not-ready path below.
        _listenerName = listenerName;

        if (Advertisement.IsReady(REWARDED_VIDEO_ZONE))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = rewardedAdCallbackHandler;
            Advertisement.Show(REWARDED_VIDEO_ZONE, options);
        }
        else
        {
            // Not ready is treated as a failed show, so the listener gets the same two failure
            // messages either way.
            rewardedAdCallbackHandler(ShowResult.Failed);
        }
    }

    private void showVideo()
    {
        if (Advertisement.IsReady(VIDEO_ZONE))
        {
            Advertisement.Show(VIDEO_ZONE, new ShowOptions());
        }
    }

    private void rewardedAdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                sendToListener("onRewardedVideoShown");
                // A finished ad sends two messages in order: shown first, then finished with the
                // amount 1 and the placement name as arguments.
                sendToListener("onRewardedVideoFinished", REWARD_AMOUNT, REWARDED_VIDEO_ZONE);
                break;
            case ShowResult.Skipped:
                sendToListener("onRewardedVideoClosed");
                break;
            case ShowResult.Failed:
                sendToListener("onRewardedVideoFailedToLoad");
                sendToListener("OnRewardUnavailable");
                break;
        }
    }

    //like SendMessage: every script on the listener object that has the method (public or not) gets the call
    private void sendToListener(string methodName, params object[] args)
    {
        // The listener is looked up by name when the result arrives; if no active object has that
        // name, the result is only logged.
        GameObject listener = GameObject.Find(_listenerName);

        if (listener == null)
        {
            Debug.LogWarning("No ad listener found named '" + _listenerName + "'");
            return;
        }

        foreach (MonoBehaviour script in listener.GetComponents<MonoBehaviour>())
        {
            // The method is found by name only, not by parameter list, so its parameters must
            // match args in count and type or Invoke throws.
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            if (method != null)
            {
                method.Invoke(script, args);
            }
        }
    }

    #endregion

    #region Singleton

    public void singleton()
    {
        if (instance != null)
        {
            // A second copy destroys its whole GameObject at once, and the existing instance keeps
            // serving calls.
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    #endregion
}
