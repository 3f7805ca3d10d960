/*
 * Runs the track picker: the player steps through the configured tracks, hears a preview of each,
 * buys locked ones with coins, unlocks and opens the voice recorder, and confirms a choice before
 * returning to the previous panel. OnOpened builds allSelectableMusic from the config entries in
 * order and finds the saved track's index. The next and previous buttons wrap that index and go
 * through RefreshWithIndex, which restarts the preview and calls RefreshGUI. RefreshGUI first runs
 * CheckOwnedMusic, which sets lockedMusic, the hint state and the buy button, and the rest of the
 * panel is drawn from that flag. Any popup closing restarts the preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MusicSelectGui : MenuPanel 
{
    public DjDeck djDeck;
    
    public Animator voiceMakerAnimator;
    public Animator djDeckAnimator;

    /// <summary>
    /// Coin price of unlocking the voice recorder in ButtonShowVoiceMaker.
    /// </summary>
    public int lockPrice = 1000;

    public Text musicCostText;
    public Text coinsText;
    public VoicemakerController voicemakerController;

    public HintController hintController;

    public MenuPanel coinPopup;

    public Button voiceMakerRecordButton;
    public Button nextButton;
    public Text lockText;

    /// <summary>
    /// Both start as empty lambdas, so Invoke in OnOpened and OnWillClose works with no
    /// subscribers.
    /// </summary>
    public static System.Action onOpenedMusicSelectGUI = () => { };
    public static System.Action onWillCloseMusicSelectGUI = () => { };

    /// <summary>
    /// Position in allSelectableMusic, which has the same order as ConfigDatabase's
    /// musicSelectEntries.
    /// </summary>
    private int selectedMusicIndex;
    private List<MusicType> allSelectableMusic = new List<MusicType>();

    private AudioEvents audioController;

    /// <summary>
    /// Set while an AnimatorCrossFade coroutine owns the deck animator, so cross-fades run one
    /// after another.
    /// </summary>
    private bool crossFade;
    /// <summary>
    /// True when the shown track has a config entry with cost above zero that the save doesn't own;
    /// it decides the text color, the hint, and whether confirming keeps the old track.
    /// </summary>
    private bool lockedMusic;
    /// <summary>
    /// Whether the buy button is currently shown, so its animator trigger fires only on a change.
    /// </summary>
    private bool activeBuyMusicButton;


    private void RefreshWithIndex(int selectedMusicIndex)
    {
        // The parameter hides the field of the same name; both callers pass the field.
        MusicType musicType = allSelectableMusic[selectedMusicIndex];

        // All music is stopped first so only the new track's preview plays.
        audioController.player.StopAllMusic();
        audioController.player.Play(ConfigDatabase.Instance.GetMusic(musicType).sampleId, 1);

        RefreshGUI();
    }

    private void CheckOwnedMusic()
    {
        // Example: a track whose entry costs 500 and is not in the save gives lockedMusic true,
        // cost text 500 and the locked hint; a cost of 0 or an owned track is never locked. Only
        // the first matching entry is used.
        bool wasLocked = lockedMusic;

        lockedMusic = false;
        MusicType musicType = allSelectableMusic[selectedMusicIndex];

        foreach (ConfigDatabase.MusicSelectEntry entry in ConfigDatabase.Instance.musicSelectEntries)
        {
            if (entry.musicType == musicType && !SaveManager.Instance.HasMusic(musicType) && entry.cost > 0)
            {
                ShowBuyMusicButtonAnimation(true);

                lockedMusic = true;
                musicCostText.text = entry.cost.ToString();

                hintController.ChangeState(HintController.State.SelectLockedMusic);
                break;
            }
        }

        if (!lockedMusic)
        {
            hintController.ChangeState(HintController.State.SelectOwnedMusic);

            // Hides the buy button when leaving a locked track, or if it is still shown.
            if (wasLocked || activeBuyMusicButton)
            {
                ShowBuyMusicButtonAnimation(false);
            }
        }
    }

    private void RefreshGUI()
    {
        CheckOwnedMusic();

        Color textColor;
        if (!lockedMusic)
        {
            textColor = Database.Instance.GetColor(ColorType.ButtonVoiceMakerWhite);                
        }            
        else
        {
            textColor = Database.Instance.GetColor(ColorType.TextVoiceMakerOrange);               
        }            

        MusicType musicType = allSelectableMusic[selectedMusicIndex];

        // IngameBeat gets the stopped deck animations; every other track plays the beat and
        // lights.
        if (musicType == MusicType.IngameBeat)
        {
            ShowDjDeckLightsAnimation(false);
        }            
        else
        {
            ShowDjDeckLightsAnimation(true);
        }
        
        djDeck.SelectMusic(ConfigDatabase.Instance.GetMusic(musicType).musicName, ConfigDatabase.Instance.GetMusic(musicType).spriteResourceName, textColor);

        // The lock label stays visible unless the UnlockRecorder pref, whose key is passed through
        // playerPrefsAdd, is 1, which ButtonShowVoiceMaker writes after a purchase.
        lockText.gameObject.SetActive(true);


        if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("UnlockRecorder")) == 1)
        {
            lockText.gameObject.SetActive(false);
        }
       


        RefreshCoins();
    }

    private void RefreshCoins()
    {
        coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
    }

    private void ShowBuyMusicButtonAnimation(bool show)
    {
        string animation;
        if (show)
        {
            animation = "show buy button";        
        }            
        else
        {
            animation = "hide buy button";
        }            

        // Repeated calls with the same value set no new trigger, so triggers don't pile up in the
        // animator.
        if (activeBuyMusicButton != show)
        {
            djDeckAnimator.SetTrigger(animation);
        }            

        activeBuyMusicButton = show;
    }

    private void ShowDjDeckLightsAnimation(bool show)
    {
        string[] animations;
        if (show)
        {
            animations = new string[2] { "DJ Deck Beat", "DJ Deck Lights" };
        }           
        else
        {
            animations = new string[2] { "DJ Deck Stop", "DJ Deck Lights Stop" };
        }
            

        // Both coroutines start together but run in turn: the first sets crossFade before its
        // first yield, so the second waits. For show, Beat fades in at once and Lights roughly 0.2
        // s later.
        for (int i = 0; i < animations.Length; i++)
        {
            StartCoroutine(AnimatorCrossFade(animations[i], 0.2f));
        }
    }

    private IEnumerator AnimatorCrossFade(string animationName, float fadeTime = 0.01f)
    {
        // Waits a frame at a time until no other cross-fade holds the animator.
        while (crossFade)
            yield return null;

        crossFade = true;
        yield return null;

        djDeckAnimator.CrossFade(animationName, fadeTime);
        yield return new WaitForSeconds(fadeTime);

        crossFade = false;
    }

    private IEnumerator SelectRecordButton()
    {
        // Selects the record button a quarter second after the voice maker show trigger is set.
        yield return new WaitForSeconds(0.25f);
        EventSystem.current.SetSelectedGameObject(voiceMakerRecordButton.gameObject);
    }

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        // Any popup closing on the popup layer restarts the preview. The handler is removed again
        // in OnWillClose, so the two must stay paired or handlers build up across openings.
        this.MenuSystem.popupLayer.panelWillClose += PopupWillClose;

		// A cross-fade coroutine stopped while the panel was inactive can leave the flag set,
		// which would make every later cross-fade wait forever.
		crossFade = false;

        onOpenedMusicSelectGUI.Invoke();

        if (GameController.Instance != null)
        {
            audioController = GameController.Instance.audioController;
        }            
        else if (MenuController.Instance != null)
        {
            audioController = MenuController.Instance.audioController;
        }            

        MusicType selectedMusic = SaveManager.Instance.GetSelectedMusic();
        selectedMusicIndex = 0; // default value in case someone managed to select something that is not in the list

        // Rebuilt on each open from the config entries; if the saved track appears more than once,
        // the last match wins.
        allSelectableMusic = new List<MusicType>(ConfigDatabase.Instance.musicSelectEntries.Length);
        for (int i = 0; i < ConfigDatabase.Instance.musicSelectEntries.Length; i++)
        {
            ConfigDatabase.MusicSelectEntry entry = ConfigDatabase.Instance.musicSelectEntries[i];
            allSelectableMusic.Add(entry.musicType);

            if (entry.musicType == selectedMusic)
            {
                selectedMusicIndex = i;
            }
        }

        // The first CheckOwnedMusic then shows the buy button only if the track is locked.
        activeBuyMusicButton = false;

        // The preview uses the saved track, which can differ from the entry at index 0 when that
        // track is missing from the list.
        audioController.player.Play(ConfigDatabase.Instance.GetMusic(selectedMusic).sampleId, 1);
        // RefreshGUI below replaces this with the owned or locked hint, since CheckOwnedMusic
        // always sets one.
        hintController.ChangeState(HintController.State.Default);

        RefreshGUI();
    }

    public override void OnWillClose()
    {
        base.OnWillClose();

        this.MenuSystem.popupLayer.panelWillClose -= PopupWillClose;

        onWillCloseMusicSelectGUI.Invoke();
    }

    public void ButtonNextMusic()
    {
        // Wraps at the ends: with five tracks, next from 4 gives 0 and previous from 0 gives 4.
        selectedMusicIndex++;
        if (selectedMusicIndex >= allSelectableMusic.Count)
        {
            selectedMusicIndex = 0;
        }            

        RefreshWithIndex(selectedMusicIndex);
    }

    public void ButtonPreviousMusic()
    {
        selectedMusicIndex--;
        if (selectedMusicIndex < 0)
        {
            selectedMusicIndex = allSelectableMusic.Count - 1;
        }            

        RefreshWithIndex(selectedMusicIndex);
    }

    public void ButtonSelectMusicAndBack()
    {
        // The voice maker is enabled, then told to stop, along with all music.
        if (!voicemakerController.enabled)
        {
            voicemakerController.enabled = true;
        }
            

        audioController.player.StopAllMusic();
        voicemakerController.ButtonPressed(VoicemakerController.ActionType.Stop);
        // An owned track becomes the selection, through GameController during a game or straight
        // into the save otherwise.
        if (!lockedMusic)
        {
            if (GameController.Instance!= null)
            {
                GameController.Instance.SelectMusic(allSelectableMusic[selectedMusicIndex]);
            }
            else
            {
                SaveManager.Instance.SetSelectedMusic(allSelectableMusic[selectedMusicIndex]);
            }

            AnalyticsManager.LogEvent("MusicChanged", "number", selectedMusicIndex.ToString());
        }
        else
        {
            // A locked track is never committed: the saved track's index is looked up again and
            // that track is selected once more.
            MusicType selectedMusic = SaveManager.Instance.GetSelectedMusic();

            for (int i = 0; i < ConfigDatabase.Instance.musicSelectEntries.Length; i++)
            {
                ConfigDatabase.MusicSelectEntry entry = ConfigDatabase.Instance.musicSelectEntries[i];
                allSelectableMusic.Add(entry.musicType);

                if (entry.musicType == selectedMusic)
                {
                    selectedMusicIndex = i;
                }
            }

            if (GameController.Instance != null)
            {
                GameController.Instance.SelectMusic(allSelectableMusic[selectedMusicIndex]);
            }
            else
            {
                SaveManager.Instance.SetSelectedMusic(allSelectableMusic[selectedMusicIndex]);
            }
        }

        // Outside Android, voicemaker usage is logged only when at least one record or override
        // voice exists; the record count goes through RoundDown with 5.
        if (PlatformChecker.PlatformType != PlatformTypes.ANDROID)
        {
            Dictionary<string, string> analyticsData = new Dictionary<string, string>();
            if (voicemakerController.recordNumber > 0)
            {
                analyticsData.Add("records", AnalyticsManager.RoundDown(voicemakerController.recordNumber, 5).ToString());
            }
            if (voicemakerController.overrideVoices != null && voicemakerController.overrideVoices.Count > 0)
            {
                analyticsData.Add("voices", voicemakerController.overrideVoices.Count.ToString());
            }
            if (analyticsData.Count > 0)
            {
                AnalyticsManager.LogEvent("VoicemakerVoicesRecorded", analyticsData);
            }
        }
        
        this.MenuSystem.guiLayer.OpenPreviousPanel();
    }

    public void ButtonBuyMusic()
    {
        MusicType musicType = allSelectableMusic[selectedMusicIndex];
        int totalCoins = SaveManager.Instance.GetTotalCollectedCoins();
        int cost = ConfigDatabase.Instance.GetMusic(musicType).cost;
        // Example: 1200 coins and a cost of 1000 buy the track and leave 200; RefreshGUI then sees
        // it owned, hides the buy button, and focus moves to the next button. With 300 coins the
        // coin popup opens with difference 700.
        if (totalCoins >= cost)
        {
            AnalyticsManager.LogEvent("MusicPurchased_" + selectedMusicIndex, null);
            SaveManager.Instance.ReduceCoins(cost);
            SaveManager.Instance.AddOwnedMusic(musicType);
            RefreshGUI();

            EventSystem.current.SetSelectedGameObject(nextButton.gameObject);

            PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.SongPurchased.ToString(), cost);

            Plugin_Miririo.EventUseItem("coin", cost.ToString(), "music:" + musicType.ToString(),coinpl.traslate(SaveManager.Instance.GetTotalCollectedCoins()));

        }
        else
        {
            // Music stops before the coin popup opens; PopupWillClose restarts the preview when it
            // closes.
            audioController.player.StopAllMusic();
            int difference = Mathf.Abs(totalCoins - cost);

            Hashtable data = new Hashtable();
            data.Add("difference", difference);
            data.Add("Something", "解锁该音乐");
            this.MenuSystem.popupLayer.OpenPanel(coinPopup, data);
        }
    }

    private void PopupWillClose(MenuPanel panel)
    {
        // Runs for every popup closing on the popup layer while this panel is open, including the
        // coin and message popups.
        MusicType musicType = allSelectableMusic[selectedMusicIndex];
        audioController.player.StopAllMusic();
        audioController.player.Play(ConfigDatabase.Instance.GetMusic(musicType).sampleId, 1);
    }

    public void StopSampleMusic()
    {
        // Stops only this track's preview sample, leaving other music alone.
        MusicType musicType = allSelectableMusic[selectedMusicIndex];
        audioController.player.Stop(ConfigDatabase.Instance.GetMusic(musicType).sampleId);
    }

    public void ButtonShowVoiceMaker()
    {
        // Two stages: until the pref is 1 the button buys the recorder for lockPrice coins; after
        // that it opens the voice maker.
        if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("UnlockRecorder")) != 1)
        {
            int totalCoins = SaveManager.Instance.GetTotalCollectedCoins();
            // Example: 1500 coins with lockPrice 1000 unlock it and leave 500; 400 coins open the
            // coin popup with difference 600.
            if (totalCoins >= this.lockPrice)
            {
                PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("UnlockRecorder"), 1);
                AnalyticsManager.LogEvent("open Recorder", null);
                SaveManager.Instance.ReduceCoins(this.lockPrice);
                RefreshGUI();
                Plugin_Miririo.EventUseItem("coin", "1000", "music:UnlockRecorder", coinpl.traslate(SaveManager.Instance.GetTotalCollectedCoins()));
            }
            else
            {
                audioController.player.StopAllMusic();
                int difference = Mathf.Abs(totalCoins - this.lockPrice);

                Hashtable data = new Hashtable();
                data.Add("difference", difference);
                data.Add("Something", "解锁该功能");
                this.MenuSystem.popupLayer.OpenPanel(coinPopup, data);
            }
        }
        else
        {
            // Opening requires record-audio permission; the voice maker starts with record count
            // 0, the preview stopped, and voice type Jump001 with 0.
            if (ApplicationPermissions.CheckPermission(PermissionType.RECORD_AUDIO))
            {
                voicemakerController.recordNumber = 0;
                MusicType musicType = allSelectableMusic[selectedMusicIndex];
                audioController.player.Stop(ConfigDatabase.Instance.GetMusic(musicType).sampleId);
                voiceMakerAnimator.SetTrigger("show");
                this.voicemakerController.ButtonChangeVoicemakerTypePressed(VoiceType.Jump001, 0);
                this.voicemakerController.RefreshGUI();
                if (PlatformChecker.PlatformType == PlatformTypes.ANDROID)
                {
                    StartCoroutine(SelectRecordButton());
                }

                AnalyticsManager.LogEvent("VoicemakerButtonPressed");
            }
            else
            {
                // Without permission, the OK button closes the popup and requests it; the player
                // must press the button again to open the voice maker.
                string message = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Voicemaker.Message.2");
                string ok = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");

                this.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, message, 1, new Color[1] { Color.green }, new string[1] { ok }, (button) =>
                {
                    if (button == 0)
                    {
                        this.MenuSystem.popupLayer.CloseCurrent();
                        ApplicationPermissions.RequestPermissions(PermissionType.RECORD_AUDIO);
                    }
                });
            }
        }
    }
}
