/*
 * Saves and loads level text files under one of two roots, the project's Assets/Resources or the
 * persistent data path. Files go in a LevelSaveFiles folder or its Backups subfolder and always
 * carry a .txt extension. Saving can refuse to overwrite, or can first copy the current file into
 * a time-stamped backup. At play time, loading from the Resources root goes through Resources.Load
 * instead of the file system, unless the game directory holds a level of that name. Failures are
 * reported through a false result, null content or the two events.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class FileManager : MonoBehaviour
{
    
    public enum DirectoryType
    {
        ResourcesDirectory,
        GameDirectory
    }
    
    public enum FileType
    {
        Level,
        LevelBackup
    }

    private static string resourcesPath = Application.dataPath + "/../Assets/Resources";
    private static string gamePath { get { return Application.persistentDataPath; } }


    private static string levelPath = "LevelSaveFiles";

    private static string levelBackupPath = "LevelSaveFiles/Backups";

    /// <summary>
    /// Both events start as empty lambdas, so they can be invoked without a null check.
    /// </summary>
    public static Action<string, string> ExistsFileNotOverrideEvent = (a, b) => {};
public static Action<string, string> FileNotExistsEvent = (a,b) => {};

    /// <summary>
    /// Saves the specified content to the specified type directory under the specified filename.
    /// </summary>
    /// <param name="fileName">Filename.</param>
    /// <param name="content">Content.</param>
    /// <param name="directoryType">Directory type.</param>
    /// <param name="fileType">File type.</param>
    /// <param name="overrideOldSave">If set to <c>true</c> override old save.</param>
    /// <param name="createBackup">If set to <c>true</c> create backup.</param>
    public static bool Save(string fileName, string content, DirectoryType directoryType, FileType fileType = FileType.Level, bool overrideOldSave = true, bool createBackup = false)
    {
string path = GetPath(directoryType, fileType);
string filePath = path + "/" + fileName + GetExtersion(fileType);
bool fileExists = File.Exists(filePath);

if (!Directory.Exists(path))
{
Directory.CreateDirectory(path);
}
// If the file exists and overriding is disabled, ExistsFileNotOverrideEvent is raised with the
// path and the rejected content, and nothing is written.
if (fileExists && overrideOldSave == false)
{
ExistsFileNotOverrideEvent(filePath, content);
return false;
}
else if (fileExists)
{
            if (overrideOldSave)
            {
				if (createBackup)
				{
	                // The file's current content is loaded and saved into the backup folder under
	                // the same name plus a _yy_MM_dd_H_mm_ss time stamp before the new content
	                // overwrites the file.
	                Save(fileName + System.DateTime.Now.ToString("_yy_MM_dd_H_mm_ss"), Load(fileName, directoryType, fileType), directoryType, FileType.LevelBackup, true);
	            }
            }
}

try
{
    // Write errors are logged and make Save return false.
    File.WriteAllText(filePath, content, Encoding.UTF8);
}
catch (Exception e)
{
Logger.LogException(e);
return false;
}
return true;
}

    public static string Load(string fileName, DirectoryType directoryType, FileType fileType = FileType.Level)
    {
// A level the editor saved to the game directory is read before a Resources level of the same name.
if (directoryType == DirectoryType.ResourcesDirectory && File.Exists(GetPath(DirectoryType.GameDirectory, fileType) + "/" + fileName + GetExtersion(fileType))) directoryType = DirectoryType.GameDirectory;
string path = GetPath(directoryType, fileType) + "/" + fileName + GetExtersion(fileType);

string content = null;
// At play time, a resource is read by its path inside Resources, LevelSaveFiles/<name> (a backup: its
// Backups subfolder), without an extension; if it is missing, FileNotExistsEvent is raised and null is returned.
if (directoryType == DirectoryType.ResourcesDirectory && Application.isPlaying)
{
TextAsset resource = (TextAsset)Resources.Load((fileType == FileType.LevelBackup ? levelBackupPath : levelPath) + "/" + fileName);
if (resource != null)
{
content = resource.text;
}
else
{
FileNotExistsEvent(path, fileName);
}
}
else
{
try
{
// Read errors are logged and leave the content null.
content = File.ReadAllText(path, Encoding.UTF8);
}
catch (Exception e)
{
Logger.LogException(e);
}
}

return content;
}

public static string GetPath(DirectoryType directoryType,FileType file)
{
string path = null;
switch (directoryType)
{
case DirectoryType.GameDirectory:
    path = gamePath;
break;
case DirectoryType.ResourcesDirectory:
    path = resourcesPath;
break;
}
// For example, GameDirectory with LevelBackup gives persistentDataPath followed by
// "/LevelSaveFiles/Backups".
switch (file)
{
case FileType.Level:
    path += "/" + levelPath;
break;
case FileType.LevelBackup:
    path += "/" + levelBackupPath;
break;
}
return path;
}
    
    public static string GetExtersion(FileType file)
    {
		return ".txt";
    }


}
