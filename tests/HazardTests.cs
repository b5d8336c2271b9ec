/*
 * Builds each hazard or prop from scratch as named objects with the requested components,
 * colliders, bodies and velocities, sometimes next to the example level's ball. Each test then
 * runs frames, often with Until ending the wait early once a condition holds. Afterwards it checks
 * transforms, particle play counts, played sounds and the slices cut into destructible walls. The
 * explicit Dispose collects the logged errors, lets GameTest clean up, and then requires that none
 * were logged.
 */
using System;
using System.Linq;
using Destructible2D;
using UnityEngine;
using Xunit;

/// <summary>
/// Naming IDisposable again re-implements it, so the explicit Dispose below is the one called
/// through the interface instead of GameTest's.
/// </summary>
public class HazardTests : GameTest, IDisposable
{
    // each job must run clean
    void IDisposable.Dispose() { var e = Errors(); Dispose(); Assert.Empty(e); }
    /// <summary>
    /// Unlike BallTests, no frames run after the load.
    /// </summary>
    static GameObject Level() { LoadScene("OfficeLevel1"); return GameObject.FindGameObjectWithTag("Player"); }
    static Transform At(string n, float x, float y, params Type[] t) { var c = GameScenes.Child(null, n, t); c.position = new(x, y); return c; }
    static Transform Kid(Transform p, string n, params Type[] t) => GameScenes.Child(p, n, t);
    static T Add<T>(Transform p, string n) where T : Component => Kid(p, n, typeof(T)).GetComponent<T>();
    static GameObject Prefab(string n, params Type[] t) { var g = Engine.Prefab(n); foreach (var x in t) g.AddComponent(x); return g; }
    static AudioSource Snd(Transform p, params string[] n)
    {
        // Each entry's clip gets the entry's name, so Played lists those names.
        var s = Add<soundsScript>(p, "Sounds"); s.sounds = n.Select(x => new soundsScript.soundsEntry { name = x, clip = new(x) }).ToList();
        return s.gameObject.AddComponent<AudioSource>();
    }
    static string Played(AudioSource a) => string.Join(",", a.played.Select(c => c.name));
    /// <summary>
    /// Stops when c is true or after s seconds of game time, whichever comes first. It does not
    /// fail on a timeout, so the asserts that follow check the outcome.
    /// </summary>
    static void Until(Func<bool> c, float s) { for (float end = Time.time + s; !c() && Time.time < end;) Engine.Frame(); }
    /// <summary>
    /// Only the horizontal velocity is set; gravity still acts on the body.
    /// </summary>
    static Rigidbody2D Fly(GameObject o, float x, float y, float vx) { o.transform.position = new(x, y); var rb = o.GetComponent<Rigidbody2D>(); rb.velocity = new(vx, 0); return rb; }
    static Transform Box(Transform t, float w, float h, bool trigger = false) { var b = t.gameObject.AddComponent<BoxCollider2D>(); b.size = new(w, h); b.isTrigger = trigger; return t; }
    /// <summary>
    /// A gravity scale of zero keeps the crate moving straight at the given velocity.
    /// </summary>
    static Rigidbody2D Crate(float x, float y, float m, float vx, float vy, params Type[] t)
    {
        var rb = Box(At("Crate", x, y, t), 1, 1).gameObject.AddComponent<Rigidbody2D>();
        rb.mass = m; rb.gravityScale = 0; rb.velocity = new(vx, vy); return rb;
    }
    static Rigidbody2D Breaker(float x, float y, float m, float v) => Crate(x, y, m, v, 0, typeof(weightBreakerScript));
    /// <summary>
    /// The texture is w·10 by 10 pixels at 10 pixels per unit, so the sprite is w units wide and 1
    /// high, centred; Spr(8) is 8 by 1.
    /// </summary>
    static Sprite Spr(int w) => Sprite.Create(new(w * 10, 10), new(0, 0, w * 10, 10), new(.5f, .5f), 10);
    /// <summary>
    /// Gives the direction in degrees, −180..180, from the positive x axis.
    /// </summary>
    static float Angle(Vector2 d) => Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;

    [Fact]
    public void LaserAimsFiresEveryThreeSecondsAndShotBreaksOnImpact()
    {
        var ball = Level();
        // The root carries laserScript; its child laser carries the LineRenderer and a
        // laserProjectileStart child.
        var laser = Kid(At("Laser", -10, 10, typeof(laserScript)), "laser", typeof(LineRenderer));
        Kid(laser, "laserProjectileStart");
        laser.parent.GetComponent<laserScript>().laserbeam = Prefab("beam", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(laserProjectileScript));
        Run(0.55f);
        float toBall = Angle(ball.transform.position - laser.position);
        // eulerAngles.z lies in 0..360, so equality with toBall + 450 means the direction to the
        // ball is below −90°. The laser is then turned 90° past it: −136.5 gives 313.5.
        Assert.Equal(toBall + 450, laser.eulerAngles.z, 1);
        Assert.Equal(toBall, Angle(GameObject.Find("laserProjectile").GetComponent<Rigidbody2D>().velocity), 0);
        // The shot is gone 2.05 s after loading, and a new one is out by 3.65 s.
        Run(1.5f); Assert.Null(GameObject.Find("laserProjectile"));
        Run(1.6f); Assert.NotNull(GameObject.Find("laserProjectile"));
    }

    /// <summary>
    /// Places a launcher at (x, 5) with a 1x1 piranha prefab, vertical thrust 1 and the given
    /// horizontal thrust; atOnce sets startOnAwake.
    /// </summary>
    static Transform Launcher(float x, float thrustX, bool atOnce)
    {
        var l = At("Launcher", x, 5, typeof(piranhaLauncherScript)).GetComponent<piranhaLauncherScript>();
        l.piranha = Box(Prefab("piranha", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(piranhaScript)).transform, 1, 1).gameObject;
        l.thrustVertical = 1; l.thrustHorizontal = thrustX; l.startOnAwake = atOnce;
        return l.transform;
    }

    [Fact]
    public void PiranhasLeapOnTimerFaceFlightFlipShrinkOnPlatformAndAreRemoved()
    {
        // The left launcher fires at once toward a box tagged platform; the right one waits, and
        // its piranha meets an untagged rock.
        var l = Launcher(0, -1.2f, true);
        var r = Launcher(20, 1, false);
        Box(At("Platform", -3, 9), 4, 1).tag = "platform";
        Box(At("Rock", 23, 9), 4, 1);
        Run(0.1f);
        var p = l.GetChild(0);
        Assert.False(p.GetComponent<SpriteRenderer>().flipY);
        // The piranha's z equals its velocity angle turned by 180°; adding 540 and taking % 360
        // keeps it in 0..360, so a velocity at 100° gives 280.
        Assert.Equal((Angle(p.GetComponent<Rigidbody2D>().velocity) + 540) % 360, p.eulerAngles.z, 1);
        // On the platform it shrinks to zero scale by 0.5 s and is removed by 1.4 s.
        Run(0.4f); Assert.Equal(Vector3.zero, p.localScale);
        Run(0.9f); Assert.True(p == null);
        // The waiting launcher has no piranha at 3.1 s. By 3.3 s one is out, flipped in Y, and at
        // 3.9 s, against the untagged rock, it still has full scale.
        Run(1.5f); Assert.Equal(0, r.childCount);
        Run(0.2f); Assert.True(r.GetComponentInChildren<SpriteRenderer>().flipY);
        Run(0.6f); Assert.Equal(Vector3.one, r.GetChild(0).localScale);
    }

    [Fact]
    public void RatSqueaksRunsIntoOtherHoleAndComesOutAgain()
    {
        Level();
        var rat = At("Rat", 0, 3, typeof(ratScript));
        var c = Kid(rat, "RatContainer");
        var anim = Add<Animator>(c, "DecoRat");
        var a = Snd(c, "squeak");
        At("DecoRathole1", 10, 3).parent = rat; At("DecoRathole2", -5, 3).parent = rat;
        // The first squeak comes within 9 s; 2.6 s later the rat is at or past the hole at x = 10
        // with the to hole flag set.
        Until(() => a.played.Count > 0, 9);
        Run(2.6f); Assert.True(c.position.x >= 10 && anim.GetBool("to hole"));
        // After the second squeak the rat is out at the other hole, x = -5, with the flag cleared.
        Until(() => a.played.Count > 1, 5.1f);
        Assert.Equal(("squeak,squeak", -5f, false), (Played(a), c.position.x, anim.GetBool("to hole")));
    }

    [Fact]
    public void SpiderBossTurnsAfterDelayAndChargesBallOnceTouched()
    {
        var ball = Level();
        var anim = At("SpiderBoss", -10, 5, typeof(Animator)).GetComponent<Animator>();
        var spider = Box(Kid(anim.transform, "Spider", typeof(spiderBossScript)), 2, 2, true);
        var a = Snd(spider, "dash");
        // The spider keeps z at 0 for 13.8 s and has turned to 355..358 by 14.8 s.
        Run(13.8f); Assert.Equal(0, spider.eulerAngles.z);
        Run(1); Assert.InRange(spider.eulerAngles.z, 355, 358);
        // The ball is put 0.5 units from the spider, inside its 2x2 trigger. Within 0.1 s the
        // spider reaches it, its animator is off and the dash sound has played.
        ball.transform.position = new(-9.5f, 5);
        Run(0.1f); Assert.True(Vector3.Distance(spider.position, ball.transform.position) < 0.1f);
        Assert.Equal((false, "dash"), (anim.enabled, Played(a)));
        anim.SetInteger("SpiderAnimation", 9);
        // OnStateEnter is called directly with a default state info and resets the parameter from
        // 9 to a value in 0..2.
        new SpiderAnimationBehaviour().OnStateEnter(anim, default, 0);
        Assert.InRange(anim.GetInteger("SpiderAnimation"), 0, 2);
    }

    [Fact]
    public void WebLineFallsWithBallPushAndBackgroundSpidersCrawl()
    {
        var ball = Level();
        var anim = At("Web", 0, 10, typeof(Animator)).GetComponent<Animator>();
        // The line starts kinematic as a 1x1 trigger.
        var web = Box(Kid(anim.transform, "WebLine", typeof(LineRenderer), typeof(Rigidbody2D), typeof(spiderWebLineScript)), 1, 1, true);
        web.GetComponent<Rigidbody2D>().isKinematic = true;
        var lr = web.GetComponent<LineRenderer>();
        // The ball crosses the web at 20 units/s. Within 0.5 s the line renderer and animator are
        // off, the web has moved right and down, and the line runs from the anchor (0, 10) to the
        // web.
        Fly(ball, -2, 10, 20);
        Run(0.5f); Assert.False(lr.enabled || anim.enabled);
        Assert.True(web.position.x > 0.3f && web.position.y < 9.5f);
        Assert.Equal((new Vector3(0, 10), web.position), (lr.GetPosition(0), lr.GetPosition(1)));

        var bg = At("SpiderBackground", 5, 5, typeof(SpriteRenderer), typeof(smallSpidersBackgroundScript));
        bg.GetComponent<SpriteRenderer>().sprite = Spr(8);
        bg.GetComponent<smallSpidersBackgroundScript>().spiderPrefab = Prefab("smallSpider");
        // One frame spawns 50 spiders within the 8 by 1 sprite around (5, 5), and the next frame
        // moves every one of them.
        Engine.Frame();
        var spiders = GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "smallSpider(Clone)").ToArray();
        Assert.Equal(50, spiders.Length);
        var before = spiders.Select(t => t.position).ToArray();
        Assert.All(before, p => Assert.True(Math.Abs(p.x - 5) < 4.1f && Math.Abs(p.y - 5) < 0.6f));
        Engine.Frame();
        Assert.All(spiders, t => Assert.DoesNotContain(t.position, before));
    }

    [Fact]
    public void LampFlickersWhenHitAndBulbBreaksWhenSpeedTimesMassPassesBreakForce()
    {
        var ball = Level();
        var root = At("LampRoot", 0, 10);
        var lamp = Add<SpriteRenderer>(root, "Lamp");
        var light = Add<Light>(lamp.transform, "Spotlight");
        var hit = Box(Box(Kid(root, "LampHit", typeof(LampScript)), 1, 2), 1, 2);
        var sparks = Add<ParticleSystem>(hit, "Sparks");
        var ls = hit.GetComponent<LampScript>(); ls.lampOn = Spr(1); ls.lampOff = Spr(2);
        // A ball through LampHit plays sparks and switches the lamp off; the light and the lampOn
        // sprite come back within 0.4 s.
        Fly(ball, -3, 10, 20);
        Until(() => sparks.playCount > 0, 0.5f);
        Assert.Equal((false, ls.lampOff), (light.enabled, lamp.sprite));
        Until(() => light.enabled, 0.4f);
        Assert.Same(ls.lampOn, lamp.sprite);

        var bulb = Box(At("Bulb", 0, 20, typeof(SpriteRenderer), typeof(LightbulbScript)), 1, 1);
        light = Add<Light>(bulb, "Spotlight");
        sparks = Add<ParticleSystem>(bulb, "Sparks");
        bulb.GetComponent<LightbulbScript>().lampOff = ls.lampOff;
        // At 8 units/s the football's mass of 1 leaves the bulb lit. Mass 3 at the same speed
        // breaks it: sparks once, the lampOff sprite, and the light off.
        Fly(ball, -3, 20, 8);
        Run(0.3f); Assert.True(light.enabled);
        Fly(ball, -3, 20, 8).mass = 3;
        Run(0.3f); Assert.Equal((1, ls.lampOff, false), (sparks.playCount, bulb.GetComponent<SpriteRenderer>().sprite, light.enabled));
    }

    /// <summary>
    /// Builds a 3x4 trigger with doorScript, a kinematic destructible leaf whose 1x4 collider sits
    /// in a child, and a particles child.
    /// </summary>
    static doorScript Door(float y)
    {
        var d = Box(At("Door", 0, y, typeof(doorScript)), 3, 4, true);
        var leaf = Kid(d, "office_2d_door", typeof(D2dDestructible), typeof(Rigidbody2D));
        leaf.GetComponent<Rigidbody2D>().isKinematic = true;
        Box(Kid(leaf, "Collider"), 1, 4);
        Add<ParticleSystem>(d, "particles");
        return d.GetComponent<doorScript>();
    }
    /// <summary>
    /// Builds a destructible wall with weightBreakableScript and a 1x4 collider child, and returns
    /// the wall's D2dDestructible.
    /// </summary>
    static D2dDestructible Wall(float x, float y) =>
        Box(Kid(At("Wall", x, y, typeof(weightBreakableScript), typeof(D2dDestructible)), "Collider"), 1, 4).parent.GetComponent<D2dDestructible>();

    [Fact]
    public void HeavyBreakerBreaksDoorAndSlicesBreakableAndPushesPieces()
    {
        // A breaker of mass 1 at 10 units/s frees the leaf. The leaf turns dynamic, moves with its
        // collider to layer 12 while the door goes to layer 8, and takes 100 damage. The particles
        // play once at start speed 10, and the crate bounces back at −70.
        var door = Door(0);
        var crate = Breaker(-4, 0, 1, 10);
        Run(0.3f);
        var leaf = door.transform.Find("office_2d_door");
        var ps = door.GetComponentInChildren<ParticleSystem>();
        var body = leaf.GetComponent<Rigidbody2D>();
        Assert.False(body.isKinematic);
        Assert.Equal((12, 12, 8, 100f), (leaf.gameObject.layer, leaf.Find("Collider").gameObject.layer, door.gameObject.layer, leaf.GetComponent<D2dDestructible>().Damage));
        Assert.Equal((1, 10f), (ps.playCount, ps.startSpeed));
        Assert.Equal(-70, crate.velocity.x, 3);
        // addForces then pushes the freed leaf past 50 in x.
        door.addForces();
        Assert.True(body.velocity.x > 50);

        var wall = Wall(8, 10);
        var heavy = Breaker(4, 10, 10, 20);
        // Mass 10 at 20 units/s slices the wall once, from x = 7 to 12; addForces then throws a
        // body added to the wall at 16..24 in x.
        Until(() => wall.slices.Count > 0, 1);
        Assert.Equal(7, wall.slices.Single().start.x, 2);
        Assert.Equal(12, wall.slices[0].end.x, 2);
        var piece = wall.gameObject.AddComponent<Rigidbody2D>();
        heavy.GetComponent<weightBreakerScript>().addForces(new() { wall });
        Assert.InRange(piece.velocity.x, 16, 24);
    }

    [Fact]
    public void LightBreakerShakesDoorAndSlicesNeedEnergyAllowedTypeOrPassOn()
    {
        var ball = Level();
        var door = Door(10).transform;
        // Mass 0.1 only shakes the door, which is back at (0, 10) within 0.6 s.
        Breaker(-4, 10, 0.1f, 10);
        Until(() => door.position.x != 0, 1);
        Assert.NotEqual(0, door.position.x);
        Run(0.6f); Assert.Equal(new Vector3(0, 10), door.position);

        // Mass 1 at 20 does not slice, and other = false keeps a wall whole even under mass 10.
        // Mass 10 hitting a kinematic breaker at x = 33 is relayed and slices from 33; relayed
        // through two breakers, at 33 and 35, it slices from 35.
        var weak = Wall(36, 10); Breaker(30, 10, 1, 20);
        var closed = Wall(36, 15); Breaker(30, 15, 10, 20);
        closed.GetComponent<weightBreakableScript>().other = false;
        var passed = Wall(35, 20); var thrown = Breaker(30, 20, 10, 20); Breaker(33, 20, 1, 0).isKinematic = true;
        var chained = Wall(37, 30); Breaker(30, 30, 10, 20); Breaker(33, 30, 1, 0).isKinematic = true; Breaker(35, 30, 1, 0).isKinematic = true;
        var balls = Wall(36, 25);
        // The ball gets its own weightBreakerScript: as a tennis ball it leaves the wall at y = 25
        // whole, and as a football it slices it.
        ball.AddComponent<weightBreakerScript>();
        var bs = ball.GetComponent<ballScript>();
        bs.currentBall = ballScript.ball_type.TENNISBALL;
        Fly(ball, 32, 25, 40);
        Run(0.5f); Assert.Empty(weak.slices.Concat(closed.slices).Concat(balls.slices));
        Assert.Equal(33, passed.slices.Single().start.x, 2);
        Assert.Equal(35, chained.slices.Single().start.x, 2);
        bs.currentBall = ballScript.ball_type.FOOTBALL;
        Fly(ball, 32, 25, 40);
        Run(0.5f); Assert.NotEmpty(balls.slices);
        // Each of six more throws of the mass-10 breaker is relayed again and adds one slice to
        // the first, seven in all.
        for (int i = 0; i < 6; i++) { Fly(thrown.gameObject, 30, 20, 20); Run(0.3f); }   // relayed again and again
        Assert.Equal(7, passed.slices.Count);
    }

    [Fact]
    public void ParticleTriggerPlaysForBreakersAndLinkedAreaForAnything()
    {
        // The trigger's two particle systems play once for a weightBreaker crate and again when a
        // plain crate enters the linked area. A plain crate entering the trigger itself does not
        // play them.
        var trig = Box(At("Trigger", 0, 0, typeof(particleTriggerScript)), 2, 2, true);
        var ps = new[] { Add<ParticleSystem>(trig, "p1"), Add<ParticleSystem>(trig, "p2") };
        Box(At("Area", 0, 10, typeof(particleTriggerAreaScript)), 2, 2, true).GetComponent<particleTriggerAreaScript>().particleSystem1 = trig.gameObject;
        Breaker(-3, 0, 1, 10);
        void Plays(int n) => Assert.All(ps, p => Assert.Equal(n, p.playCount));
        Run(0.3f); Plays(1);
        Crate(-3, 10, 1, 10, 0);
        Run(0.3f); Plays(2);
        Crate(-3, 0, 1, 10, 0);
        Run(0.5f); Plays(2);
    }

    static ParticleSystem[] Splashes() => GameObject.FindObjectsOfType<ParticleSystem>().Where(p => p.name.StartsWith("splash")).ToArray();

    [Fact]
    public void BallOrEnemyInWaterMakesThreeSplashesWithSound()
    {
        var ball = Level();
        var water = At("Water", 10, 3);
        var s = Box(Kid(water, "SplashArea", typeof(splashAreaScript)), 70, 1, true).GetComponent<splashAreaScript>();
        GameObject P(string n) => Prefab(n, typeof(ParticleSystem));
        s.particles = P("splash1"); s.particles2 = P("splash2"); s.particles3 = P("splash3");
        var a = Snd(water, "platsch");
        // The ball dropped at x = −20 plays the sound once and moves the sound's object there. It
        // also makes three distinct splashes at (−20, 3), each played once: start speed 15 for
        // splash3 and 5 for the others.
        Fly(ball, -20, 6, 0);
        Until(() => a.played.Count > 0, 2);
        Assert.Equal(("platsch", -20f), (Played(a), a.transform.position.x));
        Assert.Equal(3, Splashes().Select(p => p.name).Distinct().Count());
        Assert.All(Splashes(), p => Assert.Equal((new Vector3(-20, 3), 1, p.name == "splash3(Clone)" ? 15 : 5), (p.transform.position, p.playCount, p.startSpeed)));
        Crate(25, 6, 1, 0, -10).tag = "enemy";
        Crate(35, 6, 1, 0, -10);
        // A falling crate tagged enemy splashes at start speed 10 − 5·√0.5 ≈ 6.46, while an
        // untagged crate makes none; every splash is gone 3 s later.
        Run(0.5f); Assert.Contains(Splashes(), p => p.transform.position.x == 25 && p.startSpeed == 10 - 5 * Mathf.Sqrt(0.5f));
        Assert.DoesNotContain(Splashes(), p => p.transform.position.x == 35);
        Run(3); Assert.Empty(Splashes());
    }

    [Fact]
    public void DripsFallToPuddleWithSoundAndWaterfallRunsByItsTimers()
    {
        Level();
        var drip = At("Drip", 5, 10, typeof(dripScript));
        Kid(drip, "dripBase"); At("dripPuddle", 5, 8).parent = drip;
        var a = Snd(drip, "drip1", "drip2");
        drip.GetComponent<dripScript>().drip = Prefab("drop", typeof(Rigidbody2D));
        Transform drop = null;
        // The assignment keeps the drop, and UnityEngine.Object's bool conversion ends the wait
        // once a drop child exists.
        Until(() => drop = drip.Find("drop(Clone)"), 6);
        Until(() => a.played.Count > 0, 1);
        // The sound is drip1 or drip2, and by then the drop is gone.
        Assert.Matches("^drip[12]$", Played(a));
        Assert.True(drop == null);

        var fall = At("Waterfall", 0, 0, typeof(waterfallScript)).GetComponent<waterfallScript>();
        // With 2 s on and 1 s off, both systems play at 1.9 s, stop by 2.1 s and play again at 3.1
        // s.
        fall.timerOn = 2; fall.timerOff = 1;
        var ps = new[] { Add<ParticleSystem>(fall.transform, "particles"), Add<ParticleSystem>(fall.transform, "particles2") };
        foreach (var p in ps) p.Play();
        foreach (var (t, on) in new[] { (1.9f, true), (0.2f, false), (1, true) }) { Run(t); Assert.All(ps, p => Assert.Equal(on, p.isPlaying)); }
    }

    /// <summary>
    /// Builds a flow with a 10-unit mask sprite, four water images and a buoyancy area of magnitude
    /// 3.
    /// </summary>
    static Transform Flow(float dir)
    {
        var f = At("Water", 0, 0, typeof(waterFlowScript));
        f.GetComponent<waterFlowScript>().flowDirection = dir;
        Add<SpriteRenderer>(f, "WaterMask").sprite = Spr(10);
        foreach (var n in new[] { "", "2", "3", "4" }) Kid(f, "WaterImage" + n);
        Add<BuoyancyEffector2D>(f, "waterArea").flowMagnitude = 3;
        return f;
    }
    static float X(Transform f, string n) => f.Find(n).position.x;

    [Fact]
    public void WaterImagesWrapEitherWayAndSewerElementsDriftAndShrinkAway()
    {
        var f = Flow(1);
        var g = Flow(-1);
        // After 1 s the images sit 9.75 apart: in one order for direction 1, in the reverse for
        // −1. The negative direction also turns the flow magnitude to −3.
        Run(1); Assert.Equal(9.75f, X(f, "WaterImage") - X(f, "WaterImage2"), 3);
        Assert.Equal(9.75f, X(g, "WaterImage2") - X(g, "WaterImage"), 3);
        Assert.Equal(-3, g.GetComponentInChildren<BuoyancyEffector2D>().flowMagnitude);

        var sewer = At("Sewer", 0, -20, typeof(sewerWaterScript));
        Add<SpriteRenderer>(sewer, "waterBaseForeground").sprite = Spr(20);
        Engine.Frame();
        // The first child is waterBaseForeground; the frame adds six elements after it.
        var first = sewer.Cast<Transform>().Skip(1).ToArray();
        Assert.Equal(6, first.Length);
        // Within 40 s each of those six is gone, while a newer waterElement with positive scale
        // exists.
        Run(40); Assert.All(first, t => Assert.True(t == null));
        Assert.Contains(sewer.Cast<Transform>(), t => t.name == "waterElement" && t.localScale.x > 0);
    }
}
