/*
 * Play-mode tests for level machines: gates, forklift, saws and platforms, levers and hatches,
 * seesaw, magnets and a timed toggler, fans, force fields, teleporters, giant pipes and reset
 * areas. Each test builds a bare GameObject with the machine component and the named children it
 * looks up, sets public fields, advances time with Run and checks positions, velocities, joint
 * limits or effector values. Tests that need a real ball load OfficeLevel1 through Level and place
 * the Player-tagged ball with Put.
 */
using System;
using System.Collections.Generic;
using Project.Scripts.Environment;
using Project.Scripts.Environment.LeverAndGlowStick;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MachineTests : GameTest
{
    /// <summary>
    /// New GameObject with the given components, placed at (x, y, 0).
    /// </summary>
    static GameObject Obj(string n, float x, float y, params Type[] t) { var g = new GameObject(n, t); g.transform.position = new Vector3(x, y, 0); return g; }
    /// <summary>
    /// Transform that GameScenes.Child returns for a child named n under p, with the listed
    /// components.
    /// </summary>
    static Transform Kid(Component p, string n, params Type[] t) => GameScenes.Child(p.transform, n, t);
    /// <summary>
    /// A 1x1 sprite from a blank texture, used only as a distinct identity for Assert.Same.
    /// </summary>
    static Sprite Spr() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
    /// <summary>
    /// Adds a trigger box of the given size, so machines sense the ball passing through instead of
    /// colliding with it.
    /// </summary>
    static BoxCollider2D Box(Component c, float w, float h) { var b = c.gameObject.AddComponent<BoxCollider2D>(); b.size = new Vector2(w, h); b.isTrigger = true; return b; }
    /// <summary>
    /// Checks x and y separately within tol and prints the position if the check fails.
    /// </summary>
    static void Near(float x, float y, Vector3 p, float tol = 0.15f) => Assert.True(Math.Abs(p.x - x) < tol && Math.Abs(p.y - y) < tol, p.ToString());
    static GameObject Level() { LoadScene("OfficeLevel1"); Run(0.5f); return GameObject.FindGameObjectWithTag("Player"); }
    static void Put(GameObject ball, float x, float y, float vx = 0)
    {
        var rb = ball.GetComponent<Rigidbody2D>();
        rb.isKinematic = false; rb.velocity = new Vector2(vx, 0); ball.transform.position = new Vector3(x, y, 0);
    }

    [Fact]
    public void GateRisesAtItsSpeedStopsOpenWhenNotTogglingAndDeactivateTurnsItBack()
    {
        var g = Obj("Gate", 0, 0).AddComponent<gateScript>();
        var inner = Kid(g, "GateInner", typeof(BoxCollider2D));
        var top = Kid(g, "office_2d_gate_top", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Sprite off = top.sprite = Spr();
        g.gateOn = Spr(); g.gateSpeedUp = 4;
        // At gateSpeedUp 4 the inner part rises 4 units in the first second.
        g.activate((int)gateScript.direction.UP, false);
        Run(1);
        Assert.Equal(4, inner.localPosition.y, 0.1);
        Assert.Same(g.gateOn, top.sprite);
        Run(2);
        // After two more seconds the gate rests at about 9.8. Its collider is off and the top
        // sprite is back to the original.
        Assert.InRange(inner.localPosition.y, 9.76f, 9.85f);
        Assert.False(inner.GetComponent<BoxCollider2D>().enabled);
        Assert.Same(off, top.sprite);
        // Moving down for 1 s takes it from about 9.8 to 7.8 and turns the collider back on.
        g.activate((int)gateScript.direction.DOWN, false);
        Run(1);
        Assert.Equal(7.8, inner.localPosition.y, 0.1);
        Assert.True(inner.GetComponent<BoxCollider2D>().enabled);
        // deactivate reverses direction: 0.25 s later it is at 8.8, one unit up, which is 4 units
        // per second.
        g.deactivate(0, false);
        Run(0.25f);
        Assert.Equal(8.8, inner.localPosition.y, 0.1);
    }

    [Fact]
    public void GateWithABackgroundTogglesBetweenItsEndsAtItsTwoSpeeds()
    {
        var g = Obj("Gate", 0, 0).AddComponent<gateScript>();
        var inner = Kid(g, "GateInner", typeof(BoxCollider2D));
        Kid(g, "GateBackground", typeof(SpriteRenderer));
        g.gateSpeedUp = 10; g.gateSpeedDown = 5;
        g.activate((int)gateScript.direction.UP, true);
        // 8.7 fits a rise at 10 units per second to about 9.8, as in the previous test, then a
        // fall at 5 per second for the rest of the 1.2 s.
        Run(1.2f);
        Assert.Equal(8.7, inner.localPosition.y, 0.15);
        Assert.True(inner.GetComponent<BoxCollider2D>().enabled);
        Run(2.6f);
        Assert.Equal(1.7, inner.localPosition.y, 0.3);
        Assert.Empty(Errors());
    }

    [Fact]
    public void ForkliftForkTurnsAtTheTopAndStopsAtTheBottomWithoutForkToggle()
    {
        var f = Obj("Forklift", 0, 0).AddComponent<forkliftScript>();
        var fork = Kid(f, "ForkliftFork");
        // Going up, the fork turns at the top and sits between 7 and 7.7 after 4 s.
        f.newDirection = forkliftScript.direction.UP;
        Run(4);
        Assert.InRange(fork.localPosition.y, 7f, 7.7f);
        // With forkToggle off, the fork stops at the bottom, about -4.65, instead of turning
        // again.
        f.forkToggle = false;
        Run(8);
        Assert.InRange(fork.localPosition.y, -4.7f, -4.59f);
    }

    [Fact]
    public void SawAndWaypointPlatformLoopThroughWaypointsFromTheirStartAndTheSawSpins()
    {
        // Waypoints are offsets from the start point (1, 2), so the route is (5, 2), (5, 5) and
        // back to (1, 2).
        var wps = new[] { new Vector2(4, 0), new Vector2(4, 3), Vector2.zero };
        var saw = Obj("Saw", 1, 2).AddComponent<sawbladeScript>();
        var plat = Obj("Platform", 1, 2).AddComponent<WaypointPlatformsScript>();
        saw.waypoints = plat.waypoints = wps;
        saw.speed = 0.25f; saw.movingSpeed = plat.movingSpeed = 2;
        // At speed 2 the legs take 4/2 = 2 s, 3/2 = 1.5 s and, for the 3-4-5 diagonal, 5/2 = 2.5
        // s. The last step starts the loop again.
        foreach (var (t, x, y) in new[] { (2f, 5f, 2f), (1.5f, 5f, 5f), (2.5f, 1f, 2f), (2f, 5f, 2f) })
        {
            Run(t);
            plat.SendMessage("OnDrawGizmos");   // drawn in the scene view while playing
            Near(x, y, saw.transform.position, 0.2f);
            Near(x, y, plat.transform.position, 0.2f);
        }
        // Over the 8 s run the saw turns to 100 degrees.
        Assert.Equal(100, saw.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void MovingPlatformTurnsAtItsEndsFlippingItsSpriteAndToggleStopsIt()
    {
        var p = Obj("Platform", 0, 0, typeof(SpriteRenderer)).AddComponent<movingPlatformScript>();
        var sr = p.GetComponent<SpriteRenderer>();
        p.pos1 = new Vector2(1.02f, 0); p.pos2 = new Vector2(-1.02f, 0); p.rotateIntoDirection = true; sr.flipX = true;
        // Starting at 0 with the sprite flipped, the platform heads towards pos1 and unflips. By
        // 0.6 s it has turned back and sits at 0.88.
        Run(0.6f);
        Near(0.88f, 0, p.transform.position, 0.05f);
        Assert.False(sr.flipX);
        Run(1);
        // One second later it is near pos2 and the sprite is flipped again.
        Near(-0.96f, 0, p.transform.position, 0.05f);
        Assert.True(sr.flipX);
        // toggle stops it in place.
        p.toggle();
        Run(1);
        Near(-0.96f, 0, p.transform.position, 0.05f);
    }

    [Fact]
    public void MovingPlatformWithABodyIsPushedByForce()
    {
        var rb = Obj("Platform", 0, 0, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        rb.gravityScale = 0; rb.mass = 3;
        var p = rb.gameObject.AddComponent<movingPlatformScript>();
        p.pos1 = new Vector2(9, 0);
        Run(0.5f);
        // With a Rigidbody2D the platform is pushed by force. With mass 3 and no gravity its x
        // velocity reaches 1 within 0.5 s.
        Assert.Equal(1, rb.velocity.x, 0.05);
    }

    static hatchScript Hatch(float x)
    {
        // Hatch with the hinge child hatchPart1 and a Sounds child holding a "close" clip.
        var h = Obj("Hatch", x, 10).AddComponent<hatchScript>();
        Kid(h, "hatchPart1", typeof(HingeJoint2D));
        Kid(h, "Sounds", typeof(AudioSource), typeof(soundsScript)).GetComponent<soundsScript>().sounds.Add(new soundsScript.soundsEntry { name = "close", clip = new AudioClip("close") });
        return h;
    }
    static HingeJoint2D J(hatchScript h) => h.transform.Find("hatchPart1").GetComponent<HingeJoint2D>();

    [Fact]
    public void BallSwitchesTheLeverThatUnlocksAndOpensItsHatchAndStartsItsPlatform()
    {
        var ball = Level();
        var lever = Obj("Lever", 40, 10).AddComponent<leverScript>();
        Box(lever, 2, 2);
        var plat = Obj("Platform", 60, 10).AddComponent<movingPlatformScript>();
        plat.startActive = false; plat.pos1 = new Vector2(90, 0);
        lever.linkedObjects = new[] { plat.gameObject };
        var h = Hatch(80);
        h.button = lever.gameObject; h.startLocked = true;
        Run(0.5f);
        // The platform starts inactive and stays at 60 until the lever fires.
        Assert.Equal(60, plat.transform.position.x);
        // The locked hatch has its hinge pinned at 0 with motor speed 500.
        Assert.Equal((0f, 0f, 500f), (J(h).limits.min, J(h).limits.max, J(h).motor.motorSpeed));
        // Dropping the ball on the lever's trigger activates it, which starts the linked platform
        // and opens the hatch to -119.
        Put(ball, 40, 10);
        Run(0.5f);
        Assert.True(lever.activated);
        Assert.True(plat.transform.position.x > 60);
        Assert.Equal((-119f, -119f), (J(h).limits.min, J(h).limits.max));
        Assert.Empty(Errors());
    }

    [Fact]
    public void HatchStartsOpenOrAtItsAngleIsDrivenByItsMotorAndSoundsItsCloseOnce()
    {
        Level();
        var open = Hatch(40); open.startOpen = true; open.inverted = true;
        var angled = Hatch(60); angled.startingAngle = -60;
        var auto = Hatch(80); auto.isAutomatic = true;
        Run(0.5f);
        // A hatch that starts open and inverted is pinned at 121. One with startingAngle -60 is
        // pinned at -60.
        Assert.Equal((121f, 121f), (J(open).limits.min, J(open).limits.max));
        Assert.Equal((-60f, -60f), (J(angled).limits.min, J(angled).limits.max));
        // An automatic hatch drives its motor at -40.
        Assert.Equal(-40, J(auto).motor.motorSpeed);
        // Once the joint reaches -60 the angled hatch frees to the range -119 to 0. At -120 the
        // automatic hatch reverses to +40.
        J(angled).jointAngle = -60; J(auto).jointAngle = -120;
        Run(0.1f);
        Assert.Equal((-119f, 0f), (J(angled).limits.min, J(angled).limits.max));
        Assert.Equal(40, J(auto).motor.motorSpeed);
        // Back at 0 it reverses to -40 and plays its close sound once.
        J(auto).jointAngle = 0;
        Run(1);
        Assert.Equal(-40, J(auto).motor.motorSpeed);
        Assert.Single(auto.transform.Find("Sounds").GetComponent<AudioSource>().played);
        Assert.Empty(Errors());
    }

    [Fact]
    public void SeesawPushesItsPlankOnlyForItsFirstTenSteps()
    {
        var s = Obj("Seesaw", 0, 0).AddComponent<seesawScript>();
        var plank = Kid(s, "cs_2d_plank1", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        plank.gravityScale = 0; plank.mass = 2; s.startDirectionLeft = true;
        Run(1);
        // With gravity off and mass 2, the plank is still moving up at 30 after 1 s.
        Assert.Equal(30, plank.velocity.y, 0.01);
    }

    static electromagnetScript Magnet(float x, float y)
    {
        // Magnet with a 10x10 trigger and the children its script switches: particles, a
        // PointEffector2D and a light.
        var m = Obj("Electromagnet", x, y).AddComponent<electromagnetScript>();
        Box(m, 10, 10);
        Kid(m, "Particle System", typeof(ParticleSystem)); Kid(m, "Magnet", typeof(PointEffector2D)); Kid(m, "Spotlight", typeof(Light));
        return m;
    }

    [Fact]
    public void MagnetPullsTheBallByItsTypeAndIsSwitchedByToggleActivateAndDeactivate()
    {
        var ball = Level();
        var m = Magnet(40, 10);
        var eff = m.transform.Find("Magnet").GetComponent<PointEffector2D>();
        var parts = m.transform.Find("Particle System").gameObject;
        Put(ball, 40, 12);
        // The pull depends on the ball type: -20 for football, -40 for bowling ball, -3 for tennis
        // ball and -0.5 for balloon.
        foreach (var (type, force) in new[] { (ballScript.ball_type.FOOTBALL, -20f), (ballScript.ball_type.BOWLINGBALL, -40f), (ballScript.ball_type.TENNISBALL, -3f), (ballScript.ball_type.BALLOON, -0.5f) })
        {
            ball.GetComponent<ballScript>().SwitchBall(type, true);
            Run(0.04f);
            Assert.Equal(force, eff.forceMagnitude);
        }
        // deactivate hides the effector and particles, toggle flips them, and activate turns the
        // effector on.
        m.deactivate();
        Assert.False(eff.gameObject.activeSelf || parts.activeSelf);
        m.toggle();
        Assert.True(eff.gameObject.activeSelf && parts.activeSelf);
        m.toggle();
        Assert.False(eff.gameObject.activeSelf);
        m.activate();
        Assert.True(eff.gameObject.activeSelf);
        Assert.Empty(Errors());
    }

    [Fact]
    public void TogglerSwitchesTheMagnetEachTimeItsTimerRunsOutAndItsLightBlinksAgain()
    {
        var m = Magnet(0, 0);
        var t = Obj("Toggler", 0, 0).AddComponent<EnitityToggleScript>();
        // Every 2 s the toggler switches the magnet. At 1.5 s the magnet and light are off, and at
        // 2.5 s the magnet is on.
        t.toggleTimer = 2; t.entities = new[] { m.gameObject };
        var magnet = m.transform.Find("Magnet").gameObject;
        var light = m.transform.Find("Spotlight").gameObject;
        Run(1.5f);
        Assert.False(magnet.activeSelf || light.activeSelf);
        Run(1);
        Assert.True(magnet.activeSelf);
        bool lit = light.activeSelf;
        Run(1);
        Assert.True(magnet.activeSelf);
        // The magnet stays on while its light changes state, which shows the light blinking.
        Assert.NotEqual(lit, light.activeSelf);
    }

    [Fact]
    public void FanBlowsTheBallLessWithDistanceNotUnderThreeAndToggleStopsAndStartsIt()
    {
        var ball = Level();
        var fan = Obj("Fan", 40, 10, typeof(AreaEffector2D), typeof(Animator)).AddComponent<sewerFanScript>();
        // The 10-wide box with offset 5 spans x 40 to 50 in front of the fan at 40.
        Box(fan, 10, 10).offset = new Vector2(5, 0);
        var ps = Kid(fan, "Particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        var eff = fan.GetComponent<AreaEffector2D>();
        Put(ball, 42, 10);
        Run(0.04f);
        // With the ball 2 units out the force is 16, and at 9 units out it is 0.
        Assert.Equal(16, eff.forceMagnitude, 0.2);
        Put(ball, 49, 10);
        Run(0.04f);
        Assert.Equal(0, eff.forceMagnitude);
        // Switched off, the fan gives no force, stops its particles and clears the running flag.
        // Switching it back on restores 20 at once.
        fan.toggle();
        Put(ball, 42, 10);
        Run(0.04f);
        Assert.Equal(0, eff.forceMagnitude);
        Assert.False(ps.isPlaying || fan.GetComponent<Animator>().GetBool("running"));
        fan.toggle();
        Assert.Equal(20, eff.forceMagnitude);
        Assert.True(ps.isPlaying && fan.GetComponent<Animator>().GetBool("running"));
    }

    [Fact]
    public void ForceFieldSwitchesOffAndOnByItsTimersAfterItsDelayFlickeringBefore()
    {
        var f = Obj("ForceField", 0, 0).AddComponent<forceFieldScript>();
        // Timeline: the field is on after the 1 s delay, flickers near the end of its 2 s on-time,
        // goes off at about 3 s and comes back at about 6 s.
        f.startDelay = 1; f.timerFieldOn = 2; f.timerFieldOff = 3;
        var field = Kid(f, "ForceFieldField", typeof(BoxCollider2D)).gameObject;
        field.tag = "enemy";
        var light = Kid(f, "Light").gameObject;
        Run(2);
        Assert.True(field.activeSelf);
        var seen = new HashSet<bool>();
        for (int i = 0; i < 45; i++) { Run(0.02f); seen.Add(field.activeSelf); }
        Assert.Contains(false, seen);
        Run(0.5f);
        // While off, the collider is disabled and the tag is Untagged, so the ball is not treated
        // as hitting an enemy.
        Assert.False(field.activeSelf || light.activeSelf || field.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("Untagged", field.tag);
        Run(3);
        Assert.True(field.activeSelf && light.activeSelf && field.GetComponent<BoxCollider2D>().enabled);
        // When the field comes back, its original tag is restored.
        Assert.Equal("enemy", field.tag);
    }

    static teleporterScript Portal(float x, float y)
    {
        // Teleporter with a 2x2 trigger, a decoration child and particles that play on each use.
        var t = Obj("Teleporter", x, y).AddComponent<teleporterScript>();
        Box(t, 2, 2);
        Kid(t, "PortalDeco"); Kid(t, "particles", typeof(ParticleSystem));
        return t;
    }
    static int Plays(teleporterScript t) => t.transform.Find("particles").GetComponent<ParticleSystem>().playCount;

    [Fact]
    public void TeleporterMovesTheBallToItsLinkMirroringItsVelocityAndTheExitRestsForItsDelay()
    {
        var ball = Level();
        var a = Portal(40, 10); var b = Portal(60, 20);
        a.teleporter = b.gameObject; b.teleporter = a.gameObject;
        // Moving at 10 for 0.06 s takes the ball to x 38.6, which is 1.4 left of a.
        Put(ball, 38, 10.5f, 10);
        Run(0.06f);
        // It appears 1.4 left of b with its velocity reversed. Both portals play their particles
        // once.
        Near(58.6f, 20.5f, ball.transform.position);
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x < -9);
        Assert.Equal((1, 1), (Plays(a), Plays(b)));
        // The exit stays inactive for its delay, so the ball is not sent straight back. By 0.5 s
        // it is active again and the ball is still past x 50.
        Assert.False(b.teleporterActive);
        Run(0.5f);
        Assert.True(b.teleporterActive && ball.transform.position.x > 50);
    }

    [Fact]
    public void TeleporterWithoutInvertExitMirrorsTheOffsetAndKeepsTheVelocity()
    {
        var ball = Level();
        var a = Portal(40, 10); var b = Portal(60, 20);
        a.teleporter = b.gameObject; b.invertExit = false;
        Put(ball, 38, 10.5f, 10);
        Run(0.06f);
        // With invertExit off, the exit mirrors the offset to 1.4 right of b (61.4) and keeps the
        // velocity.
        Near(61.4f, 20.5f, ball.transform.position);
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x > 9);
    }

    [Fact]
    public void GiantPipeSendsTheBallOutOfItsLinkedPipeAfterTwoSecondsAndBlowsOthersUp()
    {
        var ball = Level();
        var a = Obj("Pipe", 40, 10, typeof(AreaEffector2D)).AddComponent<giantpipeScript>();
        Box(a, 4, 4);
        var eff = a.GetComponent<AreaEffector2D>();
        eff.forceMagnitude = 50; eff.forceAngle = 90;
        var b = Obj("Pipe2", 60, 10);
        Kid(b.transform, "outputPosition").localPosition = new Vector3(0, 5, 0);
        a.connectedPipe = b;
        Put(ball, 40, 10);
        Run(1.9f);
        // While the ball is inside, the pipe's effector is zeroed and the ball stays near a.
        Assert.Equal((0f, 0f), (eff.forceMagnitude, eff.forceAngle));
        Assert.True(ball.transform.position.x < 50);
        Run(0.14f);
        // About 2 s after entering, the ball comes out at b's outputPosition (60, 15), moving up
        // and to the right.
        Near(60, 15, ball.transform.position, 0.5f);
        var v = ball.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.x > 0 && v.y > 0);
        // Another body in the pipe restores the effector to 50 at 90 degrees.
        Obj("Crate", 40, 10, typeof(Rigidbody2D), typeof(BoxCollider2D));
        Run(0.04f);
        Assert.Equal((50f, 90f), (eff.forceMagnitude, eff.forceAngle));
    }

    [Fact]
    public void ObjectResetAreaPutsObjectsOfItsLayersBackAtTheTargetStopped()
    {
        var area = Obj("ResetArea", 0, 0).AddComponent<ObjectResetAreaScript>();
        Box(area, 10, 2);
        // The mask 1 << 8 matches only layer 8, which is the crate's layer.
        area.layer = 1 << 8;
        Kid(area, "target").localPosition = new Vector3(0, 20, 0);
        var crate = Obj("Crate", 0, 3, typeof(Rigidbody2D), typeof(BoxCollider2D));
        crate.layer = 8;
        var other = Obj("Other", 3, 3, typeof(Rigidbody2D), typeof(BoxCollider2D));
        // The loop stops as soon as the crate is moved above y 10, or after 1 s.
        for (int i = 0; i < 50 && crate.transform.position.y < 10; i++) Run(0.02f);
        // The crate is placed exactly at the target child and stopped.
        Assert.Equal(new Vector3(0, 20, 0), crate.transform.position);
        Assert.Equal(Vector2.zero, crate.GetComponent<Rigidbody2D>().velocity);
        Run(0.5f);
        // The body on the default layer is not reset and falls below 0.
        Assert.True(other.transform.position.y < 0);
    }

    [Fact]
    public void BallInAResetAreaReloadsTheLevel()
    {
        var ball = Level();
        var area = Obj("ResetArea", 40, 10).AddComponent<resetAreaScript>();
        Box(area, 4, 4);
        area.tag = "reset_area";
        Put(ball, 40, 10);
        Run(3);
        // The area object has been destroyed and a new Player ball exists, while the scene name is
        // still OfficeLevel1, so the level was reloaded.
        Assert.False(area);
        Assert.NotEqual(ball, GameObject.FindGameObjectWithTag("Player"));
        Assert.Equal("OfficeLevel1", SceneManager.GetActiveScene().name);
        Assert.Empty(Errors());
    }
}
