/*
 * Wires the Android backends for the game's services into a PluginManager: a game platform with
 * leaderboards and achievements, a purchase backend with its license key and store products, an
 * analytics backend with event ids, and cloud saving. Setup runs four steps, and each one builds
 * one backend, registers name-to-id pairs on it and stores it on the manager. Every pair maps an
 * in-game enum member, turned into a string with ToString, to an external id. The rest of the game
 * can then name products, boards, achievements and events by enum alone. The steps mix the
 * pluginManager argument with the PluginManager.Instance singleton, so Setup expects to be given
 * that singleton.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own; everything it builds is stored on the manager passed in or on
/// PluginManager.Instance.
/// </summary>
public class PluginSetupAndroid : IPluginSetup
{
    /// <summary>
    /// No step reads a backend built by another step, so the order of the four calls does not
    /// matter. Each step only needs its own backend assigned before its own Add calls run.
    /// </summary>
    public void Setup(PluginManager pluginManager)
    {
        SetupGamePlatform(pluginManager);
        SetupMicrotranzactions(pluginManager);
        SetupAnalyitcs(pluginManager);
        SetupCloudSave(pluginManager);
    }

    /// <summary>
    /// Unlike the other steps, the analytics backend gets all eighteen of its event mappings while
    /// still a local variable. It is placed on the manager only at the end.
    /// </summary>
    private void SetupAnalyitcs(PluginManager pluginManager)
    {
        GooglePlayAnalyitcs googlePlayAnalytics = new GooglePlayAnalyitcs();
        // Keys come from enum ToString, so GooglePlayEvents.StageFailed registers under the string
        // "StageFailed". Renaming an enum member therefore changes the key it is registered under.
        googlePlayAnalytics.AddEvent(GooglePlayEvents.DailyChallengeReward.ToString(), "YOUR_EVENT_ID_DAILY_CHALLENGE_REWARD");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.DoubleCoinSucceeded.ToString(), "YOUR_EVENT_ID_DOUBLE_COIN_SUCCEEDED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.OfferWallCompleted.ToString(), "YOUR_EVENT_ID_OFFER_WALL_COMPLETED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.CoinsPurchased.ToString(), "YOUR_EVENT_ID_COINS_PURCHASED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.CharacterSpinned.ToString(), "YOUR_EVENT_ID_CHARACTER_SPINNED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.CheckpointUsed.ToString(), "YOUR_EVENT_ID_CHECKPOINT_USED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.SongPurchased.ToString(), "YOUR_EVENT_ID_SONG_PURCHASED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.InterstitialAppeared.ToString(), "YOUR_EVENT_ID_INTERSTITIAL_APPEARED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.RewardedVideoWatched.ToString(), "YOUR_EVENT_ID_REWARDED_VIDEO_WATCHED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.Tutorial1Succeeded.ToString(), "YOUR_EVENT_ID_TUTORIAL1_SUCCEEDED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.Tutorial2Succeeded.ToString(), "YOUR_EVENT_ID_TUTORIAL2_SUCCEEDED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.Tutorial3Succeeded.ToString(), "YOUR_EVENT_ID_TUTORIAL3_SUCCEEDED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.Tutorial4Succeeded.ToString(), "YOUR_EVENT_ID_TUTORIAL4_SUCCEEDED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.StageSucceeded.ToString(), "YOUR_EVENT_ID_STAGE_SUCCEEDED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.StageFailed.ToString(), "YOUR_EVENT_ID_STAGE_FAILED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.DailyChallengeSucceeded.ToString(), "YOUR_EVENT_ID_DAILY_CHALLENGE_SUCCEEDED");
        googlePlayAnalytics.AddEvent(GooglePlayEvents.DailyChallengeFailed.ToString(), "YOUR_EVENT_ID_DAILY_CHALLENGE_FAILED");
        // StarsEarned is the eighteenth and last event; a new event needs both an enum member and
        // a line here.
        googlePlayAnalytics.AddEvent(GooglePlayEvents.StarsEarned.ToString(), "YOUR_EVENT_ID_STARS_EARNED");

        // Uses the argument rather than PluginManager.Instance, unlike the cloud save and purchase
        // steps.
        pluginManager.Analytics = googlePlayAnalytics;
    }

    /// <summary>
    /// The pluginManager argument is not read. The backend goes onto PluginManager.Instance, so it
    /// ends up on the same manager as the other backends only when Setup was given that instance.
    /// </summary>
    static void SetupCloudSave(PluginManager pluginManager)
    {
        PluginManager.Instance.CloudSave = new GooglePlayCloudSave();
    }

    /// <summary>
    /// Registers 39 products: seven store items from the Products enum and 32 characters from
    /// CharacterId, each character sold as its own product.
    /// </summary>
    static void SetupMicrotranzactions(PluginManager pluginManager)
    {
        GoogleMicrotransactions googleMicrotransactions = new GoogleMicrotransactions();
        // The license key is set before the backend is published on the manager, so it is already
        // in place whenever the manager exposes it.
        googleMicrotransactions.publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

        // Stored on the singleton, while the AddProduct calls below go through the pluginManager
        // argument. The products reach this backend only if that argument is
        // PluginManager.Instance.
        PluginManager.Instance.Microtransactions = googleMicrotransactions;

        // Most store ids end in the lower-cased enum name; for example, Products.SmallCoinPack
        // maps to an id ending ".smallcoinpack".
        pluginManager.Microtransactions.AddProduct(Products.UnlockPack2.ToString(), "com.zalderex.giveitup2.unlockpack2");
        pluginManager.Microtransactions.AddProduct(Products.UnlockPack3.ToString(), "com.zalderex.giveitup2.unlockpack3");
        pluginManager.Microtransactions.AddProduct(Products.SmallCoinPack.ToString(), "com.zalderex.giveitup2.smallcoinpack");
        pluginManager.Microtransactions.AddProduct(Products.MediumCoinPack.ToString(), "com.zalderex.giveitup2.mediumcoinpack");
        pluginManager.Microtransactions.AddProduct(Products.LargeCoinPack.ToString(), "com.zalderex.giveitup2.largecoinpack");
        pluginManager.Microtransactions.AddProduct(Products.RemoveAds.ToString(), "com.zalderex.giveitup2.removeads");
        // The id ends in the singular "freecheckpoint" while the enum member is plural
        // FreeCheckpoints. Store ids therefore have to be read from this table and cannot be
        // derived from enum names.
        pluginManager.Microtransactions.AddProduct(Products.FreeCheckpoints.ToString(), "com.zalderex.giveitup2.freecheckpoint");
        // Character unlocks go on the same backend as the packs, keyed by CharacterId name, so a
        // character key and a Products key must not be the same string.
        pluginManager.Microtransactions.AddProduct(CharacterId.Amigo.ToString(), "com.zalderex.giveitup2.amigo");
        pluginManager.Microtransactions.AddProduct(CharacterId.Beat.ToString(), "com.zalderex.giveitup2.beat");
        pluginManager.Microtransactions.AddProduct(CharacterId.Cap.ToString(), "com.zalderex.giveitup2.cap");
        pluginManager.Microtransactions.AddProduct(CharacterId.Cool.ToString(), "com.zalderex.giveitup2.cool");
        pluginManager.Microtransactions.AddProduct(CharacterId.Cyclops.ToString(), "com.zalderex.giveitup2.cyclops");
        pluginManager.Microtransactions.AddProduct(CharacterId.Dana.ToString(), "com.zalderex.giveitup2.dana");
        pluginManager.Microtransactions.AddProduct(CharacterId.DarkBoy.ToString(), "com.zalderex.giveitup2.darkboy");
        pluginManager.Microtransactions.AddProduct(CharacterId.Devil.ToString(), "com.zalderex.giveitup2.devil");
        pluginManager.Microtransactions.AddProduct(CharacterId.Elvis.ToString(), "com.zalderex.giveitup2.elvis");
        pluginManager.Microtransactions.AddProduct(CharacterId.Global.ToString(), "com.zalderex.giveitup2.global");
        pluginManager.Microtransactions.AddProduct(CharacterId.Kitt.ToString(), "com.zalderex.giveitup2.kitt");
        pluginManager.Microtransactions.AddProduct(CharacterId.Magic.ToString(), "com.zalderex.giveitup2.magic");
        pluginManager.Microtransactions.AddProduct(CharacterId.Marilyn.ToString(), "com.zalderex.giveitup2.marilyn");
        pluginManager.Microtransactions.AddProduct(CharacterId.Minion.ToString(), "com.zalderex.giveitup2.minion");
        pluginManager.Microtransactions.AddProduct(CharacterId.Nachos.ToString(), "com.zalderex.giveitup2.nachos");
        pluginManager.Microtransactions.AddProduct(CharacterId.Octogon.ToString(), "com.zalderex.giveitup2.octogon");
        pluginManager.Microtransactions.AddProduct(CharacterId.Octopus.ToString(), "com.zalderex.giveitup2.octopus");
        pluginManager.Microtransactions.AddProduct(CharacterId.Droid.ToString(), "com.zalderex.giveitup2.droid");
        pluginManager.Microtransactions.AddProduct(CharacterId.Saturn.ToString(), "com.zalderex.giveitup2.saturn");
        pluginManager.Microtransactions.AddProduct(CharacterId.Smurf.ToString(), "com.zalderex.giveitup2.smurf");
        pluginManager.Microtransactions.AddProduct(CharacterId.Sponge.ToString(), "com.zalderex.giveitup2.sponge");
        pluginManager.Microtransactions.AddProduct(CharacterId.Star.ToString(), "com.zalderex.giveitup2.star");
        pluginManager.Microtransactions.AddProduct(CharacterId.T1000.ToString(), "com.zalderex.giveitup2.t1000");
        pluginManager.Microtransactions.AddProduct(CharacterId.Zoe.ToString(), "com.zalderex.giveitup2.zoe");
        pluginManager.Microtransactions.AddProduct(CharacterId.Thunderbolt.ToString(), "com.zalderex.giveitup2.thunderbolt");
        pluginManager.Microtransactions.AddProduct(CharacterId.Sweet.ToString(), "com.zalderex.giveitup2.sweet");
        pluginManager.Microtransactions.AddProduct(CharacterId.Cat.ToString(), "com.zalderex.giveitup2.cat");
        pluginManager.Microtransactions.AddProduct(CharacterId.LittleGirl.ToString(), "com.zalderex.giveitup2.littlegirl");
        pluginManager.Microtransactions.AddProduct(CharacterId.Panda.ToString(), "com.zalderex.giveitup2.panda");
        pluginManager.Microtransactions.AddProduct(CharacterId.Owl.ToString(), "com.zalderex.giveitup2.owl");
        pluginManager.Microtransactions.AddProduct(CharacterId.Ett.ToString(), "com.zalderex.giveitup2.ett");
        // Fox is the 32nd and last character; a purchasable character needs a line here as well as
        // its enum member.
        pluginManager.Microtransactions.AddProduct(CharacterId.Fox.ToString(), "com.zalderex.giveitup2.fox");
    }

    /// <summary>
    /// Registers 30 leaderboards (27 numbered stages plus three daily challenge difficulties), then
    /// 14 achievements.
    /// </summary>
    static void SetupGamePlatform(PluginManager pluginManager)
    {
        // Assigned through the argument, yet the leaderboard calls below read
        // PluginManager.Instance. The boards land on this platform object only if both refer to
        // the same manager.
        pluginManager.GamePlatform = new GooglePlayPlatform();

        // Stage names are zero-padded, so the key is "Stage01", not "Stage1". Any key built from a
        // stage number needs the same two-digit padding.
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage01.ToString(), "YOUR_LEADERBOARD_ID_STAGE01");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage02.ToString(), "YOUR_LEADERBOARD_ID_STAGE02");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage03.ToString(), "YOUR_LEADERBOARD_ID_STAGE03");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage04.ToString(), "YOUR_LEADERBOARD_ID_STAGE04");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage05.ToString(), "YOUR_LEADERBOARD_ID_STAGE05");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage06.ToString(), "YOUR_LEADERBOARD_ID_STAGE06");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage07.ToString(), "YOUR_LEADERBOARD_ID_STAGE07");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage08.ToString(), "YOUR_LEADERBOARD_ID_STAGE08");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage09.ToString(), "YOUR_LEADERBOARD_ID_STAGE09");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage10.ToString(), "YOUR_LEADERBOARD_ID_STAGE10");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage11.ToString(), "YOUR_LEADERBOARD_ID_STAGE11");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage12.ToString(), "YOUR_LEADERBOARD_ID_STAGE12");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage13.ToString(), "YOUR_LEADERBOARD_ID_STAGE13");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage14.ToString(), "YOUR_LEADERBOARD_ID_STAGE14");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage15.ToString(), "YOUR_LEADERBOARD_ID_STAGE15");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage16.ToString(), "YOUR_LEADERBOARD_ID_STAGE16");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage17.ToString(), "YOUR_LEADERBOARD_ID_STAGE17");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage18.ToString(), "YOUR_LEADERBOARD_ID_STAGE18");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage19.ToString(), "YOUR_LEADERBOARD_ID_STAGE19");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage20.ToString(), "YOUR_LEADERBOARD_ID_STAGE20");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage21.ToString(), "YOUR_LEADERBOARD_ID_STAGE21");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage22.ToString(), "YOUR_LEADERBOARD_ID_STAGE22");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage23.ToString(), "YOUR_LEADERBOARD_ID_STAGE23");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage24.ToString(), "YOUR_LEADERBOARD_ID_STAGE24");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage25.ToString(), "YOUR_LEADERBOARD_ID_STAGE25");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage26.ToString(), "YOUR_LEADERBOARD_ID_STAGE26");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.Stage27.ToString(), "YOUR_LEADERBOARD_ID_STAGE27");
        // The daily challenge has one board per difficulty, so scores from Easy, Medium and Hard
        // are ranked separately.
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.DailyEasy.ToString(), "YOUR_LEADERBOARD_ID_DAILY_EASY");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.DailyMedium.ToString(), "YOUR_LEADERBOARD_ID_DAILY_MEDIUM");
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboards.DailyHard.ToString(), "YOUR_LEADERBOARD_ID_DAILY_HARD");

        // Achievements are added through the argument, unlike the leaderboards above, and are
        // keyed by Achievements enum name.
        pluginManager.GamePlatform.AddAchievement(Achievements.TrialAndError.ToString(), "YOUR_ACHIEVEMENT_ID_TRIAL_AND_ERROR");
        pluginManager.GamePlatform.AddAchievement(Achievements.AllShiny.ToString(), "YOUR_ACHIEVEMENT_ID_ALL_SHINY");
        pluginManager.GamePlatform.AddAchievement(Achievements.TheHiddenLevel.ToString(), "YOUR_ACHIEVEMENT_ID_THE_HIDDEN_LEVEL");
        pluginManager.GamePlatform.AddAchievement(Achievements.ChallengeAccepted.ToString(), "YOUR_ACHIEVEMENT_ID_CHALLENGE_ACCEPTED");
        pluginManager.GamePlatform.AddAchievement(Achievements.EasyAsAPie.ToString(), "YOUR_ACHIEVEMENT_ID_EASY_AS_A_PIE");
        pluginManager.GamePlatform.AddAchievement(Achievements.YouAreNotPrepared.ToString(), "YOUR_ACHIEVEMENT_ID_YOU_ARE_NOT_PREPARED");
        pluginManager.GamePlatform.AddAchievement(Achievements.ThePathOfGlass.ToString(), "YOUR_ACHIEVEMENT_ID_THE_PATH_OF_GLASS");
        pluginManager.GamePlatform.AddAchievement(Achievements.PileOfGold.ToString(), "YOUR_ACHIEVEMENT_ID_PILE_OF_GOLD");
        pluginManager.GamePlatform.AddAchievement(Achievements.EveryNookAndCranny.ToString(), "YOUR_ACHIEVEMENT_ID_EVERY_NOOK_AND_CRANNY");
        pluginManager.GamePlatform.AddAchievement(Achievements.CollectEmAll.ToString(), "YOUR_ACHIEVEMENT_ID_COLLECT_EM_ALL");
        pluginManager.GamePlatform.AddAchievement(Achievements.ThreeTimesTheCharm.ToString(), "YOUR_ACHIEVEMENT_ID_THREE_TIMES_THE_CHARM");
        pluginManager.GamePlatform.AddAchievement(Achievements.IDontGiveUp.ToString(), "YOUR_ACHIEVEMENT_ID_I_DONT_GIVE_UP");
        pluginManager.GamePlatform.AddAchievement(Achievements.AlmostHadIt.ToString(), "YOUR_ACHIEVEMENT_ID_ALMOST_HAD_IT");
        pluginManager.GamePlatform.AddAchievement(Achievements.MissedSomething.ToString(), "YOUR_ACHIEVEMENT_ID_MISSED_SOMETHING");
    }
}
