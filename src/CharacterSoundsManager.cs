/*
 * Chooses the sound and pitch for a character's ball action from serialized per-character tables,
 * falling back to the Blob entry when a character has no sounds. Awake builds an
 * action-equivalence map, and GetSoundType first rewrites the action through that map and then
 * branches on the action type. Jump sounds advance through ordered lists using static counters
 * that OnEnable partly resets, so a run of jumps steps through a sequence. CharacterSounds
 * flattens or groups its entries by action and play mode, and IsApplyPitchList maps a flat sound
 * index back to the entry that owns it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSoundsManager : MonoBehaviour {

	public CharacterSounds[] characterSoundsList;
	public EquivalentActionType[] equivalentActionTypes;
	/// <summary>
	/// Static, so these counters are shared by every instance; jumpUpGroupID selects which JumpUp
	/// group a run of jumps draws from.
	/// </summary>
	static int jumpUpIndex, jumpUpPitchIndex, jumpUpGroupID;
	static int jumpForwardIndex, jumpForwardPitchIndex;
	/// <summary>
	/// Beat of the last JumpUp or JumpForward; OnEnable sets it to -1 so a Step at beat 0 is not
	/// silenced before any jump.
	/// </summary>
	static int oldJumpBeatIndex;
	Dictionary<BallActionType, BallActionType> equivalentActionType;

	void Awake() {
		equivalentActionType = new Dictionary<BallActionType, BallActionType>();
		foreach (var actionType in equivalentActionTypes) {
			// Dictionary.Add throws on a repeated actionType, so each action may be mapped only
			// once.
			equivalentActionType.Add(actionType.actionType, actionType.equivalentType);
		}
	}

	void OnEnable() {
		// Only the JumpForward counters are reset here; the JumpUp index counters reset when a new
		// group is drawn or a spring sound plays.
		jumpForwardIndex = jumpForwardPitchIndex = 0;
		oldJumpBeatIndex = -1;
		jumpUpGroupID = 0;
	}

	public List<SoundType> GetAllSoundForCharacter(CharacterId characterId) {
		var allSound = new List<SoundType>();
		var soundEntryForCharacter = GetSoundsEntryForCharacter(characterId);
		if (soundEntryForCharacter != null) {
			allSound.AddRange(soundEntryForCharacter.GetAll());
		}
		return allSound;
	}

	public SoundType? GetSoundType(CharacterId characterId, BallAction action, out float pitch, SoundPlayMode playMode = SoundPlayMode.Normal) {
		var actionType = action.action;
		SoundType ?soundType = null;
		BallActionType equivalentType;
		// The mapped action replaces the original and the lookup restarts, so chains are followed
		// until an action has no mapping, and the map must not contain a cycle.
		if (equivalentActionType.TryGetValue(actionType, out equivalentType)) {
			var newAction = action;
			newAction.action = equivalentActionType[actionType];
			return GetSoundType(characterId, newAction, out pitch, playMode);
		}
		var charSoundsEntry = GetSoundsEntryForCharacter(characterId);
		// Pitch stays 4 unless a pitch list applies below.
		pitch = 4;
		switch (actionType) {
			case BallActionType.Step:
				// A Step on the same beat as the last jump returns null, so no step sound plays on
				// top of the jump.
				if (oldJumpBeatIndex == action.beatIndex) { //if jump just happened with step
					return null;
				}
				break;
			case BallActionType.SpringNext:
			case BallActionType.SpringNow:
				var possibleSounds = charSoundsEntry.GetAllForAction(actionType, playMode);
				// The integer overload excludes its upper bound, giving an index in [0, Count); an
				// empty list yields 0 and the lookup below throws, so each character needs spring
				// sounds in the requested mode.
				var soundIndex = UnityEngine.Random.Range(0, possibleSounds.Count);
				if (charSoundsEntry.IsApplyPitchList(actionType, soundIndex)) {
					var possiblePitches = charSoundsEntry.GetAllPitchForAction(actionType, playMode);
					// With 3 sounds and 1 pitch, soundIndex 2 falls back to pitch 0.
					if (possiblePitches.Count > soundIndex) {
						pitch = possiblePitches[soundIndex]; //gets the pitch of the current sound
					} else {
						pitch = possiblePitches[0]; //gets the first pitch
					}
				}
				soundType = possibleSounds[soundIndex];
				ResetJumpUpIndex();
				break;
			case BallActionType.JumpUp:
				var allSoundGroups = charSoundsEntry.GetAllGroupForAction(actionType);
				// Jumps on consecutive beats continue one sequence: with the last jump at beat 5,
				// beat 6 gives 6 < 6, which is false, so the sequence continues; beat 8 draws a
				// new random group and restarts its indices.
				if (oldJumpBeatIndex + 1 < action.beatIndex) {
					jumpUpGroupID = UnityEngine.Random.Range(0, allSoundGroups.Count);
					ResetJumpUpIndex();
				}
				oldJumpBeatIndex = action.beatIndex;
				if (charSoundsEntry.IsApplyPitchList(actionType, jumpUpIndex)) {
					pitch = GetPitchValue(actionType, playMode, charSoundsEntry.GetAllPitchForAction(actionType, playMode), ref jumpUpPitchIndex);
				}
				if (allSoundGroups[jumpUpGroupID].Count > 0) {
					soundType = GetJumpSound(actionType, playMode, allSoundGroups[jumpUpGroupID], ref jumpUpIndex);
				} else {
					soundType = GetJumpSound(actionType, playMode, GetSoundsEntryForCharacter(CharacterId.Blob).GetAllGroupForAction(actionType)[jumpUpGroupID], ref jumpUpIndex);
				}
				break;
			case BallActionType.JumpForward:
				oldJumpBeatIndex = action.beatIndex;
				var jumpForwardSound = charSoundsEntry.GetAllForAction(actionType, playMode);
				var jumpForwardPitchList = charSoundsEntry.GetAllPitchForAction(actionType, playMode);
				// maxIndex is the last index of the longer list; with 4 sounds and 2 pitches it is
				// 3, so both counters return to 0 once either reaches 3.
				var maxIndex = Mathf.Max(jumpForwardPitchList.Count, jumpForwardSound.Count);
				maxIndex--;
				if (maxIndex <= jumpForwardPitchIndex || maxIndex <= jumpForwardIndex) {
					ResetJumpForwardIndex();
				}
				if (charSoundsEntry.IsApplyPitchList(actionType, jumpForwardIndex)) {
					pitch = GetPitchValue(actionType, playMode, jumpForwardPitchList, ref jumpForwardPitchIndex);
				}
				if (jumpForwardSound.Count > 0) {
					soundType = GetJumpSound(actionType, playMode, jumpForwardSound, ref jumpForwardIndex);
				} else {
					soundType = GetJumpSound(actionType, playMode, GetSoundsEntryForCharacter(CharacterId.Blob).GetAllForAction(actionType, playMode), ref jumpForwardIndex);
				}
				break;
			case BallActionType.Reveal:
				var jumpForwardPitches = charSoundsEntry.GetAllPitchForAction(BallActionType.JumpForward, playMode);
				// Reveal borrows the first JumpForward pitch, or 1 when there is none.
				pitch = jumpForwardPitches.Count > 0 ? jumpForwardPitches[0] : 1f;
				soundType = SoundType.Game_Blob_Reveal_01;
				break;
		}
		return soundType;
	}

	void ResetJumpForwardIndex() {
		jumpForwardIndex = 0;
		jumpForwardPitchIndex = 0;
	}

	void ResetJumpUpIndex() {
		jumpUpIndex = 0;
		jumpUpPitchIndex = 0;
	}

	/// <summary>
	/// In Normal mode the index is clamped, used, then advanced only while a later sound exists, so
	/// 3 sounds play 0, 1, 2, 2, and so on; Random picks any sound, and any other mode returns
	/// null.
	/// </summary>
	SoundType ? GetJumpSound(BallActionType actionType, SoundPlayMode playMode, List<SoundType> sounds, ref int jumpIndex) {
		SoundType ?soundType = null;
		switch (playMode) {
			case SoundPlayMode.Normal:
				if (jumpIndex >= sounds.Count) {
					jumpIndex = sounds.Count - 1;
				}
				soundType = sounds[jumpIndex]; //Hangot írjuk ki
				if (jumpIndex + 1 < sounds.Count) {
					jumpIndex += 1;
				}
				break;
			case SoundPlayMode.Random:
				soundType = sounds[UnityEngine.Random.Range(0, sounds.Count)];//random sound..
				break;
		}
		return soundType;
	}

	/// <summary>
	/// Unlike GetJumpSound, the index always advances and is clamped on the next call, so 2 pitches
	/// give 0, 1, 1; modes other than Normal and Random return 0.
	/// </summary>
	float GetPitchValue(BallActionType actionType, SoundPlayMode playMode, List<float> pitchList, ref int jumpPitchIndex) {
		var pitch = 0f;
		switch (playMode) {
			case SoundPlayMode.Normal:
				if (jumpPitchIndex >= pitchList.Count) {
					jumpPitchIndex = pitchList.Count - 1;
				}
				pitch = pitchList[jumpPitchIndex];
				jumpPitchIndex += 1; //Pitchet növeljük
				break;
			case SoundPlayMode.Random:
				pitch = pitchList[UnityEngine.Random.Range(0, pitchList.Count)];//random pitch..
				break;
		}
		return pitch;
	}

	/// <summary>
	/// When several entries share an id, the last one wins. A missing entry, or one with no rows,
	/// logs a warning and returns the Blob entry, which is null if the list has no Blob entry.
	/// </summary>
	CharacterSounds GetSoundsEntryForCharacter(CharacterId characterId) {
		CharacterSounds defaultSounds = null;
		CharacterSounds characterSounds = null;

		for (int index = 0; index < characterSoundsList.Length; index++) {
			if (characterSoundsList[index].characterID == CharacterId.Blob)
				defaultSounds = characterSoundsList[index];

			if (characterSoundsList[index].characterID == characterId)
				characterSounds = characterSoundsList[index];
		}

		if ((characterSounds == null) || (characterSounds.GetCount() < 1)) {
			Logger.LogWarning("A következő karakternek nincsenek hangjai: " + characterId.ToString());
			return defaultSounds;
		} else {
			return characterSounds;
		}
	}
}

/// <summary>
/// One inspector row binding an action and play mode to sounds and optional pitches.
/// </summary>
[Serializable]
public class CharacterSound {
	public BallActionType eventType;
	public SoundPlayMode playMode;
	public SoundType[] sound;
	public bool applyPitchList = false;
	/// <summary>
	/// In the inspector each pitch element is limited to -3..3.
	/// </summary>
	[Range(-3f, 3f)]
	public float[] pitchList;
}

[Serializable]
public class CharacterSounds {
	public CharacterId characterID;
	public CharacterSound[] characterSoundList;

	public int GetCount() {
		return characterSoundList.Length;
	}

	#region Get all sound and pitchList for a character
	/// <summary>
	/// Returns every sound regardless of action or mode, and an empty list when no rows are set.
	/// </summary>
	public List<SoundType> GetAll() {
		var allSound = new List<SoundType>();
		if (characterSoundList == null) { return allSound; }

		for (int index = 0; index < characterSoundList.Length; index++) {
			for (int i = 0; i < characterSoundList[index].sound.Length; i++) {
				allSound.Add(characterSoundList[index].sound[i]);
			}
		}
		return allSound;
	}
	#endregion

	#region For choosen action sound type and pitch value
	/// <summary>
	/// Concatenates, in row order, the sounds of rows matching both action and mode.
	/// </summary>
	public List<SoundType> GetAllForAction(BallActionType action, SoundPlayMode playMode) {
		List<SoundType> result = new List<SoundType>();

		for (int i = 0; i < characterSoundList.Length; i++) {
			for (int j = 0; j < characterSoundList[i].sound.Length; j++) {
				if (characterSoundList[i].eventType == action && characterSoundList[i].playMode == playMode)
					result.Add(characterSoundList[i].sound[j]);
			}
		}

		return result;
	}

	/// <summary>
	/// Gives one list per matching row, ignoring mode; rows without sounds are dropped, so a group
	/// index counts only non-empty matching rows.
	/// </summary>
	public List<List<SoundType>> GetAllGroupForAction(BallActionType action) {
		List<List<SoundType>> result = new List<List<SoundType>>();
		for (int groupID = 0; groupID < characterSoundList.Length; groupID++) {
			var subSoundList = new List<SoundType>();
			for (int i = 0; i < characterSoundList[groupID].sound.Length; i++) {
				if (characterSoundList[groupID].eventType == action) {
					subSoundList.Add(characterSoundList[groupID].sound[i]);
				}
			}
			if (subSoundList.Count > 0) result.Add(subSoundList);
		}
		return result;
	}

	public List<float> GetAllPitchForAction(BallActionType action, SoundPlayMode playMode) {
		List<float> result = new List<float>();

		for (int i = 0; i < characterSoundList.Length; i++) {
			for (int j = 0; j < characterSoundList[i].pitchList.Length; j++) {
				if (characterSoundList[i].eventType == action && characterSoundList[i].playMode == playMode) {
					result.Add(characterSoundList[i].pitchList[j]);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Same grouping as GetAllGroupForAction, applied to pitch lists.
	/// </summary>
	public List<List<float>> GetAllPitchGroupForAction(BallActionType action) {
		List<List<float>> result = new List<List<float>>();
		for (int groupID = 0; groupID < characterSoundList.Length; groupID++) {
			var subPitchList = new List<float>();
			for (int i = 0; i < characterSoundList[groupID].pitchList.Length; i++) {
				if (characterSoundList[groupID].eventType == action) {
					subPitchList.Add(characterSoundList[groupID].pitchList[i]);
				}
			}
			if (subPitchList.Count > 0) result.Add(subPitchList);
		}
		return result;
	}

	/// <summary>
	/// Walks the matching rows, treating each row's sounds as a span of flat indices; with rows
	/// A(2), B(other action), A(3), index 3 falls in the second A row's span 2–4, so that row's
	/// flag is returned. All play modes are counted, and an index past the last span returns false.
	/// </summary>
	public bool IsApplyPitchList(BallActionType action, int index = 0) {
		int maxIndex = 0;
		for (int i = 0; i < characterSoundList.Length; i++) {
			if (characterSoundList[i].eventType == action) {
				if (maxIndex <= index && maxIndex + characterSoundList[i].sound.Length > index) {
					return characterSoundList[i].applyPitchList;
				} else {
					maxIndex += characterSoundList[i].sound.Length;
				}
			}
		}
		return false;
	}
	#endregion
}

/// <summary>
/// One entry of the map that Awake builds, sending actionType to equivalentType.
/// </summary>
[Serializable]
public class EquivalentActionType {
	public BallActionType actionType;
	public BallActionType equivalentType;
}
