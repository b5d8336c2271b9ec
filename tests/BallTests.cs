// The ball's jobs in the example's level scene, through ballScript and the scripts it calls.
using System;
using System.Linq;
using Project.Scripts.Environment;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts with Level and ends by asserting that no script logged an error; in between it
/// drives the ball through mouse and key input or moves it with pos, runs frames, and reads back
/// ballScript, controllerScript and the scene's UI, sounds and particles.
/// </summary>
public class BallTests : GameTest
{
    GameObject ball;
    ballScript bs;
    controllerScript cs;
    /// <summary>
    /// Read through bs on each access, so it gives whatever body ballScript holds at that moment.
    /// </summary>
    Rigidbody2D rb => bs.rb;
    /// <summary>
    /// The setter moves the transform directly, so the ball jumps there without a kick; tests use
    /// it to drop the ball into zones, onto spikes or off the level.
    /// </summary>
    Vector3 pos { get => ball.transform.position; set => ball.transform.position = value; }

    /// <summary>
    /// LoadScene already runs one frame, and the load completes at its end; the extra frame and 0.5
    /// s (25 frames of 0.02 s) run the loaded scene before Find looks up its objects.
    /// </summary>
    void Level()
    {
        LoadScene("OfficeLevel1"); Engine.Frame();
        Run(0.5f);
        Find();
    }
    /// <summary>
    /// Looks the objects up by tag; it is called again after a reload, because the old references
    /// then point to destroyed objects.
    /// </summary>
    void Find()
    {
        ball = GameObject.FindGameObjectWithTag("Player");
        bs = ball.GetComponent<ballScript>();
        cs = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
    }
    /// <summary>
    /// Turns a world point into screen coordinates through the main camera, so callers aim in world
    /// units.
    /// </summary>
    static void Aim(float x, float y) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
    /// <summary>
    /// Press and release are each followed by a frame, so scripts see the button go down in one
    /// frame and up in the next; 0 is the left and 1 the right mouse button.
    /// </summary>
    static void Press(int b) { Input.PressMouse(b); Engine.Frame(); Input.ReleaseMouse(b); Engine.Frame(); }
    /// <summary>
    /// Only the press gets its own frame; the release is seen by the next frame the caller runs.
    /// </summary>
    static void Key(KeyCode k) { Input.PressKey(k); Engine.Frame(); Input.ReleaseKey(k); }
    /// <summary>
    /// Aims one unit left of and below the ball, which sends it to the right (the aiming test gets
    /// just under 5 units/s in x), then runs frames until the vertical velocity is exactly 0; the
    /// loop has no frame limit.
    /// </summary>
    void KickAndLand() { Aim(pos.x - 1, pos.y - 1); Press(0); Run(0.1f); while (rb.velocity.y != 0) Engine.Frame(); }
    /// <summary>
    /// Names of the clips that the AudioSource on t's child Sounds has played so far.
    /// </summary>
    static string[] Played(Transform t) => t.Find("Sounds").GetComponent<AudioSource>().played.Select(c => c.name).ToArray();
    int Explosions => ball.transform.Find("particlesExplosion").GetComponent<ParticleSystem>().playCount;
    /// <summary>
    /// Found by name on each read, so it still works after a reload replaces the ball.
    /// </summary>
    static SpriteRenderer Shadow => GameObject.Find("DropShadow").GetComponent<SpriteRenderer>();

    // A level element: a 2x2 trigger with a tag and scripts.
    static GameObject Zone(string tag, Vector3 at, params Type[] scripts)
    {
        // The object is named after its tag; tests later move a zone to (50, 50, 50) instead of
        // destroying it, so the ball leaves the trigger while the zone's script stays alive.
        GameObject g = new GameObject(tag, scripts) { tag = tag };
        g.transform.position = at;
        BoxCollider2D c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(2, 2);
        c.isTrigger = true;
        return g;
    }

    [Fact]
    public void TabSpaceAndRightButtonSwitchBallTypeSkippingDisallowedOnes()
    {
        Level();
        Image img = cs.ui.transform.Find("SwitchBallButton/currentBallImage").GetComponent<Image>();
        // After loading, the ball is a football: mass 1, drag 0.1, and its own sprite and physics
        // material.
        Assert.Equal(("sprite_football", 1f, 0.1f, "material_football"), (ball.GetComponent<SpriteRenderer>().sprite.name, rb.mass, rb.drag, ball.GetComponent<CircleCollider2D>().sharedMaterial.name));
        // Tab switches to the bowling ball. The sprite, body values, thrust and material all
        // change together, and the switch button shows the bowling ball's sprite.
        Key(KeyCode.Tab);
        Assert.Equal(("sprite_bowlingball", 3f, 0.05f, 0.5f, 600f, "material_bowlingball"), (ball.GetComponent<SpriteRenderer>().sprite.name, rb.mass, rb.drag, rb.angularDrag, bs.thrust, ball.GetComponent<CircleCollider2D>().sharedMaterial.name));
        Assert.Same(bs.sprite_bowlingball, img.sprite);
        // Space moves from the bowling ball to the tennis ball, which also shrinks the collider
        // radius to 0.3.
        Key(KeyCode.Space);
        Assert.Equal((ballScript.ball_type.TENNISBALL, 0.5f, 100f, 0.3f), (bs.currentBall, rb.mass, bs.thrust, ball.GetComponent<CircleCollider2D>().radius));
        Assert.Same(bs.sprite_tennisball, img.sprite);
        KickAndLand();
        // Straight after landing, Tab leaves the type unchanged; the resting test shows the ball
        // turns hittable only 0.26 to 0.36 s after landing.
        Key(KeyCode.Tab);
        Assert.Equal(ballScript.ball_type.TENNISBALL, bs.currentBall);
        Assert.Contains("bonktennisball", Played(ball.transform));
        // After 0.4 s more, with allowBalloon off, the right button turns the tennis ball into the
        // football, radius 0.5.
        Run(0.4f);
        cs.allowBalloon = false;
        Press(1);
        Assert.Equal((ballScript.ball_type.FOOTBALL, 0.5f), (bs.currentBall, ball.GetComponent<CircleCollider2D>().radius));
        Assert.Same(bs.sprite_football, img.sprite);
        Assert.Empty(Errors());
    }

    [Fact]
    public void AimingDrawsLineModelAndPredictorsAndReleaseKicksUnlessOverUI()
    {
        Level();
        // The shadow test puts the ball at x = -20, so -19 aims to its right and -21 to its left.
        Transform model = bs.currentPlayerModel.transform, leg = model.Find("PlayerActivePart");
        Aim(-19, -0.5f); Engine.Frame();
        // Aiming to the right of the ball turns the player model to a yaw of 180; aiming to the
        // left gives 0.
        Assert.Equal(180f, model.eulerAngles.y);
        Aim(-21, -0.5f); Engine.Frame();
        // Point 1 of the child LineRenderer follows the mouse's world point. Meanwhile the ball's
        // own LineRenderer holds 100 points, and several predictor objects exist.
        Assert.True(Vector3.Distance(new Vector3(-21, -0.5f, 0), ball.transform.Find("LineRenderer").GetComponent<LineRenderer>().GetPosition(1)) < 0.01f);
        Assert.Equal((0f, 351.5f), (model.eulerAngles.y, MathF.Round(leg.eulerAngles.z, 1)));
        Assert.Equal(100, ball.GetComponent<LineRenderer>().positionCount);
        Assert.True(UnityEngine.Object.FindObjectsOfType<ballPredictorScript>().Length > 2);
        // With the pointer reported over a UI element, the click is dropped: no swing is counted
        // and the ball stays hittable.
        EventSystem.current.pointerOverGameObject = true;
        Press(0);
        Assert.Equal((0, true), (cs.swings, bs.hittable));
        EventSystem.current.pointerOverGameObject = false;
        Press(0); Engine.Frame();
        // A real kick counts one swing, makes the ball unhittable and removes every predictor. It
        // also plays the hit sound and one of two swing sounds.
        Assert.Equal((1, false), (cs.swings, bs.hittable));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ballPredictorScript>());
        // Aiming one unit left of and one below the ball gives an x velocity just under 5.
        Assert.InRange(rb.velocity.x, 4.98f, 5f);
        Assert.Contains("footballhit", Played(ball.transform));
        Assert.Contains(Played(model)[0], new[] { "playerSwing", "playerSwing2" });
        Assert.Empty(Errors());
    }

    [Fact]
    public void LandedBallIsHittableAfterRestingAndRidesAMovingPlatformWithoutBody()
    {
        Level();
        Text swings = cs.ui.transform.Find("SwingMeter/swings").GetComponent<Text>();
        // Before any kick the meter already reads 1/; after one kick and rest it reads 2/.
        Assert.StartsWith("1/", swings.text);
        // The lift has only a box collider and the script, no Rigidbody2D.
        GameObject platform = new GameObject("Lift", typeof(movingPlatformScript)) { tag = "platform" };
        platform.transform.position = new Vector3(-16.5f, 0.5f, 0);
        platform.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
        platform.GetComponent<movingPlatformScript>().speed = 0.5f;
        KickAndLand();
        // 0.26 s after landing the ball is not yet hittable; 0.1 s later it is hittable and
        // kinematic.
        Run(0.26f);
        Assert.False(bs.hittable);
        Run(0.1f);
        Assert.True(bs.hittable && rb.isKinematic);
        Assert.StartsWith("2/", swings.text);
        // Resting on the lift parents the ball under platformContainer. The offset to the lift
        // then holds to 3 decimals over 0.5 s, so the ball moves with the lift.
        Assert.Equal("platformContainer", ball.transform.parent.name);
        float dx = pos.x - platform.transform.position.x;
        Run(0.5f);
        Assert.Equal(dx, pos.x - platform.transform.position.x, 3);
        // The kick unparents the ball within the Press call.
        Press(0);
        Assert.Null(ball.transform.parent);
        Assert.Empty(Errors());
    }

    [Fact]
    public void PumpInflatesAndNailDeflatesBurstsHoldsOrBreaksByBallTypeWithGauge()
    {
        Level();
        GameObject gauge = cs.ui.transform.Find("AirPressureMeter").gameObject;
        Assert.False(gauge.activeSelf);
        // A pump zone on the ball grows it to scale 1.12 within 0.5 s and shows the pressure
        // gauge.
        GameObject pump = Zone("airPump", pos, typeof(airpumpScript));
        Run(0.5f);
        Assert.Equal(1.12f, ball.transform.localScale.x, 2);
        Assert.True(gauge.activeSelf);
        // The needle's y maps scale 0.6..1.3 onto 30..150: at 1.12 it is 30 + 120 · 0.52 / 0.7 ≈
        // 119.14.
        Assert.Equal(30 + 120 * (ball.transform.localScale.x - 0.6f) / 0.7f, gauge.transform.Find("Image").localPosition.y, 2);
        Run(0.5f);
        // After 1 s of pumping the gauge turns red.
        Assert.Equal(Color.red, gauge.GetComponent<Image>().color);
        pump.transform.position = Vector3.one * 50;
        GameObject nail = Zone("nail", pos, typeof(deflatorScript));
        Run(0.2f);
        // The nail shows deflate particles and shrinks the ball back into 1.2..1.235 within 0.2 s.
        Assert.True(ball.transform.Find("deflateParticles").gameObject.activeSelf);
        Assert.InRange(ball.transform.localScale.x, 1.2f, 1.235f);
        nail.transform.position = Vector3.one * 50;
        // Tab switches to the bowling ball, which hides the gauge; a nail put on it then keeps its
        // deflate value at 0.
        Key(KeyCode.Tab); Engine.Frame();
        Assert.False(gauge.activeSelf);
        nail.transform.position = pos; Engine.Frame();
        Assert.Equal(0f, nail.GetComponent<deflatorScript>().deflate);
        // A second Tab changes the type again. The new nail's tip child is raised 2 units, and
        // once the nail moves onto the ball, the ball turns kinematic and sits exactly on the tip.
        Key(KeyCode.Tab);
        nail = Zone("nail", pos + Vector3.right * 2, typeof(deflatorScript));
        GameScenes.Child(nail.transform, "nailtip").localPosition = Vector3.up * 2;
        Run(0.1f);
        nail.transform.position = pos; Engine.Frame();
        Assert.True(rb.isKinematic);
        Assert.Equal(nail.transform.Find("nailtip").position, pos);
        // A third Tab changes the type once more, and the nail then bursts the ball, playing the
        // explosion once.
        Key(KeyCode.Tab); nail.transform.position = Vector3.one * 50; Engine.Frame();
        nail.transform.position = pos; Engine.Frame();
        Assert.Equal(1, Explosions);
        Assert.Empty(Errors());
    }

    [Fact]
    public void EnemyExplodesBallWhichReloadsLevelOrRestartsAtLastCheckpoint()
    {
        Level();
        // The spikes are a solid 2x1 box tagged enemy. The ball, dropped from y = 2, lands on them
        // within 0.5 s and explodes, hiding its sprite and shadow.
        GameObject spikes = new GameObject("Spikes") { tag = "enemy" };
        spikes.transform.position = new Vector3(-10, 0.5f, 0);
        spikes.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        pos = new Vector3(-10, 2, 0); Run(0.5f);
        Assert.Equal((1, false, false), (Explosions, ball.GetComponent<SpriteRenderer>().enabled, Shadow.enabled));
        // With no checkpoint reached, the level has reloaded 3.5 s later. The old ball compares
        // equal to null through UnityEngine.Object's ==, so Find picks up the new one.
        Run(3.5f);
        Assert.True(ball == null);
        Find();
        ParticleSystem flag = GameObject.Find("Checkpoint").transform.Find("particles").GetComponent<ParticleSystem>();
        // Entering, leaving and re-entering the checkpoint at (0, 1) plays its flag particles only
        // once.
        pos = new Vector3(0, 1, 0); Run(0.3f);
        pos = new Vector3(-5, 0.5f, 0); Run(0.3f);
        pos = new Vector3(0, 1, 0); Run(0.3f);
        Assert.Equal(1, flag.playCount);
        // A trigger zone tagged enemy also explodes the ball; 2 s later the ball is back whole at
        // the checkpoint.
        Zone("enemy", new Vector3(5, 0.5f, 0));
        pos = new Vector3(5, 0.5f, 0); Run(0.1f);
        Assert.Equal(1, Explosions);
        Run(2f);
        Assert.Equal((new Vector3(0, 1, 0), true, true), (pos, ball.GetComponent<SpriteRenderer>().enabled, Shadow.enabled));
        Assert.Empty(Errors());
    }

    [Fact]
    public void HittableBallInHoleCompletesLevel()
    {
        Level();
        GameObject screen = cs.ui.transform.Find("LevelCompleteScreen").gameObject;
        // The hole is moved to where KickAndLand brings the ball to rest.
        GameObject.Find("Hole").transform.position = new Vector3(-15.5f, 0.5f, 0);
        KickAndLand();
        // 0.1 s after landing nothing has happened; by 0.4 s, once the ball is hittable, the level
        // is complete.
        Run(0.1f);
        Assert.False(screen.activeSelf || bs.levelSwitchInProgress);
        Run(0.3f);
        Assert.True(screen.activeSelf && bs.levelSwitchInProgress);
        Assert.Contains("levelfinished", cs.ui.transform.Find("Sounds2").GetComponent<AudioSource>().played.Select(c => c.name));
        Assert.Empty(Errors());
    }

    [Fact]
    public void GhostBallsTakeBallBodyCopyMovableCollidersRedrawAndRemoveThemselves()
    {
        Level();
        // A 1x4 crate on the MoveableObjects layer stands in the ghost's path.
        GameObject crate = new GameObject("Crate") { layer = LayerMask.NameToLayer("MoveableObjects") };
        crate.transform.position = new Vector3(-16, 2, 0);
        crate.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
        Key(KeyCode.Tab);
        // With the bowling ball selected, DrawTraject2 spawns a ghost ball that copies the bowling
        // ball's mass, drag and material.
        bs.DrawTraject2(new Vector2(-18, 1.5f), new Vector2(20, 0), 150);
        GameObject ghost = GameObject.Find("GhostBall(Clone)");
        Rigidbody2D g = ghost.GetComponent<Rigidbody2D>();
        Assert.Equal((3f, 0.05f, "material_bowlingball"), (g.mass, g.drag, ghost.GetComponent<CircleCollider2D>().sharedMaterial.name));
        Engine.Frame();
        // One frame later a GhostCollision object has the crate's collider size.
        Assert.Equal(new Vector2(1, 4), GameObject.Find("GhostCollision").GetComponent<BoxCollider2D>().size);
        // SendMessage calls the ghost's OnCollisionExit2D without a real contact; the ghost's x
        // then appears in point 20 of the ball's trajectory line.
        ghost.SendMessage("OnCollisionExit2D");
        Assert.Equal(ghost.transform.position.x, ball.GetComponent<LineRenderer>().GetPosition(20).x);
        // The ghost removes itself within 0.1 s, and its collision copy goes one frame after.
        Run(0.1f);
        Assert.True(ghost == null);
        Engine.Frame();
        Assert.Null(GameObject.Find("GhostCollision"));

        // A hand-built ghost: createGhost(3, velocity) gives it mass 0.01 and radius 1. It fades
        // to a low alpha by 0.5 s and is removed together with its collision copy by 2.1 s.
        GameObject fading = new GameObject("Ghost", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(ghostBallScript));
        fading.GetComponent<CircleCollider2D>().isTrigger = true;
        fading.transform.position = new Vector3(-18, 2, 0);
        fading.GetComponent<ghostBallScript>().createGhost(3, new Vector2(5, 0));
        Assert.Equal((0.01f, 1f), (fading.GetComponent<Rigidbody2D>().mass, fading.GetComponent<CircleCollider2D>().radius));
        Run(0.5f);
        Assert.InRange(fading.GetComponent<SpriteRenderer>().color.a, 0.01f, 0.3f);
        Assert.NotNull(GameObject.Find("GhostCollision"));
        Run(1.6f);
        Assert.True(fading == null && GameObject.Find("GhostCollision") == null);
        Assert.Empty(Errors());
    }

    [Fact]
    public void PlayerModelWearsSavedPartsWithBatParticlesSwingsBackAndFades()
    {
        // Stores choices such as key 1playerHead with value playerHead2 before loading, and the
        // model is built from them.
        foreach (string part in new[] { "Head", "Body", "Bat" }) PlayerPrefs.SetString("1player" + part, "player" + part + "2");
        Level();
        Transform model = bs.currentPlayerModel.transform, leg = model.Find("PlayerActivePart");
        // The body choice yields two sprites, upper and lower body, in this child order.
        Assert.Equal(new[] { "playerHead2", "playerBodyUpper2", "playerBat2", "playerBody2" }, model.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite.name));
        Aim(-27, -6.5f); Engine.Frame();
        // Aiming at (-27, -6.5) tilts the leg to about 302 degrees.
        Assert.InRange(leg.eulerAngles.z, 300f, 304f);
        Press(0); Run(0.2f);
        // The swing plays the bat particles once and brings the leg back to about 0 within 0.2 s.
        Assert.Equal(1, leg.Find("BatParticlesDrop").GetComponent<ParticleSystem>().playCount);
        Assert.True(leg.eulerAngles.z > 359f || leg.eulerAngles.z < 1f);
        Assert.InRange(model.GetComponentInChildren<SpriteRenderer>().color.a, 1.7f, 1.85f);
        // hide lowers the sprite alpha from 1.7..1.85 to 0.4..0.5 in one frame.
        bs.currentPlayerModel.hide(); Engine.Frame();
        Assert.InRange(model.GetComponentInChildren<SpriteRenderer>().color.a, 0.4f, 0.5f);
        Assert.Empty(Errors());
    }

    [Fact]
    public void DropShadowSitsOnGroundBelowShrinkingWithHeightAndHidesOverAnEdge()
    {
        Level();
        dropShadow ds = ball.GetComponent<dropShadow>();
        SpriteRenderer shadow = Shadow;
        Assert.Same(ds.shadow, shadow.sprite);
        // With the ball at (-20, 0.5), the shadow sits at y = 0 with scale 1 − 0.5/15 ≈ 0.967.
        Assert.True(Vector3.Distance(new Vector3(-20, 0, 0), shadow.transform.position) < 0.001f);
        Assert.Equal(1 - 0.5f / 15, shadow.transform.localScale.x, 3);
        pos = new Vector3(-20, 6.5f, 0); Engine.Frame();
        Assert.Equal(0f, shadow.transform.position.y, 3);
        // At height 6.5 the shadow stays at y = 0 and shrinks to 1 − 6.5/15 ≈ 0.567.
        Assert.Equal(1 - 6.5f / 15, shadow.transform.localScale.x, 3);
        // Over the edge at x = 99.8 the scale drops to zero.
        pos = new Vector3(99.8f, 0.5f, 0); Engine.Frame();
        Assert.Equal(Vector3.zero, shadow.transform.localScale);
        // Each call to toggle flips the renderer's enabled flag.
        ds.toggle();
        Assert.False(shadow.enabled);
        ds.toggle();
        Assert.True(shadow.enabled);
        // Destroying the component removes the DropShadow object after a frame.
        UnityEngine.Object.DestroyImmediate(ds); Engine.Frame();
        Assert.Null(GameObject.Find("DropShadow"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void DragForceVelocityNoGravityAndEventAreasActOnBall()
    {
        Level();
        // The drag zone raises the drag of the ball and of a spawned physics-test ghost to 4;
        // leaving it restores the football's 0.1.
        GameObject drag = Zone("Untagged", pos, typeof(dragAreaScript));
        GameObject ghost = UnityEngine.Object.Instantiate(bs.GhostBallPhysicTest, pos + Vector3.up, Quaternion.identity);
        Engine.Frame();
        Assert.Equal((4f, 4f), (rb.drag, ghost.GetComponent<Rigidbody2D>().drag));
        drag.transform.position = Vector3.one * 50; Engine.Frame();
        Assert.Equal(0.1f, rb.drag);
        // A no-gravity zone sets gravityScale to 0, and leaving it restores 1.
        GameObject still = Zone("Untagged", pos, typeof(noGravityScript));
        Engine.Frame();
        Assert.Equal(0f, rb.gravityScale);
        still.transform.position = Vector3.one * 50; Engine.Frame();
        Assert.Equal(1f, rb.gravityScale);
        // This velocity area sits on the kick path. A plain kick gives just under 5 in x, so more
        // than 5.5 shows the area added speed.
        Zone("Untagged", pos + new Vector3(1.5f, 1, 0), typeof(velocityArea));
        Aim(pos.x - 1, pos.y - 1); Press(0); Run(0.3f);
        Assert.True(rb.velocity.x > 5.5f);
        while (!rb.isKinematic) Engine.Frame();
        Run(0.4f);
        // After the ball rests and turns kinematic, a ballEventsScript zone with forceNonKinematic
        // gives it back a dynamic body and a solid collider.
        Zone("Untagged", pos, typeof(ballEventsScript)).GetComponent<ballEventsScript>().forceNonKinematic = true;
        Run(0.1f);
        Assert.False(rb.isKinematic || ball.GetComponent<CircleCollider2D>().isTrigger);
        // A force area then lifts the ball above y = 0.7 within 0.5 s.
        Zone("Untagged", pos, typeof(forceAreaScript));
        Run(0.5f);
        Assert.True(pos.y > 0.7f);
        Assert.Empty(Errors());
    }

    [Fact]
    public void CheckpointRestartAfterFallOrAirBurstGivesWholeBallWithShadowAndSound()
    {
        Level();
        // Touching (0, 1) makes it the checkpoint.
        pos = new Vector3(0, 1, 0); Run(0.3f);
        for (int fall = 1; fall <= 2; fall++)
        {
            // Each fall off the level plays falloutoflevel once and restarts the ball at x = 0
            // with the shadow on. The count grows on the same ball object, so the restart keeps
            // the ball instead of reloading the level.
            pos = new Vector3(-150, 0.5f, 0); Run(4.5f);
            Assert.Equal((fall, 0f, true), (Played(ball.transform).Count(n => n == "falloutoflevel"), pos.x, Shadow.enabled));
        }
        GameObject pump = Zone("airPump", pos, typeof(airpumpScript));
        // 1.5 s of pumping bursts the ball.
        Run(1.5f);
        Assert.Equal((1, false), (Explosions, Shadow.enabled));
        pump.transform.position = Vector3.one * 50; Run(2.1f);
        GameObject nail = Zone("nail", pos, typeof(deflatorScript));
        // A nail with deflate 0.05 bursts it a second time; 2.5 s after the nail is gone the ball
        // is back at scale 1 with sprite and shadow.
        nail.GetComponent<deflatorScript>().deflate = 0.05f;
        Run(0.3f);
        Assert.Equal(2, Explosions);
        nail.transform.position = Vector3.one * 50; Run(2.5f);
        Assert.Equal((2, true, true, 1f), (Explosions, Shadow.enabled, ball.GetComponent<SpriteRenderer>().enabled, ball.transform.localScale.x));
        Assert.Empty(Errors());
    }
}
