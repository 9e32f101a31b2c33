/*
 * Gates ad playback behind a count of calls. Each Show*Ad call below the current threshold only
 * bumps a counter. The call that reaches the threshold shows the requested Unity Monetization
 * placement if it is ready, resets the counter and raises the threshold. Start must run first,
 * since it initializes Monetization and looks up the premium panel that ToggleAdPanel shows after
 * each ad. Unlocking premium stops all ads and keeps that panel hidden.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class AdController : MonoBehaviour
{
    //Exposed Vars
    public GameObject removeAdsPanel = null;
    public bool canShowAd = true;
    public bool isTestMode = true;
    public bool adsOffUnlocked = false;
    public int deathNumber = 0;

    /// <summary>
    /// Calls needed before an ad plays. After each ad shown, ShowAd raises it by one while it is at
    /// most deathThreshhold, so with the default of 5 it stops at 6.
    /// </summary>
    public int adDeathCountMax;

    private string storeID = "YOUR_GAME_ID";
    private string videoAd = "video";
    private string rewardedVideoAd = "rewardedVideo";
    private string bannerAd = "BannerAD";
    private int deathThreshhold = 5;

    private void Start()
    {
        Monetization.Initialize(storeID, isTestMode);
        // Requires a root object named "Canvas" with a child "Premium Panel"; without them this
        // lookup throws.
        removeAdsPanel = GameObject.Find("Canvas").transform.Find("Premium Panel").gameObject;
        ToggleAdPanel(false);
    }

    public void ShowVideoAd()
    {
        ShowAd(videoAd);
    }

    public void ShowRewardAd()
    {
        ShowAd(rewardedVideoAd);
    }

    public void ShowBannerAd()
    {
        ShowAd(bannerAd);
    }

    private void ShowAd(string adType)
    {
        if (adsOffUnlocked)
        {
            return;
        }

        // Example: with adDeathCountMax 3, calls one to three raise deathNumber to 3. The fourth
        // call shows the ad, resets deathNumber to 0 and makes the maximum 4. If the placement is
        // not ready, nothing changes and the next call retries.
        if (deathNumber >= adDeathCountMax)
        {
            if (Monetization.IsReady(adType))
            {
                deathNumber = 0;
                if (adDeathCountMax <= deathThreshhold)
                {
                    adDeathCountMax++;
                }
                ShowAdPlacementContent ad = null;
                ad = Monetization.GetPlacementContent(adType) as ShowAdPlacementContent;

                if (ad != null)
                {
                    ad.Show();
                    if (canShowAd)
                    {
                        ToggleAdPanel(true);
                    }
                }
            }
        }
        else
        {
            // Capped so deathNumber never exceeds deathThreshhold + 1.
            if (deathNumber <= deathThreshhold)
            {
                deathNumber++;
            }
        }
    }

    public void SetCanShowAd(bool value)
    {
        canShowAd = value;
    }

    public void ToggleAdPanel(bool value)
    {
        // Once premium is unlocked, the panel is forced off whatever value is passed.
        if (adsOffUnlocked)
        {
            removeAdsPanel.SetActive(false);
            return;
        }
        removeAdsPanel.SetActive(value);
    }

    public void UpdateUnlockedPremium(bool value)
    {
        adsOffUnlocked = value;
        // Only unlocking acts here; passing false clears the flag but leaves the panel as it is.
        if (adsOffUnlocked)
        {
            ToggleAdPanel(value);
        }
    }
}
