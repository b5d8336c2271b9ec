/*
 * Tests playerData on its own, without the menu. Each test builds fresh instances with Data().
 * Because Awake loads the saved data, a second Data() call reads back what an earlier one saved.
 * The last test loads a level, adds three silver stars, collects one by sending the trigger
 * message and then completes the level through the controller.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerDataTests : GameTest
{
    // The playerData object as the game holds it: with its "Music" source; Awake loads the saved data.
    static playerData Data()
    {
        // The Music child is created before the component, because AddComponent runs Awake at
        // once.
        GameObject g = new GameObject("playerData");
        GameScenes.Child(g.transform, "Music", typeof(AudioSource));
        return g.AddComponent<playerData>();
    }

    [Fact]
    public void ProfilesAreChangedRenamedAndDeleted()
    {
        playerData d = Data();
        // A first start is on profile 1 with its default name.
        Assert.Equal((1, "Profile1"), (d.currentProfile, d.profileName));
        d.setPlayerProfileName(2, "Anna");
        d.changeProfile(2);
        d.saveSwings(1, 4);
        // Deleting the active profile 2 does not drop it: the reloaded instance still has profile
        // 2, name Anna and 4 swings on level 1.
        d.deleteProfile(2);
        playerData e = Data();
        Assert.Equal((2, "Anna", 4), (e.currentProfile, e.profileName, e.swings[1]));
        e.changeProfile(1);
        // Deleted from profile 1, profile 2 loses its name and its swings.
        e.deleteProfile(2);
        Assert.Equal("Profile2", e.getPlayerProfileName(2));
        e.changeProfile(2);
        Assert.Empty(e.swings);
        Assert.Empty(Errors());
    }

    [Fact]
    public void SwingRecordsAreKeptPerGameMode()
    {
        playerData d = Data();
        d.saveSwings(1, 4);
        d.saveSwings(2, 3);
        d.saveSwings(4, 2);
        // Swings saved in tournament mode go to their own table: level 1 reads 7 there, while
        // exploration keeps 4, 3 and 2.
        d.setGameMode(GameMode.gamemode.TOURNAMENT);
        d.saveSwings(1, 7);
        playerData e = Data();
        Assert.Equal(GameMode.gamemode.TOURNAMENT, e.currentMode);
        Assert.Equal(7, e.swings[1]);
        // setupTournament clears the tournament table, as the fresh Data() shows.
        e.setupTournament(2, 1);
        Assert.Empty(Data().swings);
        e.setGameMode(GameMode.gamemode.EXPLORATION);
        Assert.Equal(new[] { 1, 2, 4 }, e.swings.Keys);
        // Swings 4, 3, 2 on levels 1, 2, 4 give 1 + 2 + 3 = 6 stars, and level 4 is the last
        // unlocked.
        Assert.Equal((4, 6), (e.getLastUnlockedLevel(), e.getTotalStars()));
        e.unlockAllLevels();
        // Both unlockAllLevels and deleteAllData are saved, since new instances read 72 and then
        // 0.
        Assert.Equal(72, Data().getLastUnlockedLevel());
        e.deleteAllData();
        Assert.Empty(e.swings);
        Assert.Equal(0, Data().getLastUnlockedLevel());
    }

    [Fact]
    public void TournamentRotatesSwingTablesAndLooksOfOneToFourPlayers()
    {
        playerData d = Data();
        // For 1 to 4 players, each player records level 1 with its own number as swings, then
        // passes the turn. The turn wraps as p % players + 1, so with 3 players it goes 1, 2, 3,
        // 1.
        for (int players = 1; players <= 4; players++)
        {
            d.setupTournament(players, 1);
            for (int p = 1; p <= players; p++)
            {
                // Each player starts without a level 1 record, which shows the swing tables are
                // kept per player.
                Assert.False(d.swings.ContainsKey(1));
                d.saveSwings(1, p);
                d.advanceToNextPlayer();
                Assert.Equal(p % players + 1, d.mpCurrentPlayer);
                Assert.Equal("playerBody" + d.mpCurrentPlayer, d.playerBody);
            }
            // Back at player 1, its record of 1 and its head are restored.
            Assert.Equal(1, d.swings[1]);
            Assert.Equal("playerHead1", d.playerHead);
        }
        // Advancing first shows that setupTournament resets to player 1 and that player's look.
        d.advanceToNextPlayer();
        d.setupTournament(4, 1);
        Assert.Equal((1, "playerHead1", "playerBody1", "playerBat1"), (d.mpCurrentPlayer, d.playerHead, d.playerBody, d.playerBat));
    }

    [Fact]
    public void SilverStarsOfALevelAreSavedReadBackAndCounted()
    {
        playerData d = Data();
        // Silver stars are saved for currentLevel, so it is set first. Index 0 of the array is
        // star 1, so stars 2 and 5 are the ones saved.
        d.currentLevel = d.levels.getLevelByName("OfficeLevel2");
        d.saveSilverStars(new[] { false, true, false, false, true });
        playerData e = Data();
        e.currentLevel = e.levels.getLevelByName("OfficeLevel2");
        Assert.False(e.hasSilverStar(e.currentLevel, 1));
        Assert.True(e.hasSilverStar(e.currentLevel, 2));
        Assert.True(e.hasSilverStar(e.currentLevel, 5));
        Assert.Equal(2, e.getSilverStarsCountOfCurrentLevel());
        Assert.Equal(2, e.getSilverStars());
        Assert.Empty(Errors());
    }

    [Fact]
    public void StarsOfLevelsFollowSwingsAndAddUpToTheTotal()
    {
        playerData d = Data();
        // Swings 2, 3, 5, 6 and 0 give 3, 2, 1, 0 and 0 stars. Level 6 has no record and also
        // gives 0, for a total of 6.
        foreach (var (level, swings) in new[] { (1, 2), (2, 3), (3, 5), (4, 6), (5, 0) })
            d.saveSwings(level, swings);
        playerData e = Data();
        Assert.Equal(new[] { 3, 2, 1, 0, 0, 0 }, Enumerable.Range(1, 6).Select(e.getStarsOfLevel));
        Assert.Equal(6, e.getTotalStars());
    }

    [Fact]
    public void MusicPlaysThemeOnceAndVolumeIsSaved()
    {
        playerData d = Data();
        d.musicThemeMenu = new AudioClip("musicThemeMenu");
        d.musicThemeSewer = new AudioClip("musicThemeSewer");
        AudioSource music = d.transform.Find("Music").GetComponent<AudioSource>();
        d.playMusic(d.levels.getLevelByName("SewerLevel2"));
        d.playMusic(d.levels.getLevelByName("SewerLevel3"));
        d.playMusic(null);
        Assert.Equal(new[] { d.musicThemeSewer, d.musicThemeMenu }, music.played);
        d.setVolume("music", 0.3f);
        Assert.Equal(0.3f, music.volume);
        playerData e = Data();
        Assert.Equal(0.3f, e.getVolume("music"));
        Assert.Equal(1f, e.getVolume("sound"));
        Assert.Equal(0.3f, e.transform.Find("Music").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void AchievementsAreUnlockedCheckedAndKeptPerProfile()
    {
        // A tagged controller is created first; unlocking reports the achievement's number to it
        // as achievementUnlocked.
        controllerScript cs = new GameObject("GameController") { tag = "GameController" }.AddComponent<controllerScript>();
        playerData d = Data();
        Assert.True(d.achievements.unlockAchievement(3));
        // An unknown achievement id returns false.
        Assert.False(d.achievements.unlockAchievement(99));
        Assert.Equal(3, cs.achievementUnlocked);
        Assert.True(Achievements.checkAchievement(3));
        Assert.False(Achievements.checkAchievementByID(2));
        d.saveAllData();
        playerData e = Data();
        Assert.True(Achievements.checkAchievementByID(3));
        // After switching, profile 2's achievements are read, and 3 is not among them.
        e.changeProfile(2);
        Assert.False(Achievements.checkAchievement(3));
        Assert.Empty(Errors());
    }

    [Fact]
    public void PlayerAppearanceIsSavedAndItsPartsFound()
    {
        Data().savePlayerAppearance("playerHead2", "playerBody3", "playerBat2");
        playerData e = Data();
        Assert.Equal(("playerHead2", "playerBody3", "playerBat2"), (e.playerHead, e.playerBody, e.playerBat));
        // Part finds a body part by sprite name and gives null for a name it lacks.
        Assert.Equal("playerBody3", BodyParts.Part(e.playerBody).name);
        Assert.Null(BodyParts.Part("playerHead9"));
    }

    // A silver star of a level as a scene holds it.
    static GameObject Star(int n)
    {
        GameObject s = new GameObject("SilverStar" + n, typeof(SpriteRenderer));
        // The star gets the children of a scene star; its explosion particle starts inactive.
        GameScenes.Child(s.transform, "ParticleNormal");
        GameScenes.Child(s.transform, "ParticleExplosion").gameObject.SetActive(false);
        GameScenes.Child(s.transform, "Sounds", typeof(AudioSource), typeof(soundsScript));
        s.AddComponent<achievementScript>().starNumber = n;
        return s;
    }

    static GameObject[] Visit(string level)
    {
        LoadScene(level);
        GameObject[] stars = { Star(1), Star(2), Star(3) };
        // Stars are made after the load so they belong to the new scene; the frames then let them
        // start up.
        Engine.Frames(0.1f);
        return stars;
    }

    static Transform Finish()
    {
        controllerScript cs = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
        // completeLevel runs with 2 swings, and one frame lets the complete screen show.
        cs.swings = 2;
        cs.completeLevel();
        Engine.Frame();
        return cs.ui.transform.Find("LevelCompleteScreen");
    }

    [Fact]
    public void CollectedSilverStarKeepsItsNumberAndCompletionUsesTheStarTotal()
    {
        GameObject[] stars = Visit("OfficeLevel5");
        // Star 2 is collected by sending the trigger with the player's collider, as contact would.
        stars[1].SendMessage("OnTriggerEnter2D", GameObject.FindGameObjectWithTag("Player").GetComponent<Collider2D>());
        Transform screen = Finish();
        // One of three stars is collected, and the screen offers the level select but not the next
        // level.
        Assert.Equal("1/3", screen.Find("SilverStarsText").GetComponent<Text>().text);
        Assert.True(screen.Find("UIBackToLevelSelectButton").gameObject.activeSelf);
        Assert.False(screen.Find("UINextLevelButton").gameObject.activeSelf);

        stars = Visit("OfficeLevel5");
        // On the second visit star 2 is gone right after start-up. Unity's overloaded == makes the
        // destroyed object compare equal to null.
        Assert.True(stars[0] && stars[2]);
        Assert.True(stars[1] == null);
        Finish();
        LevelDataEntry level = playerData.Instance.currentLevel;
        // The star's own number is kept: star 2 is recorded, not star 1.
        Assert.False(playerData.Instance.hasSilverStar(level, 1));
        Assert.True(playerData.Instance.hasSilverStar(level, 2));
        Assert.Empty(Errors());
    }
}
