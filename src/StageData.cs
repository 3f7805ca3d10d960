/// <summary>
/// Identifies a level by its resource string and its pack and level numbers; the shorter
/// constructors default an empty resource and -1 for both numbers.
/// </summary>
public class StageData {
    public string levelResource;
    public int levelPackNumber;
    public int levelNumber;

    public StageData() : this(string.Empty, -1, -1) {

    }

    public StageData(string levelResource) : this(levelResource, -1, -1) {
        
    }

    public StageData(string levelResource, int levelPackNumber, int levelNumber) {
        this.levelResource = levelResource;
        this.levelPackNumber = levelPackNumber;
        this.levelNumber = levelNumber;
    }   
}
