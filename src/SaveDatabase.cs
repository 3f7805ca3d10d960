/*
 * Keeps the game's single save as encrypted JSON on disk, with a backup copy, and synchronises it
 * with a cloud save. Awake sets up the serializer and paths, on Android moves any external save
 * files into internal storage, and writes an empty save when the main file is missing. The
 * SaveData property loads lazily, falling back to the backup and then to an empty save, while Save
 * writes the main file and then the backup once the JSON reparses. Files pass through
 * FixKeyEncryptor and fsSerializer, and Syncronize uses SaveHelper freshness scores to decide
 * whether the cloud or the local copy wins.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using ALLETOR;
using FullSerializer;


public class SaveDatabase : MonoBehaviour
{
    public const string saveFileName = "saveData";
    public const string backupFileName = "saveData_backup";

    /// <summary>
    /// Set by SetupStoragePaths in Awake and null before that.
    /// </summary>
    string saveFile;
    string backupSaveFile; 
    private string internalStoragePath;
    private string externalStoragePath;
    private string persistentDataPath;

    private fsSerializer serializer;

    /// <summary>
    /// Cache behind the SaveData property; null means the next read loads from disk, which
    /// CreateEmptySaveOnDisk relies on to force a reload.
    /// </summary>
    SaveData saveData = null;

#region Setup

    private void Awake()
    {
        Logger.Log("-- SaveDatabase Awake --");

        // The serializer and paths must exist before the Android move and the existence check
        // below, since both read, parse or write save files.
        serializer = new fsSerializer();

        SetupStoragePaths();

        if (PlatformChecker.PlatformType == PlatformTypes.Android)
        {
            CopyFromExternalToInternalIfNeeded();
        }

        // Only the main file is checked here; a missing backup is written by the next Save.
        if (!File.Exists( Plugin_Miririo.Instance.playerPrefsAdd( saveFile) ))
        {
            Logger.Log("Save file not found, creating empty save.");
            CreateEmptySaveOnDisk();
        }
    }

    private void SetupStoragePaths()
    {
        internalStoragePath = AndroidStorage.GetInternalStoragePath();
        Logger.Log("Internal path:" + internalStoragePath);

        externalStoragePath = AndroidStorage.GetExternalStoragePath();
        Logger.Log("External path:" + externalStoragePath);

        persistentDataPath = Application.persistentDataPath;
        Logger.Log("Unity path:" + persistentDataPath);
        
        saveFile = Path.Combine(internalStoragePath, saveFileName);
        backupSaveFile = Path.Combine(internalStoragePath, backupFileName);
    }

    /// <summary>
    /// Each move runs only when the external file exists and its path differs from the internal
    /// one, since MoveSaveIfNeeded deletes its source and would otherwise remove the only copy. An
    /// exception stops the remaining move and is only logged.
    /// </summary>
    private void CopyFromExternalToInternalIfNeeded()
    {
        string externalSaveFile = Path.Combine(externalStoragePath, saveFileName);
        string internalSaveFile = Path.Combine(internalStoragePath, saveFileName);

        string externalBackupSaveFile = Path.Combine(externalStoragePath, backupFileName);
        string internalBackupSaveFile = Path.Combine(internalStoragePath, backupFileName);

        Logger.Log("Save file is probably external");

        try
        {
            if (File.Exists(externalSaveFile))
            {
                if (externalSaveFile != internalSaveFile)
                    MoveSaveIfNeeded(externalSaveFile, internalSaveFile);
            }

            if (File.Exists(externalBackupSaveFile))
            {
                if (externalBackupSaveFile != internalBackupSaveFile)
                    MoveSaveIfNeeded(externalBackupSaveFile, internalBackupSaveFile);
            }
        }
        catch( System.Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Keeps whichever copy scores higher in SaveHelper.GetSaveFreshness: the internal file is
    /// overwritten only when the external score is strictly greater, so a tie keeps the internal
    /// save. A throw while reading or parsing leaves the external file in place and reaches the
    /// caller's catch.
    /// </summary>
    private void MoveSaveIfNeeded( string externalFile, string internalFile )
    {
        Logger.Log( string.Format("Moving save from {0} to {1}", externalFile, internalFile) );

        string externalSave = LoadContentFromFile(Plugin_Miririo.Instance.playerPrefsAdd(externalFile));
        Logger.Log("content: " + externalSave);
        SaveData externalSaveData = Deserialize(externalSave);

        if (File.Exists(internalFile))
        {
            Logger.Log(internalFile + " already exists");

            string internalSave = LoadContentFromFile(Plugin_Miririo.Instance.playerPrefsAdd(internalFile));
            SaveData internalSaveData = Deserialize(internalSave);

            if (SaveHelper.GetSaveFreshness(externalSaveData) > SaveHelper.GetSaveFreshness(internalSaveData))
                SaveContentToFile(internalFile, externalSave);
        }
        else
        {
            Logger.Log(internalFile + " does not exists");
            SaveContentToFile(internalFile, externalSave);
        }

        File.Delete(externalFile);
    }

#endregion

    /// <summary>
    /// Loads on first access, then returns the cached instance until Save replaces it or
    /// CreateEmptySaveOnDisk clears it.
    /// </summary>
    public SaveData SaveData
    {
        get
        {
            if (saveData == null)
            {
                saveData = Load();
            }
            return saveData;
        }
    }

    /// <summary>
    /// Starts from an empty save so there is always a result: a failure reading or parsing the main
    /// file falls back to the backup, and if that fails too the empty save is returned.
    /// </summary>
    public SaveData Load()
    {
        SaveData loadedSaveData = CreateEmptySave();
        try
        {
            string content = LoadContentFromFile(Plugin_Miririo.Instance.playerPrefsAdd(saveFile));
            loadedSaveData = Deserialize(content);
        }
        catch(System.Exception ex)
        {
            Logger.LogException(ex);
            try
            {
                string bckContent = LoadContentFromFile(Plugin_Miririo.Instance.playerPrefsAdd(backupSaveFile));
                loadedSaveData = Deserialize(bckContent);
            }
            catch (System.Exception bckEx)
            {
                Logger.LogException(bckEx);
            }
        }

        return loadedSaveData;
    }

    public void Save()
    {
        // Writes the cached field as it is, without loading it first through the SaveData
        // property.
        Save(saveData);
    }

    public void Save(SaveData save)
    {
        // The cache is replaced before writing, so the in-memory save changes even when the disk
        // write below fails.
        this.saveData = save;

        string serializedSave = string.Empty;
        try
        {
            serializedSave = Serialize(save);
            SaveContentToFile(Plugin_Miririo.Instance.playerPrefsAdd(saveFile), serializedSave);
        }
        catch (System.Exception ex)
        {
            Logger.LogError("Error during save");
            Logger.LogException(ex);
        }

        // serializedSave is still empty only when Serialize threw, so the backup keeps its old
        // content; if only the main file write failed, the backup is still written.
        if(serializedSave == string.Empty)
        {
            Logger.LogError("No valid save, backup aborted!");
            return;
        }

        try
        {
            // Reparsing first means the backup is only overwritten by content that deserializes; a
            // throw here skips the write and keeps the old backup.
            Deserialize(serializedSave);
            SaveContentToFile(Plugin_Miririo.Instance.playerPrefsAdd(backupSaveFile), serializedSave);
        }
        catch (System.Exception ex)
        {
            Logger.LogError("Error during backup save");
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Loads the cloud save, compares freshness and either adopts the cloud copy locally or uploads
    /// the local one. syncResult, when given, receives true if the local save was replaced or the
    /// upload succeeded, and false if the cloud load, the export or the upload failed.
    /// </summary>
    public void Syncronize(System.Action<bool> syncResult)
    {
        Logger.Log("Syncronize Start");

        Logger.Log("CloudSave.Load;");
        PluginManager.Instance.CloudSave.Load("save", (CloudSave.LoadResult loadResult) =>
        {
            Logger.Log("CloudSave loadresult: " + loadResult.Success + " " + loadResult.error);

            if (loadResult.Success)
            {
                SaveData cloudSaveData = ImportFromByteArray(loadResult.data.data);

                // Unreadable cloud data is treated as an empty save, so the comparison still runs
                // and the local copy is uploaded unless the empty save scores higher.
                if(cloudSaveData == null)
                {
                    cloudSaveData = SaveData.CreateEmpty();
                }

                bool overwriteLocalSave = false;

                Logger.Log("--- Determining cloud save freshness ---");
                int cloudSaveFreshness = SaveHelper.GetSaveFreshness(cloudSaveData);
                Logger.Log("Cloud save freshness: " + cloudSaveFreshness);

                Logger.Log("--- Determining local save freshness ---");
                int localSaveFreshness = SaveHelper.GetSaveFreshness(this.SaveData);
                Logger.Log("Local save Freshness: " + localSaveFreshness);

                // Only a strictly greater cloud score wins: with equal scores, for example both
                // 40000, the local save is kept and uploaded.
                if (cloudSaveData != null && cloudSaveFreshness > localSaveFreshness)
                {
                    overwriteLocalSave = true;
                }

                Logger.Log("Cloud overwrites local: " + overwriteLocalSave);
                if (overwriteLocalSave)
                {
                    Save(cloudSaveData);

                    if (syncResult != null)
                        syncResult(true);
                }
                else
                {
                    byte[] saveDataBytes = ExportToByteArray(this.SaveData);
                    if (saveDataBytes != null)
                    {
                        CloudSaveData data = new CloudSaveData();
                        data.id = "save";
                        data.name = "Save Data";
                        data.description = "Save Data";
                        // DateTime.Now.Ticks is local time counted in 100-nanosecond units.
                        data.lastModifiedTimestamp = System.DateTime.Now.Ticks;
                        data.data = saveDataBytes;

                        Logger.Log("CloudSave.Save");
                        PluginManager.Instance.CloudSave.Save("save", data, (CloudSave.SaveResult saveResult) =>
                        {
                            Logger.Log("CloudSave Saveresult: " + saveResult.success + " " + saveResult.error);
                            if (syncResult != null)
                                syncResult(saveResult.success);
                        });
                    }
                    else
                    {
                        if (syncResult != null)
                            syncResult(false);
                    }
                }
            }
            else
            {
                if (syncResult != null)
                    syncResult(false);
            }
        });
    }

    /// <summary>
    /// Returns null instead of throwing, which Syncronize reports as a failed sync.
    /// </summary>
    private byte[] ExportToByteArray(SaveData save)
    {
        try
        {
            string serializedSaveData = Serialize(save);
            return Encoding.UTF8.GetBytes(serializedSaveData);
        }
        catch(System.Exception ex)
        {
            Logger.LogError("Exception in ExportToByteArray");
            Logger.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Returns null instead of throwing; Syncronize then substitutes an empty save.
    /// </summary>
    private SaveData ImportFromByteArray(byte[] byteArray)
    {
        try
        {
            string serializedSaveData = Encoding.UTF8.GetString(byteArray);
            return Deserialize(serializedSaveData);
        }
        catch (System.Exception ex)
        {
            Logger.LogError("Exception in ImportFromByteArray");
            Logger.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// AssertSuccess throws on a parse or deserialize failure; in debug mode warnings throw as
    /// well, so a save that loads with warnings in release fails in debug.
    /// </summary>
    private SaveData Deserialize(string content)
    {
        fsData data;
        fsResult r = fsJsonParser.Parse(content, out data);
        if (DebugMode.IsDebug)
        {
            r.AssertSuccessWithoutWarnings();
        }
        r.AssertSuccess();

        SaveData loadedSaveData = null;
        r = serializer.TryDeserialize<SaveData>(data, ref loadedSaveData);
        if (DebugMode.IsDebug)
        {
            r.AssertSuccessWithoutWarnings();
        }
        r.AssertSuccess();

        return loadedSaveData;
    }

    private string Serialize(SaveData save)
    {
        Logger.Log("Serialize save");
        fsData data;
        fsResult r = serializer.TrySerialize<SaveData>(save, out data);
        if (DebugMode.IsDebug)
        {
            r.AssertSuccessWithoutWarnings();
        }
        r.AssertSuccess();

        // CompressedJson prints the JSON without whitespace, keeping the encrypted file small.
        return fsJsonPrinter.CompressedJson(data);
    }

    /// <summary>
    /// File.ReadAllText throws when the file is missing, and each caller catches that itself.
    /// </summary>
    private string LoadContentFromFile(string saveFile)
    {
        string encryptedContent = null;
        string content = null;

        encryptedContent = File.ReadAllText(saveFile,System.Text.Encoding.UTF8);
        content = FixKeyEncryptor.Decrypt(encryptedContent);

        return content;
    }

    /// <summary>
    /// Replaces the whole file each time; the directory must already exist or WriteAllText throws.
    /// </summary>
    private void SaveContentToFile(string saveFile, string content)
    {
        Logger.Log("SaveContentToFile");

        string encryptedContent = FixKeyEncryptor.Encrypt(content);

        File.WriteAllText(saveFile, encryptedContent,System.Text.Encoding.UTF8);
    }


    /// <summary>
    /// Writes only the main file, not the backup, and clears the cache so the next SaveData read
    /// reloads what was just written.
    /// </summary>
    public void CreateEmptySaveOnDisk()
    {
        SaveData emptySave = CreateEmptySave();
        string content = Serialize(emptySave);
        SaveContentToFile( Plugin_Miririo.Instance.playerPrefsAdd(saveFile), content);
        saveData = null;
    }

    public SaveData CreateEmptySave()
    {
        Logger.Log("CreateEmptySave");
        return SaveData.CreateEmpty();
    }
}
