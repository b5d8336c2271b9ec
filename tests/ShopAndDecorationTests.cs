/*
 * Tests for the shop level, silver stars and several office decoration scripts, written with
 * xUnit. Each test builds the objects it needs, either by loading a scene through Level or with
 * small builders such as Shop, Star and Wall. It then advances the game with Run or Engine.Frame
 * and checks transforms, sprites, PlayerPrefs and UI state. PlayerPrefs and
 * Achievements.achievements are shared with the game code, so tests write them before loading a
 * level, and each test checks Errors() or the final state last.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopAndDecorationTests : GameTest
{
    /// <summary>
    /// Loads the scene and returns the controller component from the object tagged GameController,
    /// so tests can reach its UI and silver-star state.
    /// </summary>
    static controllerScript Level(string name)
    {
        LoadScene(name);
        return GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
    }

    /// <summary>
    /// The pivot is centred and the name is set because assertions compare sprite names. World size
    /// is pixels divided by ppu, so the default 8 px at 100 ppu gives 0.08 units.
    /// </summary>
    static Sprite Pic(string name, int w = 8, int h = 8, float ppu = 100)
    {
        Sprite s = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), ppu);
        s.name = name;
        return s;
    }

    /// <summary>
    /// Serialises a dictionary mapping "OfficeLevel1star" plus each number to true under
    /// "1silverStarDic". SaveSilverStars(1, 2, 3, 4) stores four entries.
    /// </summary>
    static void SaveSilverStars(params int[] stars) =>
        PlayerPrefs.SetString("1silverStarDic", playerData.ObjectToStr(stars.ToDictionary(i => "OfficeLevel1star" + i, i => true)));

    // The shop level's objects: the item prefab (trigger, "Part" child), a floor under the row of items, the cannon.
    static shopLevelScript Shop()
    {
        GameObject item = Engine.Prefab("ShopItem");
        // Layer 9 matches the item script's mask of 1 << 9 (512) set below.
        item.layer = 9;
        item.AddComponent<SpriteRenderer>();
        BoxCollider2D box = item.AddComponent<BoxCollider2D>();
        box.size = new Vector2(8, 2);
        box.isTrigger = true;
        GameScenes.Child(item.transform, "Part", typeof(SpriteRenderer));
        shopItemScript si = item.AddComponent<shopItemScript>();
        (si.layer, si.activeBackground, si.inactiveBackground) = (1 << 9, Pic("on"), Pic("off"));
        GameObject floor = new GameObject("Floor");
        // Centred at x = 800 and 1700 wide, the floor spans x from -50 to 1650, under the cannon
        // at -20 and the row of items.
        floor.transform.position = new Vector3(800, -1, 0);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(1700, 2);
        shopLevelScript sls = new GameObject("Shop").AddComponent<shopLevelScript>();
        sls.transform.position = new Vector3(-10, 0.5f, 0);
        sls.shopLevelItem = item;
        sls.cannon = new GameObject("Cannon", typeof(cannonScript));
        sls.cannon.transform.position = new Vector3(-20, 2, 0);
        return sls;
    }

    [Fact]
    public void ShopCannonThrowsTheBallAndThePartItRestsOnIsUnlocked()
    {
        // Achievement 0 starts unlocked, so the assertion further down checks that no item offers
        // it.
        PlayerPrefs.SetString("1Achievements0", "true");
        controllerScript cs = Level("ShopLevel");
        shopLevelScript sls = Shop();
        GameObject ball = GameObject.FindGameObjectWithTag("Player");
        UnityEngine.Random.InitState(45);   // a short throw
        Run(0.1f);
        // Within 0.1 s the cannon has picked an angle of 20 to 40 degrees and a strength of 2500
        // to 10000, and the ball is already moving right and above y = 2.
        Assert.InRange(sls.cannon.transform.localEulerAngles.z, 20, 40);
        Assert.InRange(sls.cannon.GetComponent<cannonScript>().cannonStrength, 2500, 10000);
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x > 0 && ball.transform.position.y > 2);
        shopItemScript[] items = Object.FindObjectsOfType<shopItemScript>();
        Assert.Equal(200, items.Length);
        // Each item shows its achievement's picture on the "Part" child, matched by sprite name.
        Assert.All(items, i => Assert.Equal(i.achievement.filename, i.transform.Find("Part").GetComponent<SpriteRenderer>().sprite.name));
        Assert.DoesNotContain(items, i => i.achievement.id == 0);
        // Advances at most 40 half-second steps (20 s) and stops as soon as the ball has settled
        // on an item.
        for (int i = 0; i < 40 && !sls.activeItem; i++) Run(0.5f);
        Assert.Contains(items, i => i && i.GetComponent<SpriteRenderer>().sprite && i.GetComponent<SpriteRenderer>().sprite.name == "on");
        // Single requires exactly one newly unlocked achievement, and it must belong to an item
        // within 5 units of the ball.
        Achievement won = Achievements.achievements.Single(a => a.unlocked && a.id != 0);
        Assert.Contains(items, i => i.achievement == won && Mathf.Abs(ball.transform.position.x - i.transform.position.x) < 5);
        Assert.Equal("true", PlayerPrefs.GetString("1Achievements" + won.id));
        Transform screen = cs.ui.transform.Find("ShopCompleteScreen");
        Assert.True(screen.gameObject.activeSelf);
        Assert.Equal(won.filename, screen.Find("Achievement").GetComponent<Image>().sprite.name);
        // No silver stars are saved, so the screen shows "0" and the redo button is disabled.
        Assert.Equal("0", screen.Find("SilverStarsText").GetComponent<Text>().text);
        Assert.False(screen.Find("UIRedoShopButton").GetComponent<Button>().interactable);
        screen.Find("UIMenuButton").GetComponent<Button>().onClick.Invoke();
        Run(2);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Errors());
    }

    [Fact]
    public void ShopUnlocksOncePerVisitAndRedoesAboveThreeSilverStars()
    {
        // Four stored stars is above the three the redo button needs.
        SaveSilverStars(1, 2, 3, 4);
        controllerScript cs = Level("ShopLevel");
        shopLevelScript sls = Shop();
        Run(0.1f);
        shopItemScript[] items = Object.FindObjectsOfType<shopItemScript>();
        shopItemScript body = items.First(i => i.achievement.bodypart == "Body"), other = items.First(i => i.achievement.id != body.achievement.id);
        // Calls partUnlocked twice in one visit; only the first item, the body part, stays
        // unlocked.
        foreach (shopItemScript i in new[] { body, other }) { sls.activeItem = i.gameObject; sls.partUnlocked(); }
        Assert.Equal((true, false), (Achievements.checkAchievement(body.achievement.id), Achievements.checkAchievement(other.achievement.id)));
        Transform screen = cs.ui.transform.Find("ShopCompleteScreen");
        // The body part's picture is shown at a y scale of 2.
        Assert.Equal(2, screen.Find("Achievement").localScale.y);
        Assert.Equal("4", screen.Find("SilverStarsText").GetComponent<Text>().text);
        screen.Find("UIRedoShopButton").GetComponent<Button>().onClick.Invoke();
        Run(2);
        // The redo button reloads ShopLevel rather than returning to the menu.
        Assert.Equal("ShopLevel", SceneManager.GetActiveScene().name);
        Achievements.achievements.ForEach(a => a.unlocked = true);   // all parts unlocked: a shop with no items
        Shop();
        Run(0.1f);
        Assert.Empty(Object.FindObjectsOfType<shopItemScript>());
        Assert.Empty(Errors());
    }

    /// <summary>
    /// Builds a trigger star with normal and explosion particles, the explosion starting inactive.
    /// It also adds a sound entry named "achievementcollision" that the collision is expected to
    /// play.
    /// </summary>
    static GameObject Star(int number, Vector3 position)
    {
        GameObject star = new GameObject("SilverStar", typeof(SpriteRenderer));
        star.AddComponent<CircleCollider2D>().isTrigger = true;
        star.transform.position = position;
        GameScenes.Child(star.transform, "ParticleNormal", typeof(ParticleSystem));
        GameScenes.Child(star.transform, "ParticleExplosion", typeof(ParticleSystem)).gameObject.SetActive(false);
        GameScenes.Child(star.transform, "Sounds", typeof(AudioSource), typeof(soundsScript)).GetComponent<soundsScript>().sounds.Add(new soundsScript.soundsEntry { name = "achievementcollision", clip = new AudioClip("achievementcollision") });
        star.AddComponent<achievementScript>().starNumber = number;
        return star;
    }

    [Fact]
    public void SilverStarSpinsUntilTheBallTouchesItAndACollectedOneIsRemoved()
    {
        SaveSilverStars(2);
        controllerScript cs = Level("OfficeLevel1");
        GameObject star = Star(1, new Vector3(0, 10, 0)), collected = Star(2, new Vector3(5, 10, 0));
        Run(0.5f);
        // Star 2 was saved as collected, so it is destroyed on load; Unity's bool conversion on a
        // destroyed object gives false.
        Assert.False(collected);
        // After 0.5 s the star's y rotation is 30 to 40 degrees, so it is spinning.
        Assert.InRange(star.transform.localEulerAngles.y, 30, 40);
        // Moving the ball onto the star triggers the collision without relying on physics.
        GameObject.FindGameObjectWithTag("Player").transform.position = star.transform.position;
        Run(0.1f);
        Assert.False(star.GetComponent<SpriteRenderer>().enabled || star.transform.Find("ParticleNormal").gameObject.activeSelf);
        // Star number 1 is recorded in the controller's silverStars at index 0.
        Assert.True(star.transform.Find("ParticleExplosion").gameObject.activeSelf && cs.silverStars[0]);
        Assert.Equal("achievementcollision", star.transform.Find("Sounds").GetComponent<AudioSource>().played.Single().name);
        Run(0.5f);
        // Once touched, the star stops spinning and its y rotation is 0.
        Assert.Equal(0, star.transform.localEulerAngles.y);
        Assert.Empty(Errors());
    }

    [Fact]
    public void OfficeFloorNumberShowsTheLevelNumberPlusItsOffset()
    {
        Level("OfficeLevel5");
        officeFloorNumberScript floor = new GameObject("FloorNumber").AddComponent<officeFloorNumberScript>();
        floor.floorOffset = 3;
        TextMesh text = GameScenes.Child(floor.transform, "Number", typeof(TextMesh)).GetComponent<TextMesh>();
        Run(0.1f);
        // Level number 5 plus floorOffset 3 gives "8".
        Assert.Equal("8", text.text);
    }

    [Fact]
    public void PerspectiveFlipsBothContainersByTheRotationsQuadrant()
    {
        GameObject g = new GameObject("Container", typeof(perspectiveScript));
        Transform lr = GameScenes.Child(g.transform, "office_container_leftright"), tb = GameScenes.Child(g.transform, "office_container_topbottom");
        // Each case gives a z rotation and the expected x and y scale signs, one per quadrant: 45
        // gives (-1, 1), 135 gives (-1, -1), 225 gives (1, -1) and 315 gives (1, 1).
        foreach (var (z, x, y) in new[] { (45f, -1, 1), (135f, -1, -1), (225f, 1, -1), (315f, 1, 1) })
        {
            g.transform.eulerAngles = new Vector3(0, 0, z);
            Engine.Frame();
            Assert.Equal((new Vector3(x, y, 1), new Vector3(x, y, 1)), (lr.localScale, tb.localScale));
        }
    }

    [Fact]
    public void ImageSwitchAlternatesByEachImagesTimeAndFogDriftsLeft()
    {
        Sprite tv = Pic("tv"), snow = Pic("snow");
        SpriteRenderer sr = new GameObject("Tv").AddComponent<SpriteRenderer>();
        sr.sprite = tv;
        imageSwitchScript s = sr.gameObject.AddComponent<imageSwitchScript>();
        (s.image1, s.image2, s.minTimeImage1, s.maxTimeImage1, s.minTimeImage2, s.maxTimeImage2) = (tv, snow, 1, 1.5f, 3, 3.5f);
        Transform fog = new GameObject("Fog", typeof(fogScript)).transform;
        // The run steps accumulate to 0.9, 1.6, 3.9 and 5.2 s. At 0.9 the tv has not reached its 1
        // s minimum. At 1.6 it has passed its 1.5 s maximum, so snow is showing. Snow then lasts
        // at least 3 s and has not switched back by 3.9. By 5.2 it has passed 1.5 + 3.5 = 5, so
        // the tv is back.
        Sprite[] seen = new[] { 0.9f, 0.7f, 2.3f, 1.3f }.Select(t => { Run(t); return sr.sprite; }).ToArray();
        Assert.Equal(new[] { tv, snow, snow, tv }, seen);
        // Over the 5.2 s in total the fog must have moved left by between 4 and 21.2 units.
        Assert.InRange(-fog.position.x, 0.8f * 5, 4 * 5.3f);
    }

    static T Wall<T>(int width, int height) where T : Component
    {
        GameObject g = new GameObject(typeof(T).Name);
        // One pixel per unit makes the sprite's pixel size equal to its world size, so a 48 by 30
        // wall is 48 by 30 units.
        g.AddComponent<SpriteRenderer>().sprite = Pic("wall", width, height, 1);
        return g.AddComponent<T>();
    }

    [Fact]
    public void TileAndSortingScriptsSetTheirRendererAndWallsRebuildTheirTilesWhenSelected()
    {
        MeshRenderer tiled = new GameObject("Tiled").AddComponent<MeshRenderer>();
        tiled.transform.localScale = new Vector3(10, 1, 20);
        tiled.gameObject.AddComponent<TextureTileScript>();
        MeshRenderer tiled2 = new GameObject("Tiled2").AddComponent<MeshRenderer>();   // same material, own tiling
        tiled2.sharedMaterial = tiled.sharedMaterial;
        tiled2.gameObject.AddComponent<TextureTileScript>();
        SpriteRenderer sorted = new GameObject("Sorted").AddComponent<SpriteRenderer>();
        SortingLayerScript sl = sorted.gameObject.AddComponent<SortingLayerScript>();
        (sl.sortingLayer, sl.sortingOrder) = ("Foreground", 4);
        Engine.Frame();
        // A scale of 10 by 20 gives a texture scale of (2, 4), each axis divided by 5, and the
        // renderer is put on the Background layer.
        Assert.Equal((new Vector2(2, 4), "Background"), (tiled.sharedMaterial.mainTextureScale, tiled.sortingLayerName));
        // tiled2 starts with tiled's material, yet keeps its own 0.2 = 1 / 5 tiling while tiled
        // keeps (2, 4), so the materials' scales do not share one value.
        Assert.Equal(new Vector2(0.2f, 0.2f), tiled2.sharedMaterial.mainTextureScale);
        Assert.Equal(("Foreground", 4), (sorted.sortingLayerName, sorted.sortingOrder));
        tiled.transform.localScale = new Vector3(5, 1, 5);
        // The editor gizmo hook recomputes tiling: a 5 by 5 scale gives (1, 1).
        tiled.SendMessage("OnDrawGizmosSelected");
        Assert.Equal(new Vector2(1, 1), tiled.sharedMaterial.mainTextureScale);
        facadeScript facade = Wall<facadeScript>(48, 30);
        (facade.facadeMain, facade.facadeShort, facade.facadeSide, facade.maskMaterial) = (Pic("main"), Pic("short"), Pic("side"), new Material());
        BackgroundSewerWallScript wall = Wall<BackgroundSewerWallScript>(20, 16);
        wall.backgroundSprite = Pic("bricks");
        // Each builder is called twice to show that rebuilding replaces the old children instead
        // of adding more.
        for (int i = 0; i < 2; i++) { facade.SendMessage("OnDrawGizmosSelected"); wall.SendMessage("OnDrawGizmosSelected"); }
        SpriteRenderer[] f = facade.facades.Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
        // Both the list and the actual child count are 15 after two rebuilds.
        Assert.Equal((15, 15), (f.Length, facade.transform.childCount));
        Assert.Equal(new[] { "side", "main", "main", "short", "short" }, f.Take(5).Select(r => r.sprite.name));
        // The first piece sits at (-24, 15), the top-left corner of the 48 by 30 wall centred on
        // the origin.
        Assert.Equal(new Vector3(-24, 15, 0), f[0].transform.position);
        // The last piece is placed at (25, -22) and drawn in front of the player with order 12.
        Assert.Equal((new Vector3(25, -22, 0), "InfrontOfPlayer", 12), (f[14].transform.position, f[14].sortingLayerName, f[14].sortingOrder));

        SpriteRenderer[] w = wall.backgrounds.Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
        Assert.Equal((9, 9), (w.Length, wall.transform.childCount));
        // The wall gets 9 background tiles; the last one is at (6, -8) at half scale.
        Assert.Equal((new Vector3(6, -8, 0), 0.5f), (w[8].transform.position, w[8].transform.localScale.x));
        // Every tile uses the given sprite, the Background sorting layer and object layer 13.
        Assert.All(w, r => Assert.Equal(("bricks", "Background", 13), (r.sprite.name, r.sortingLayerName, r.gameObject.layer)));
    }
}
