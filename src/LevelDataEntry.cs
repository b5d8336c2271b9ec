/*
 * One entry of the level list (Resources/Data/levels): its course and level, the scene that holds
 * it, the most swings for one, two and three stars and for the bonus, and its silver stars.
 */

// Class that defines a level's attributes.
public class LevelDataEntry {

    public int course;
    public int level;
    public string scene;
    public bool bonus; // a course's bonus level or the shop level (course 99)

    public int onestar;
    public int twostars;
    public int threestars;
    public int achievementstars;
    public int silverstars;

    // Scene name, e.g. "OfficeLevel1"
    public string levelName() {
        return scene;
    }

    // Key into the swing records: 1-18 for course 1, 19-36 for course 2 ...
    public int levelNumber() {
        return (course - 1) * 18 + level;
    }
}
