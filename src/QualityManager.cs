/*
 * QualitySettingsData groups the visual-quality switches, and all of them default to true.
 * QualityManager stores the chosen settings through SaveManager, falls back to the high preset
 * when nothing is saved, and notifies onQualityChanged listeners after each change.
 */
using FullSerializer;
using UnityEngine;
using System;

[System.Serializable]
[fsObject]
public class QualitySettingsData
{
    public QualityPreset preset;
    public bool showBackground = true;
    public bool showBackgroundParticles = true;
    public bool showBlobParticles = true;
    public bool animatePickups = true;
    public bool animateTiles = true;
    public bool animateGui = true;
}

public class QualityManager : MonoBehaviour
{
    public QualitySettingsData lowPreset;
    public QualitySettingsData highPreset;
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked before anyone subscribes.
    /// </summary>
    public Action<QualitySettingsData> onQualityChanged = delegate { };

    private static QualityManager instance;

    public static QualityManager Instance
    {
        get
        {
            if(object.ReferenceEquals(QualityManager.instance, null))
            {
                QualityManager.instance = UnityEngine.Object.FindObjectOfType<QualityManager>();
            }
            return QualityManager.instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public QualitySettingsData GetQuality()
    {
        // Saved settings take precedence. A null result, meaning nothing has been saved, falls
        // back to the high preset.
        var settings = SaveManager.Instance.GetQualitySettings();
        
        if (settings == null)
        {
            settings = GetDefaultQuality();
        }

        return settings;
    }

    public void SetQuality(QualityPreset preset)
    {
        // Only Low and High are mapped. Any other preset value changes nothing and fires no event.
        switch (preset)
        {
        case QualityPreset.Low:
            this.SetQuality(this.lowPreset);
            break;
        case QualityPreset.High:
            this.SetQuality(this.highPreset);
            break;
        }
    }

    public void SetQuality(QualitySettingsData settings)
    {
        // The settings are saved before listeners are notified, so a listener that calls
        // GetQuality sees the new settings.
        SaveManager.Instance.SetQualitySettings(settings);
        this.onQualityChanged(settings);
    }

    private QualitySettingsData GetDefaultQuality()
    {
        return this.highPreset;
    }
}
