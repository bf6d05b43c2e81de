using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Wraps Unity Ads for the rewarded video. GameServicesManager adds it and calls Init with the
/// game id.
/// </summary>
public class UnityAdsController : MonoBehaviour
{
    private const string RewardedPlacementId = "rewardedVideo";

    public void Init(string gameId)
    {
        Advertisement.Initialize(gameId);
    }

    public bool IsVideoAvailable()
    {
        return Advertisement.IsReady(RewardedPlacementId);
    }

    /// <summary>
    /// Runs the callback that matches how the video ended: watched to the end, skipped or failed.
    /// </summary>
    public void ShowRewardedAd(Action onFinished, Action onSkipped, Action onFailed)
    {
        var options = new ShowOptions();
        options.resultCallback = result =>
        {
            Action callBack = onFailed;
            if (result == ShowResult.Finished)
            {
                callBack = onFinished;
            }
            else if (result == ShowResult.Skipped)
            {
                callBack = onSkipped;
            }
            if (callBack != null)
            {
                callBack();
            }
        };
        Advertisement.Show(RewardedPlacementId, options);
    }
}
