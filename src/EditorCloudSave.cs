using System;

public class EditorCloudSave : CloudSave {
  public override bool IsSaveUiSupported() {
    return false;
  }

  public override void ShowSaveUi() {
  }

  public override bool IsCloudSaveSupported() {
    return false;
  }

  public override void Save(string id, CloudSaveData data, Action<SaveResult> result) {
    if(result != null) {
      result(new SaveResult(false, "Platform not supported."));
    }
  }

  public override void Load(string id, Action<LoadResult> result) {
    if(result != null) {
      // Null data makes LoadResult.Success false.
      result(new LoadResult(null, "Platform not supported."));
    }
  }
}
