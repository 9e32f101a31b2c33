/*
 * Drives the built scene through AdController and IAPManager to check when a death shows a video
 * ad and opens the premium panel, and how a paid, refused or unknown purchase and a restore change
 * that. The game's log lines ("Ad shown: video", "OnPurchaseFailed: ...") are the evidence: the
 * constructor sends Console output into a StringWriter, and Dispose hands it back. Game's
 * constructor has already built a fresh scene before this constructor's body runs. Tests then
 * lower adDeathCountMax or call Die to reach the state they check. Dispose also sets
 * Application.platform to LinuxPlayer, since the restore test switches it.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Ads on death, the premium purchase and its restore.
public class AdsTests : Game, IDisposable
{
    /// <summary>
    /// Holds everything the game writes to Console during the test; asserts search its text, and
    /// clearing its StringBuilder starts a fresh window of output.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Captured by a field initializer, which runs before the constructor body redirects Console,
    /// so this is the writer that was in place before the test.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly AdController ads;
    readonly IAPManager store;
    readonly GameObject premiumPanel;

    public AdsTests()
    {
        // Game's constructor has already built the scene, so only output from here on is captured.
        Console.SetOut(output);
        ads = Find("Ad Controller").GetComponent<AdController>();
        store = Find("IAP Manager").GetComponent<IAPManager>();
        premiumPanel = Find("Premium Panel");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    // Starts play with a swipe across the leaf, then lets it die and the level reset.
    void Die()
    {
        // The four pointer steps make the swipe whose wind starts play; the half second lets play
        // begin before the assert.
        Play("press 500 900", "drag 560 980", "drag 620 1060", "release 620 1060", "wait 0.5");
        Assert.True(Scene.Level.isPlayingTheGame);
        // Zero health kills the leaf; three seconds is long enough for the level to leave play, as
        // the next assert checks.
        Scene.Leaf.GetComponent<LeafController>().LeafHealth = 0;
        Play("wait 3");
        Assert.False(Scene.Level.isPlayingTheGame);
    }

    [Fact]
    public void DeathsAreCountedAndEveryFewAVideoAdShowsWithThePremiumPanel()
    {
        Play("wait 0.1");
        Assert.False(premiumPanel.activeSelf);

        // Two deaths stay under the limit: deathNumber reads 2 and nothing is logged.
        Die();
        Die();
        Assert.Equal(2, ads.deathNumber);
        Assert.DoesNotContain("Ad shown", output.ToString());

        // The third death reaches the limit: the ad is logged, deathNumber goes back to 0,
        // adDeathCountMax reads 3, and the panel shows the price text.
        Die();
        Assert.Contains("Ad shown: video", output.ToString());
        Assert.Equal(0, ads.deathNumber);
        Assert.Equal(3, ads.adDeathCountMax);
        Assert.True(premiumPanel.activeSelf);
        Assert.Equal("Buy Premium for $0.99", premiumPanel.transform.Find("Price").GetComponent<Text>().text);
    }

    // The deaths counted between ads grow to at most six, and every sixth death on shows one.
    [Fact]
    public void AdsGoOnOnceTheDeathsBetweenThemStopGrowing()
    {
        // Starting at the cap, seven deaths pass the sixth, so one ad is logged while the limit
        // stays 6.
        ads.adDeathCountMax = 6;
        for (int i = 0; i < 7; i++)
        {
            Die();
        }
        Assert.Contains("Ad shown: video", output.ToString());
        Assert.Equal(6, ads.adDeathCountMax);
    }

    [Fact]
    public void AnAdWithoutCanShowAdLeavesThePanelClosed()
    {
        // With a limit of 0 the very next death shows an ad, which the later tests also rely on.
        ads.adDeathCountMax = 0;
        // The ad still runs, but with SetCanShowAd(false) the premium panel stays shut.
        ads.SetCanShowAd(false);
        Die();

        Assert.Contains("Ad shown: video", output.ToString());
        Assert.False(premiumPanel.activeSelf);
    }

    [Fact]
    public void TheStoreRefusesTheBuyAndAdsGoOn()
    {
        ads.adDeathCountMax = 0;
        Die();
        // The store refuses the buy with PaymentDeclined, and neither premiumUnlocked nor
        // adsOffUnlocked is set.
        Play("click Buy Button");

        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'premium', PurchaseFailureReason: PaymentDeclined", output.ToString());
        Assert.False(store.premiumUnlocked);
        Assert.False(ads.adsOffUnlocked);

        Play("click Close Premium");
        // Clearing the log makes the check below see only ads from the two deaths after the
        // refusal.
        output.GetStringBuilder().Clear();
        Die();
        Die();
        Assert.Contains("Ad shown: video", output.ToString());
        Assert.True(premiumPanel.activeSelf);
    }

    [Fact]
    public void APaidPurchaseUnlocksPremiumStopsAdsAndShowsTheDebugTutorialOnce()
    {
        ads.adDeathCountMax = 0;
        Die();
        // Removing the save first means the File.Exists check proves the purchase wrote a new one.
        File.Delete(DataFolder + "/data.sav");
        var product = new Product { definition = new ProductDefinition { id = "premium" } };
        // Calls ProcessPurchase straight away with a "premium" product, with no store flow in
        // between.
        store.ProcessPurchase(new PurchaseEventArgs(product));
        Play("wait 0.1");

        Assert.True(ads.adsOffUnlocked);
        Assert.False(premiumPanel.activeSelf);
        Assert.True(Find("Debug Tutorial").activeSelf);
        Assert.True(File.Exists(DataFolder + "/data.sav"));

        Play("click Close Tutorial", "wait 0.5");
        // Once closed, the tutorial is no longer found, so the purchase shows it only once.
        Assert.Null(Find("Debug Tutorial"));
        output.GetStringBuilder().Clear();
        Die();
        Assert.DoesNotContain("Ad shown", output.ToString());
        Assert.False(premiumPanel.activeSelf);
    }

    [Fact]
    public void AnUnknownProductUnlocksNothing()
    {
        // Any id other than "premium" is logged as unrecognized and unlocks nothing.
        var product = new Product { definition = new ProductDefinition { id = "coins" } };
        store.ProcessPurchase(new PurchaseEventArgs(product));
        Play("wait 0.1");

        Assert.Contains("ProcessPurchase: FAIL. Unrecognized product: 'coins'", output.ToString());
        Assert.False(ads.adsOffUnlocked);
    }

    [Fact]
    public void TheRestoreButtonHidesItselfOnLinux()
    {
        Play("wait 0.1");

        // On the Linux player the restore button is gone after a frame.
        Assert.Null(Find("Restore Button"));
    }

    [Fact]
    public void RestoreWaitsForTheStoreAndRestoresOnlyThroughApple()
    {
        // A fresh launch: the store is not yet initialized.
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            // These static handles outlive a scene, so they are nulled by reflection to make
            // IAPManager see an uninitialized store.
            typeof(IAPManager).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        Application.platform = RuntimePlatform.IPhonePlayer;
        // The first click on iPhone fails with "Not initialized".
        Play("click Restore Button");
        Assert.Contains("RestorePurchases FAIL. Not initialized.", output.ToString());

        // A second click gets past that check; restore starts and reports True, yet premium stays
        // locked.
        Play("click Restore Button");
        Assert.Contains("RestorePurchases started ...", output.ToString());
        Assert.Contains("RestorePurchases continuing: True", output.ToString());
        Assert.False(store.premiumUnlocked);

        // Any platform other than Apple's is refused, and the log names it.
        Application.platform = RuntimePlatform.Android;
        Play("click Restore Button");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", output.ToString());
    }
}
