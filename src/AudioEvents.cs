/*
 * Turns game and menu events into calls on one shared native audio player, deciding which clips to
 * load, play, stop or fade. Start subscribes to static UI events and preloads a first set of
 * sounds, and OnDestroy removes those same subscriptions. InitializeMenuAudio resets the player
 * for the menu. InitializeGameAudio hooks the GameController events and records the chosen music,
 * after which OnGameInitialized loads three music layers and starts coroutines that load voices
 * and sounds a little at a time. A sound can be replaced by a recorded voice when
 * SaveManager.ExistsVoiceMakers lists a voice the database maps to it, and the flags endGame,
 * gameStarted and laneChange decide which game events still make sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioEvents : MonoBehaviour
{

    /// <summary>
    /// Instantiated once in Initialize and parented under this object; if it is null, no database
    /// copy is created here.
    /// </summary>
    public AudioDatabase audioDatabasePrefab;
    /// <summary>
    /// Holds the copy made from the prefab; lookups in this class go through AudioDatabase.Instance
    /// rather than through this field.
    /// </summary>
    [HideInInspector]
    public AudioDatabase audioDatabase;
    /// <summary>
    /// Every load, play, stop and fade in this class goes through this player; InitializeGameAudio
    /// sets its musicFadeTime to one beat.
    /// </summary>
    public NativeSourceManager player;
    public CharacterSoundsManager characterSoundsManager;
    /// <summary>
    /// Set by OnGameEnded and cleared by OnGameInitialized; while it is true, lane changes cause no
    /// fades or jump-up sounds, and ball blinks may play a sound.
    /// </summary>
    private bool endGame;
    /// <summary>
    /// Only a failed run (false) lets OnBallBlinkInResults play the blink sound.
    /// </summary>
    private bool successEndGame;
    /// <summary>
    /// Set by a one-step lane climb; while set, the next SpringNow action plays no character sound
    /// and clears it. The one-argument OnLaneChange also clears it.
    /// </summary>
    private bool laneChange;
    /// <summary>
    /// Turns true 0.1 s after OnGameStarted and false on game end; checkpoint sounds only play
    /// while it is true.
    /// </summary>
    private bool gameStarted;
    /// <summary>
    /// First of three consecutive music values used as the easy, medium and hard layers; see
    /// GetIngameMusicType.
    /// </summary>
    private MusicType ingameEasyMusic = MusicType.Ingame001;
    /// <summary>
    /// Rebuilt by each LoadAllVoice run; it stays null until the first run starts.
    /// </summary>
    private List<VoiceType> jumpVoiceList;

    #region Unity Callbacks

    private void Start()
    {
        Initialize();
    }

    private void OnDestroy()
    {
        Release();
    }

    #endregion

    /// <summary>
    /// Each += below has a matching -= in Release; a static event keeps a reference to this
    /// component until its handler is removed.
    /// </summary>
    private void Initialize()
    {
        if (audioDatabasePrefab != null)
        {
			audioDatabase = Instantiate(audioDatabasePrefab);
            audioDatabase.transform.parent = transform;
        }

        player.Initialize(3, NativeAudioType.Sound);
        player.Load(SoundType.Game_StartAnim_01, true);
        player.Load(SoundType.Game_EndAnim_01, true);
        player.Load(SoundType.Game_Blob_Reveal_01, true);
        player.Load(SoundType.Game_Jumped_Up, true);
        player.Load(SoundType.GUI_Reveal, false);
        player.Load(SoundType.GUI_Tap, false);
        player.Load(SoundType.Game_VendingMachine_Rolling, true);
        player.Load(SoundType.Game_VendingMachine_Win, true);
        player.Load(SoundType.Game_Checkpoint, true);
        player.Load(SoundType.Game_Coins, true);

        MenuPanel.OnOpenedEventForSound += OnOpenedPanel;
        MenuPanel.OnClosedEvent += OnClosedPanel;
        ButtonController.onPlayClickSoundEvent += OnButtonClick;
        NativeAudioSource.onEndFadeIn += OnEndFadeIn;
        CharacterSelectGui.onSkipAnimations += OnSkipAnimations;
        CharacterSelectGui.onStartMachineCreateCharacter += OnStartMachineCreateCharacter;
        CharacterSelectGui.onStartMachineDestroyCharacter += OnStartMachineDestroyCharacter;
        CharacterSelectGui.onCreatedCharacter += OnCreatedCharacter;
        SlotmachineGui.onVendingMachineRolling += OnVendingMachineRolling;
        SlotmachineGui.onVendingMachineEnd += OnVendingMachineEnd;
        ResultsGui.onLightUpStarsEvent += OnLightUpStarsEvent;
        ResultsGui.onCoinAnimationFinishedEvent += OnCoinAnimationFinishedEvent;
        SaveManager.onReduceCoinsEvent += OnReduceCoinsEvent;
        VoicemakerController.onSavedVoice += OnSavedVoice;
        StartMachineAnimationController.onFortyogas += OnFortyogas;
        MusicSelectGui.onOpenedMusicSelectGUI += OnOpenedMusicSelectGUI;
        MusicSelectGui.onWillCloseMusicSelectGUI += OnWillCloseMusicSelectGUI;
    }

    /// <summary>
    /// Removes only the static handlers added in Initialize; the GameController handlers added in
    /// InitializeGameAudio and OnGameInitialized are not removed here.
    /// </summary>
    private void Release()
    {
        MenuPanel.OnOpenedEventForSound -= OnOpenedPanel;
        MenuPanel.OnClosedEvent -= OnClosedPanel;
        ButtonController.onPlayClickSoundEvent -= OnButtonClick;
        NativeAudioSource.onEndFadeIn -= OnEndFadeIn;
        CharacterSelectGui.onSkipAnimations -= OnSkipAnimations;
        CharacterSelectGui.onStartMachineCreateCharacter -= OnStartMachineCreateCharacter;
        CharacterSelectGui.onStartMachineDestroyCharacter -= OnStartMachineDestroyCharacter;
        CharacterSelectGui.onCreatedCharacter -= OnCreatedCharacter;
        SlotmachineGui.onVendingMachineRolling -= OnVendingMachineRolling;
        SlotmachineGui.onVendingMachineEnd -= OnVendingMachineEnd;
        ResultsGui.onLightUpStarsEvent -= OnLightUpStarsEvent;
        ResultsGui.onCoinAnimationFinishedEvent -= OnCoinAnimationFinishedEvent;
        SaveManager.onReduceCoinsEvent -= OnReduceCoinsEvent;
        VoicemakerController.onSavedVoice -= OnSavedVoice;
        StartMachineAnimationController.onFortyogas -= OnFortyogas;
        MusicSelectGui.onOpenedMusicSelectGUI -= OnOpenedMusicSelectGUI;
        MusicSelectGui.onWillCloseMusicSelectGUI -= OnWillCloseMusicSelectGUI;
    }

    /// <summary>
    /// Clears all three clip types, then loads the menu track and starts it. The same integer
    /// argument of Play takes 0, 1 and 2 for the three game layers in OnGameStarted.
    /// </summary>
    public void InitializeMenuAudio()
    {
        // Voice clips are not loaded again here; LoadAllVoice does that in a game and after the
        // music select screen closes.
        player.UnloadAll(NativeAudioType.Music);
        player.UnloadAll(NativeAudioType.Sound);
        player.UnloadAll(NativeAudioType.Voice);
        player.Initialize(4, NativeAudioType.Music);
        player.Initialize(3, NativeAudioType.Sound);
        player.Load(new MusicType[] { MusicType.Menu001 }, false);
        player.Play(MusicType.Menu001, 1, false, false);
    }

    /// <summary>
    /// OnGameInitialized is attached here, so the game's loading sounds only happen if this runs
    /// before GameController raises onInitialized. Calling it twice on the same controller adds
    /// each handler twice.
    /// </summary>
    public void InitializeGameAudio(MusicType selectedMusic)
    {
        GameController.Instance.onGameStarted += OnGameStarted;
        GameController.Instance.onCheckpoint += OnCheckpoint;
        GameController.Instance.onGameEnded += OnGameEnded;
        GameController.Instance.onInitialized += OnGameInitialized;
        GameController.Instance.ballController.onBallAction += OnBallAction;
        GameController.Instance.onBallAppeared += OnBallAppeared;
        GameController.Instance.onPickup += OnPickUp;
        GameController.Instance.levelController.onGlassTileCrackEvent += OnGlassTileCrack;
        GameController.Instance.ballController.onGlassTileBreakEvent += OnGlassTileBreak;
        GameController.Instance.onMusicSelected += OnChangeIngameMusicType;

        ingameEasyMusic = selectedMusic;
        // Lane crossfades last one beat of the current timeline.
        player.musicFadeTime = BeatController.Instance.Timeline.GetBeatLength();
    }

    #region Ui sound void

    private void OnEndFadeIn()
    {

    }

    /// <summary>
    /// Unity's overloaded equality reports a destroyed component as null, and this check keeps
    /// StartCoroutine from running on one.
    /// </summary>
    private void OnOpenedPanel(int buttonAnimatonNumber, float buttonAnimatonDelay, bool buttonAnimationFirst)
    {
        if (this != null)
        {
            StartCoroutine(StartOpenedPanelSounds(buttonAnimatonNumber, buttonAnimatonDelay, buttonAnimationFirst));
        }
    }

    private void OnClosedPanel()
    {

    }

    /// <summary>
    /// Waits one frame, then plays the reveal sound once per button, before or after each delay.
    /// Example: 3 buttons, 0.1 s delay, first=true gives sounds at 0, 0.1 and 0.2 s; first=false
    /// gives 0.1, 0.2 and 0.3 s. A count of zero or less plays nothing.
    /// </summary>
    private System.Collections.IEnumerator StartOpenedPanelSounds(int buttonAnimatonNumber, float buttonAnimatonDelay, bool buttonAnimationFirst)
    {
        yield return null;

        for (int i = 0; i < buttonAnimatonNumber; i++)
        {
            if (buttonAnimationFirst)
            {
                player.Play(SoundType.GUI_Reveal, false, 4);
                yield return new WaitForSeconds(buttonAnimatonDelay);
            }
            else
            {
                yield return new WaitForSeconds(buttonAnimatonDelay);
                player.Play(SoundType.GUI_Reveal, false, 4);
            }
        }
    }

    private void OnVendingMachineRolling()
    {
        player.Play(SoundType.Game_VendingMachine_Rolling, true, 4);
    }

    private void OnVendingMachineEnd()
    {
        player.Play(SoundType.Game_VendingMachine_Win, true, 4);
    }

    private void OnStartMachineCreateCharacter()
    {
        player.Play(SoundType.Game_StartAnim_01, false, 4);
    }

    private void OnStartMachineDestroyCharacter()
    {
        player.Play(SoundType.Game_EndAnim_01);
    }

    /// <summary>
    /// Plays the character's reveal sound, then stops the start and end machine sounds.
    /// </summary>
    private void OnCreatedCharacter(CharacterId characterId)
    {
        PlayPitchedRevealSound(characterId);
        OnSkipAnimations();
    }

    /// <summary>
    /// Needs characterSoundsManager to return a reveal sound for the character; a null result makes
    /// .Value throw InvalidOperationException.
    /// </summary>
    private void PlayPitchedRevealSound(CharacterId characterId)
    {
        float pitch = 1;
        SoundType? revealSound = characterSoundsManager.GetSoundType(characterId, new BallAction(BallActionType.Reveal), out pitch);
        PlaySoundOrVoice(revealSound.Value, false, pitch);
    }

    private void OnSkipAnimations()
    {
        player.Stop(SoundType.Game_StartAnim_01);
        player.Stop(SoundType.Game_EndAnim_01);
    }

    /// <summary>
    /// Default means the button has no click sound.
    /// </summary>
    private void OnButtonClick(SoundType type)
    {
        if (type != SoundType.Default)
        {
            player.Play(type, false, 4);
        }
    }

    private void OnReduceCoinsEvent()
    {
        player.Play(SoundType.Game_Coins, false, 4);
    }

    private void OnHideMoreGames()
    {
        player.Resume(MusicType.Menu001);
    }

    private void OnShowMoreGames()
    {
        player.Pause(MusicType.Menu001);
    }

    private void OnOpenedMusicSelectGUI()
    {
        player.Pause(MusicType.Menu001);
    }

    /// <summary>
    /// Unloads the saved voice, then loads it again for both values of the boolean argument, so the
    /// player drops the clip it held before the save.
    /// </summary>
    private void OnSavedVoice(VoiceType type)
    {
        player.Unload(type);
        player.Load(type, true);
        player.Load(type, false);
    }

    /// <summary>
    /// Stops any preview music, resumes the menu track and reloads every voice; passing true makes
    /// LoadAllVoice unload voices first.
    /// </summary>
    private void OnWillCloseMusicSelectGUI()
    {
        player.StopAllMusic();
        player.Resume(MusicType.Menu001);
        StartCoroutine(LoadAllVoice(true));
    }

    #endregion

    #region Game sound voids

    /// <summary>
    /// Resets the end flag, makes the voice list match the files on disk, attaches the lane and
    /// exit handlers, loads the music for this run and starts three loading coroutines. Because it
    /// uses +=, each call adds those handlers again.
    /// </summary>
    private void OnGameInitialized()
    {
        endGame = false;
        // Runs before LoadAllVoice starts, so only voices whose files exist get loaded.
        CkeckVoiceFiles();

        GameController.Instance.ballController.onLaneChangeFromTo += OnLaneChange;
        GameController.Instance.ballController.onLaneChange += OnLaneChange;
        GameController.Instance.onGameWillExit += OnGameWillExit;

        // Tutorials with 100 or 140 bpm have their own track; any other bpm falls back to
        // Ingame001.
        if (GameController.Instance.IsTutorial)
        {
            if (GameController.Instance.tutorialData.bpm == 100)
            {
                player.Load(MusicType.Tutorial100, true, true);

            }
            else if (GameController.Instance.tutorialData.bpm == 140)
            {
                player.Load(MusicType.Tutorial140, true, true);
            }
            else
            {
                player.Initialize(4, NativeAudioType.Music);
                player.Load(MusicType.Ingame001, true, false);
            }
        }
        else
        {
            MusicType[] ingameMusicTypes;
            GetIngameMusicType(out ingameMusicTypes);

            // Layers load only if the first layer has audio data. A missing entry for the second
            // or third layer throws a NullReferenceException before Initialize, so the error is
            // logged and no music is loaded.
            try
            {
                if (AudioDatabase.Instance.GetAudioData(ingameMusicTypes[0]) != null)
                {

                    int musicCutsCount = 0;
                    musicCutsCount += AudioDatabase.Instance.GetAudioData(ingameMusicTypes[0]).androidMusicCutsNumber;
                    musicCutsCount += AudioDatabase.Instance.GetAudioData(ingameMusicTypes[1]).androidMusicCutsNumber;
                    musicCutsCount += AudioDatabase.Instance.GetAudioData(ingameMusicTypes[2]).androidMusicCutsNumber;
                    player.Initialize(4, NativeAudioType.Music);
                    player.Load(new MusicType[] { ingameMusicTypes[0], ingameMusicTypes[1], ingameMusicTypes[2] }, true);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        // The three coroutines run side by side; the two loaders wait 0.15 s between loads, which
        // spreads the work over many frames.
        StartCoroutine(LoadAllVoice());
        StartCoroutine(LoadAllCharacterAndGameSound());
        StartCoroutine(PlayStartMachineSound());
        GameController.Instance.ballController.ball.onBallBlink += OnBallBlinkInResults;
    }

    /// <summary>
    /// Loads the current character's sounds, then thirteen fixed game sounds, each load 0.15 s
    /// after the previous one. Example: a character with 4 sounds gives 17 waits, so Shield_break
    /// loads about 2.55 s after the start.
    /// </summary>
    System.Collections.IEnumerator LoadAllCharacterAndGameSound()
    {
        float delay = 0.15f;

        foreach (var soundType in characterSoundsManager.GetAllSoundForCharacter(SaveManager.Instance.GetUsedCharacter()))
        {
            player.Load(soundType, true);

            yield return new WaitForSeconds(delay);
        }

        yield return new WaitForSeconds(delay);
        player.Load(SoundType.Game_Jumped_Up, true);
        yield return new WaitForSeconds(delay);
        player.Load(SoundType.SuccessEnd, true);

        yield return new WaitForSeconds(delay);
        player.Load(SoundType.Game_Die_01, true);

        yield return new WaitForSeconds(delay);
        player.Load(SoundType.GUI_Blink_01, true);

        yield return new WaitForSeconds(delay);
        player.Load(SoundType.Game_PickUp_Coin_01, true);
        yield return new WaitForSeconds(delay);
        player.Load(SoundType.Game_Pickup_Star_01, true);
        yield return new WaitForSeconds(delay);
        player.Load(SoundType.ResultsStars_01, true);
        yield return new WaitForSeconds(delay);
        player.Load(SoundType.ResultsStars_02, true);
        yield return new WaitForSeconds(delay);
        player.Load(SoundType.ResultsStars_03, true);
        yield return new WaitForSeconds(delay);
        player.Load(SoundType.Game_Bubbles_01, true);

        yield return new WaitForSeconds(delay);
        player.Load(SoundType.Game_Glass_Platform_01, true);
        yield return new WaitForSeconds(delay);
        player.Load(SoundType.Game_Glass_Platform_Smash_01, true);

        yield return new WaitForSeconds(delay);
        player.Load(SoundType.Shield_break, true);
    }

    /// <summary>
    /// Plays the blink sound only after a failed run and while no slot machine panel is open.
    /// </summary>
    private void OnBallBlinkInResults()
    {
        if (endGame &&
            !successEndGame &&
            !IsActiveSlotMachinePanel())
        {
            player.Play(SoundType.GUI_Blink_01);
        }
    }

    /// <summary>
    /// Waits half a second; restarted games skip the start sound, which a recorded voice may
    /// replace.
    /// </summary>
    System.Collections.IEnumerator PlayStartMachineSound()
    {
        yield return new WaitForSeconds(0.5f);

        if (!GameController.Instance.IsRestarted)
        {
            PlaySoundOrVoice(SoundType.Game_StartAnim_01);
        }
    }

    /// <summary>
    /// In a tutorial a single track plays on slot 0. Otherwise the third Play argument is true for
    /// every layer except the one for the ball's current lane, and Hard and Bonus share layer 2.
    /// Example: a ball at Medium height gives true, false, true for layers 0, 1 and 2.
    /// </summary>
    private void OnGameStarted()
    {
        if (GameController.Instance.IsTutorial)
        {
            if (GameController.Instance.tutorialData.bpm == 100)
            {
                player.Play(MusicType.Tutorial100, 0, false, true);

            }
            else if (GameController.Instance.tutorialData.bpm == 140)
            {
                player.Play(MusicType.Tutorial140, 0, false, true);
            }
            else
            {
                player.Play(MusicType.Ingame001, 0, false, true);
            }
        }
        else
        {
            LaneType lane = LaneCalculator.GetDifficultyForHeight(GameController.Instance.ballController.ball.GetPosition().height, ConfigDatabase.Instance.levelConfig);
            MusicType[] ingameMusicTypes;
            GetIngameMusicType(out ingameMusicTypes);

            // Single-track music has three equal entries and plays once on slot 0.
            if (ingameMusicTypes[0] == ingameMusicTypes[1] && ingameMusicTypes[1] == ingameMusicTypes[2])
            {
                player.Play(ingameMusicTypes[0], 0, false, true);
            }
            else
            {

                player.Play(ingameMusicTypes[0], 0, lane != LaneType.Easy, true);
                player.Play(ingameMusicTypes[1], 1, lane != LaneType.Medium, true);
                player.Play(ingameMusicTypes[2], 2, lane != LaneType.Hard && lane != LaneType.Bonus, true);
            }
        }

        // Goes through StopSoundOrVoice because a recorded voice may have replaced the start
        // sound.
        StopSoundOrVoice(SoundType.Game_StartAnim_01);
        StartCoroutine(StartSlowGameEvent());
    }

    private void OnGameWillExit()
    {
        player.Stop(SoundType.Game_StartAnim_01);
    }

    /// <summary>
    /// Checkpoints reached within the first 0.1 s after start make no sound.
    /// </summary>
    private System.Collections.IEnumerator StartSlowGameEvent()
    {
        yield return new WaitForSeconds(0.1f);
        this.gameStarted = true;
    }

    void OnCheckpoint(TileData tile)
    {
        if (this.gameStarted)
        {
            player.Play(SoundType.Game_Checkpoint);
        }
    }

    /// <summary>
    /// When laneChange is set, a SpringNow action only clears the flag. Otherwise the character's
    /// sound for the action is looked up. If it maps to a recorded jump voice, that voice plays. If
    /// it doesn't and any jump voices exist, a random jump voice plays instead, even for non-jump
    /// actions. With no jump voices, the character sound plays at its own pitch.
    /// </summary>
    private void OnBallAction(BallAction action)
    {
        if (action.action == BallActionType.SpringNow && laneChange)
        {
            this.laneChange = false;
        }
        else
        {
            float pitch, voicePitch;
            SoundType? type = characterSoundsManager.GetSoundType(SaveManager.Instance.GetUsedCharacter(), action, out pitch);
            if (type != null)
            {
                VoiceType? voice = GetEqualsVoice(type.Value, out voicePitch);

                if (voice != null && jumpVoiceList.Contains(voice.Value) && ExitsVoice(voice.Value))
                {
                    PlaySoundOrVoice(type.Value, true, pitch);
                }
                else if (jumpVoiceList != null && jumpVoiceList.Count > 0)
                {
                    // The integer Random.Range excludes its upper bound. Example: Count 3 picks
                    // index 0, 1 or 2.
                    voice = jumpVoiceList[UnityEngine.Random.Range(0, jumpVoiceList.Count)];
                    foreach (var existingVoice in SaveManager.Instance.ExistsVoiceMakers)
                    {
                        if (existingVoice == voice && voice != null)
                        {
                            AudioDatabase.VoiceEntry data = AudioDatabase.Instance.GetAudioData( voice.Value);
                            // The pitch is taken from the voice's database range; if the voice is
                            // not found in ExistsVoiceMakers, the character sound's pitch is kept.
                            pitch = UnityEngine.Random.Range(data.minPitch, data.maxPitch);
                            break;
                        }
                    }
                    player.Play(voice, true, pitch);
                }
                else
                {
                    player.Play(type, true, pitch);
                }
            }
        }
    }

    void OnBallAppeared(CharacterId characterId)
    {
        player.Stop(SoundType.Game_StartAnim_01);
        PlayPitchedRevealSound(characterId);
    }

    void OnGlassTileCrack()
    {
        player.Play(SoundType.Game_Glass_Platform_01);
    }

    /// <summary>
    /// The smash sound plays after the given number of seconds, through a coroutine.
    /// </summary>
    void OnGlassTileBreak(float delay)
    {
        StartCoroutine(StartGlassTileBreakSound(delay));
    }

    private System.Collections.IEnumerator StartGlassTileBreakSound(float delay)
    {
        yield return new WaitForSeconds(delay);
        player.Play(SoundType.Game_Glass_Platform_Smash_01);
    }

    /// <summary>
    /// Pickups other than stars and coins make no sound.
    /// </summary>
    void OnPickUp(TileData data)
    {
        if (data.pickupData.type == PickupType.Star)
        {
            player.Play(SoundType.Game_Pickup_Star_01);
        }
        else if (data.pickupData.type == PickupType.Coin)
        {
            player.Play(SoundType.Game_PickUp_Coin_01);
        }
    }

    /// <summary>
    /// Fades in the layer for the new lane, and Bonus reuses the hard layer. Single-track music
    /// returns early and leaves laneChange unchanged. Otherwise laneChange is cleared here, so a
    /// flag set by the two-argument overload only lasts until this runs.
    /// </summary>
    void OnLaneChange(LaneType to)
    {
        if(endGame)
            return;

        MusicType[] ingameMusicTypes;
        GetIngameMusicType(out ingameMusicTypes);

        if (ingameMusicTypes[0] == ingameMusicTypes[1] && ingameMusicTypes[1] == ingameMusicTypes[2])
        {
            return;
        }

        laneChange = false;

        switch (to)
        {
            case LaneType.Easy:
                player.FadeIn(ingameMusicTypes[0]);
                break;
            case LaneType.Medium:
                player.FadeIn(ingameMusicTypes[1]);
                break;
            case LaneType.Hard:
                player.FadeIn(ingameMusicTypes[2]);
                break;
            case LaneType.Bonus:
                player.FadeIn(ingameMusicTypes[2]);
                break;
        }
    }

    /// <summary>
    /// Only one-step climbs (Easy to Medium, Medium to Hard, Hard to Bonus) play the jump-up sound
    /// and set laneChange. A drop or a skip such as Easy to Hard does nothing.
    /// </summary>
    void OnLaneChange(LaneType from, LaneType to)
    {
        if (endGame)
            return;

        switch (to)
        {
            case LaneType.Medium:
                if (from == LaneType.Easy)
                {
                    laneChange = true;
                    player.Play(SoundType.Game_Jumped_Up);
                }
                break;

            case LaneType.Hard:
                if (from == LaneType.Medium)
                {
                    laneChange = true;
                    player.Play(SoundType.Game_Jumped_Up);
                }
                break;

            case LaneType.Bonus:
                if (from == LaneType.Hard)
                {
                    laneChange = true;
                    player.Play(SoundType.Game_Jumped_Up);
                }
                break;
        }
    }

    /// <summary>
    /// Stops all music before the end sound; a recorded voice can replace the failure sound but not
    /// the success sound.
    /// </summary>
    private void OnGameEnded(bool success)
    {
        this.gameStarted = false;
        this.endGame = true;
        successEndGame = success;

        player.StopAllMusic();
        if (success)
        {
            player.Play(SoundType.Game_EndAnim_01);
        }
        else
        {
            PlaySoundOrVoice(SoundType.Game_Die_01);
        }
    }

    /// <summary>
    /// The bubble sound is suppressed while the slot machine panel is open.
    /// </summary>
    private void OnFortyogas()
    {
        if (!IsActiveSlotMachinePanel())
        {
            player.Play(SoundType.Game_Bubbles_01);
        }
    }

    #endregion

    /// <summary>
    /// Indices 0 and 1 have their own sounds; 2 and any other value, negatives included, play the
    /// third.
    /// </summary>
    private void OnLightUpStarsEvent(int starIndex)
    {
        switch (starIndex)
        {
            case 0: player.Play(SoundType.ResultsStars_01); break;
            case 1: player.Play(SoundType.ResultsStars_02); break;
            case 2:
            default: player.Play(SoundType.ResultsStars_03); break;
        }
    }

    private void OnCoinAnimationFinishedEvent()
    {
        StartCoroutine(CoinsUp());
    }

    /// <summary>
    /// Stores the new base music, and outside a tutorial unloads all music and loads the three new
    /// layers. Nothing starts playing here. If the first layer has no audio data, it returns before
    /// unloading, so the old music stays loaded.
    /// </summary>
    void OnChangeIngameMusicType(MusicType type)
    {
        ingameEasyMusic = type;

        if (!GameController.Instance.IsTutorial)
        {
            MusicType[] ingameMusicTypes;
            GetIngameMusicType(out ingameMusicTypes);
            try
            {
                if (AudioDatabase.Instance.GetAudioData(ingameMusicTypes[0]) == null)
                    return;
                int musicCutsCount = 0;
                musicCutsCount += AudioDatabase.Instance.GetAudioData(ingameMusicTypes[0]).androidMusicCutsNumber;
                musicCutsCount += AudioDatabase.Instance.GetAudioData(ingameMusicTypes[1]).androidMusicCutsNumber;
                musicCutsCount += AudioDatabase.Instance.GetAudioData(ingameMusicTypes[2]).androidMusicCutsNumber;
                player.UnloadAll(NativeAudioType.Music);
                player.Initialize(4, NativeAudioType.Music);
                player.Load(new MusicType[] { ingameMusicTypes[0], ingameMusicTypes[1], ingameMusicTypes[2] }, true);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

    }

    /// <summary>
    /// Waits one frame, then plays six coin sounds 0.05 * 20 / 6 ≈ 0.167 s apart; the six waits add
    /// up to about one second.
    /// </summary>
    private System.Collections.IEnumerator CoinsUp()
    {
        yield return null;

        for (int i = 0; i < 6; i++)
        {
            player.Play(SoundType.Game_PickUp_Coin_01);
            yield return new WaitForSeconds(0.05f * 20 / 6);
        }
    }

    /// <summary>
    /// Fills the three layers with the base value and the next two enum values. Enum addition gives
    /// the next underlying numbers even where no named member has them. Ingame031 and IngameBeat
    /// use one track for all three layers, which the lane code treats as single-track.
    /// </summary>
    private void GetIngameMusicType(out MusicType[] types)
    {
        types = new MusicType[3];

        try
        {
            if (ingameEasyMusic == MusicType.Ingame031
                || ingameEasyMusic == MusicType.IngameBeat
                )
            {
                types[0] = ingameEasyMusic;
                types[1] = ingameEasyMusic;
                types[2] = ingameEasyMusic;
                return;
            }
            types[0] = ingameEasyMusic;
            types[1] = ingameEasyMusic + 1;
            types[2] = ingameEasyMusic + 2;
            return;

        }
        catch (Exception e)
        {
            types[0] = MusicType.Ingame001;
            types[1] = MusicType.Ingame002;
            types[2] = MusicType.Ingame003;
            Logger.LogException(e);
        }
    }



    /// <summary>
    /// True when the open game GUI panel's GameObject name contains "Slotmachine"; false when there
    /// is no GameGuiController.
    /// </summary>
    private bool IsActiveSlotMachinePanel()
    {
        if (GameGuiController.Instance == null)
        {
            return false;
        }
        return GameGuiController.Instance.gameGuiPanelManager.CurrentlyOpen.gameObject.name.Contains("Slotmachine");
    }

    /// <summary>
    /// Kisegítő. Megnézi hogy ez-e az esemény, ahol csak voice-t szabad használnunk.
    /// Ha ilyen arra a hangra ami meghatározó play-olja
    /// </summary>
    /// <param name="type">Lejátszandó hang</param>
    /// <param name="pitchIn">pitch alapból 4</param>
    private void PlaySoundOrVoice(SoundType type, bool nativesound = true, float pitchIn = 4)
    {
        // When a recorded voice replaces the sound, it plays at a random pitch from its database
        // entry, and pitchIn applies only to the plain sound.
        float pitch;
        //Az esemény meghatároz egy hangot, amit le kne játszani, ezt idebenn tudjuk felülírni, ha van rá hang
        VoiceType? equalsVoice = GetEqualsVoice(type, out pitch);
        if (equalsVoice != null && ExitsVoice(equalsVoice.Value))
        {
            //Amennyiben van rá voice, akkor azt mondd
            player.Play(equalsVoice, nativesound, pitch);
        }
        else
        {
            player.Play(type, nativesound, pitchIn);
        }
    }

    /// <summary>
    /// Stops the voice only while it is playing; otherwise the sound type is stopped, including
    /// when a voice replaced it but has already finished.
    /// </summary>
    private void StopSoundOrVoice(SoundType type)
    {
        float pitch;
        VoiceType? equalsVoice = GetEqualsVoice(type, out pitch);
        if (equalsVoice != null && ExitsVoice(equalsVoice.Value) && player.IsPlaying(equalsVoice.Value))
        {
            player.Stop(equalsVoice.Value);
        }
        else
        {
            player.Stop(type);
        }
    }

    /// <summary>
    /// Checks only the saved list, not the disk; CkeckVoiceFiles keeps the two in step.
    /// </summary>
    private bool ExitsVoice(VoiceType type)
    {
        return SaveManager.Instance.ExistsVoiceMakers.Contains(type);
    }

    /// <summary>
    /// For each VoiceType, checks for &lt;persistentDataPath&gt;/Voice/&lt;name&gt;.wav. A missing
    /// file removes every copy of the type from the list, since Remove repeats until it returns
    /// false. A present file adds the type once if it isn't listed.
    /// </summary>
    private void CkeckVoiceFiles()
    {
        string path = Application.persistentDataPath + "/Voice/";
        foreach (VoiceType type in Enum.GetValues(typeof(VoiceType)))
        {
            string name = type.ToString() + ".wav";
            if (!System.IO.File.Exists(path + name) && ExitsVoice(type))
            {
                while (SaveManager.Instance.ExistsVoiceMakers.Remove(type)) { }
            }
            else if (System.IO.File.Exists(path + name) && !ExitsVoice(type))
            {
                SaveManager.Instance.ExistsVoiceMakers.Add(type);
            }
        }
    }



    /// <summary>
    /// Takes the first database entry whose equivalent sound matches. It returns that voice with a
    /// random pitch from the entry's range only if the voice is recorded; otherwise it returns null
    /// with pitch 4.
    /// </summary>
    private VoiceType? GetEqualsVoice(SoundType soundType, out float pitch)
    {
        VoiceType? equals = null;
        foreach (AudioDatabase.VoiceEntry entry in AudioDatabase.Instance.voiceEntrties)
        {
            if (entry.eqvivalentSoundType == soundType)
            {
                equals = entry.type;
                break;
            }
        }

        //Van-e voice feladat
        if (equals != null)
        {
            foreach (VoiceType existingVoice in SaveManager.Instance.ExistsVoiceMakers)
            {
                if (existingVoice == equals && equals != null)
                {
                    AudioDatabase.VoiceEntry data = AudioDatabase.Instance.GetAudioData( equals.Value);
                    pitch = UnityEngine.Random.Range(data.minPitch, data.maxPitch);
                    return equals;
                }
            }
        }

        pitch = 4;
        return null;
    }

    /// <summary>
    /// Rebuilds the jump list from recorded voices whose names contain "Jump" and loads those with
    /// true and the rest with false, waiting 0.15 s after each. Because the list is replaced at the
    /// start, it holds only the voices loaded so far while this runs.
    /// </summary>
    private System.Collections.IEnumerator LoadAllVoice(bool reloaded = false)
    {
        if (reloaded)
            player.UnloadAll(NativeAudioType.Voice);
        player.Initialize(2, NativeAudioType.Voice);

        jumpVoiceList = new List<VoiceType>();

        foreach (VoiceType type in Enum.GetValues(typeof(VoiceType)))
        {
            if (ExitsVoice(type))
            {
                if (type.ToString().Contains("Jump"))
                {
                    jumpVoiceList.Add(type);
                    player.Load(type, true);
                }
                else
                {
                    player.Load(type, false);
                }
                yield return new WaitForSeconds(0.15f);
            }
        }
        yield return null;
    }
}
