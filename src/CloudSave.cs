/*
 * Abstract cloud-save service. Save and Load are asynchronous and report through callbacks
 * carrying SaveResult or LoadResult. CloudSaveData carries the raw byte blob plus id, name,
 * description and modification timestamp.
 */
using System;

public abstract class CloudSave {
  public class SaveResult {
    public bool success;
    public string error;

    public SaveResult(bool success, string error = "") {
      this.success = success;
      this.error = error;
    }
  }

  public class LoadResult {
    /// <summary>
    /// Success depends only on data being non-null. A failed load is signalled by passing null
    /// data, and error is not consulted.
    /// </summary>
    public bool Success { get { return data != null; } }
    public CloudSaveData data;
    public string error;

    public LoadResult(CloudSaveData data, string error = "") {
      this.data = data;
      this.error = error;
    }
  }

  public abstract bool IsSaveUiSupported();
  public abstract void ShowSaveUi();

  public abstract bool IsCloudSaveSupported();
  public abstract void Save(string id, CloudSaveData data, Action<SaveResult> result);
  public abstract void Load(string id, Action<LoadResult> result);

  public virtual void Initialize() {}
}

public class CloudSaveData {
  /// <summary>
  /// Only a null array counts as empty, so a zero-length array is not empty.
  /// </summary>
  public bool IsEmpty { get { return data == null; } }

  public byte[] data;
  public string id;
  public string name;
  public string description;
  public double lastModifiedTimestamp;
}
