/*
 * Fills the PluginManager singleton's analytics, game platform, microtransaction and cloud-save
 * slots with editor and mock implementations, replacing whatever was assigned before.
 */
using UnityEngine;

public class PluginSetupEditor : IPluginSetup
{
    public void Setup(PluginManager pluginManager)
    {
        PluginManager.Instance.Analytics = new MockAnalytics();
        PluginManager.Instance.GamePlatform = new EditorPlatform();
        PluginManager.Instance.Microtransactions = new MockMicrotransactions();
        PluginManager.Instance.CloudSave = new EditorCloudSave();
    }
}
