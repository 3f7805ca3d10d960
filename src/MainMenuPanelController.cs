/*
 * Level-editor menu that keeps a save name in PlayerPrefs under "SaveName" (default "Test"). It
 * opens scene 6 with that name and a loadTerrain flag, or scene 4 with a StageData whose
 * levelResource is that name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanelController : MonoBehaviour
	{
		public InputField saveNameInputField;

		public void Awake ()
		{
			saveNameInputField.text = PlayerPrefs.GetString ("SaveName", "Test");
		}
		
		private void OnLevelDataSet (Hashtable data)
		{
			// The as cast leaves the field null if "name" isn't a string.
			saveNameInputField.text = data ["name"] as string;
		}
		
		public void StartTerrainEditor ()
		{
			// Every start path saves the name first, so Awake restores it next time.
			PlayerPrefs.SetString ("SaveName", saveNameInputField.text);
			Hashtable hashtable = new Hashtable ();
			hashtable.Add ("name", saveNameInputField.text);
			hashtable.Add ("loadTerrain", false);
			SceneLoader.LoadLevel ((int)Scenes.TerrainEditor, hashtable);
		}
		
		public void StartTerrainEditorAndLoad ()
		{
			PlayerPrefs.SetString ("SaveName", saveNameInputField.text);
			Hashtable hashtable = new Hashtable ();
			hashtable.Add ("name", saveNameInputField.text);
			hashtable.Add ("loadTerrain", true);
			SceneLoader.LoadLevel ((int)Scenes.TerrainEditor, hashtable);
		}

		/// <summary>
		/// Fills in a preset name by appending the number, e.g. 3 gives "Test03".
		/// </summary>
		public void Test0SaveNameLoader (int i)
		{
			saveNameInputField.text = "Test0" + i;
		}

		public void Test1SaveNameLoader (int i)
		{
			saveNameInputField.text = "Test1" + i;
		}

		public void TestLanvano0SaveNameLoader (int i)
		{
			saveNameInputField.text = "TestLanvano0" + i;
		}

		public void StartGame ()
		{
			PlayerPrefs.SetString ("SaveName", saveNameInputField.text);
			StageData stageData = new StageData ();
			stageData.levelResource = saveNameInputField.text;
			Hashtable hashtable = new Hashtable ();
			hashtable.Add ("stageData", stageData);
			SceneLoader.LoadLevel ((int)Scenes.Ingame, hashtable);
		}

		public void ButtonBackToMainMenu ()
		{
			SceneLoader.LoadLevel ((int)Scenes.MainMenu);
		}
	}
