/*
 * Holds the game's service backends (analytics, game platform, store, cloud save). The first use
 * of Instance runs this platform's plug-in setup, which fills them: PluginSetupEditor on this build.
 */
public class PluginManager
{
    private static PluginManager instance;

    public static PluginManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Set before Setup runs, as the setup reaches the backends through Instance.
                instance = new PluginManager();
                new PluginSetupEditor().Setup(instance);
            }
            return instance;
        }
    }

    public Analytics Analytics { get; set; }
    public GamePlatform GamePlatform { get; set; }
    public Microtransactions Microtransactions { get; set; }
    public CloudSave CloudSave { get; set; }
}
