/// <summary>
/// Holds one tutorial section's number, level resource name and bpm.
/// </summary>
public class TutorialData
{
  public int sectionNumber;

  public string levelResource;

  public float bpm;
}
