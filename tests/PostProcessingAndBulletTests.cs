/*
 * Checks the values Reset restores on two post-processing models, and how a spaceship bullet flies
 * and ends. Each model test spoils one setting before Reset, so Reset must write it back. The
 * bullet tests build a bare bullet with a Rigidbody, set its direction and advance simulated time.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class PostProcessingAndBulletTests : GameTest
{
    [Fact]
    public void ColorGradingDefaultsAreIdentityMixerAndClearLogWheels()
    {
        ColorGradingModel m = new ColorGradingModel();
        // Zeroing red first shows that Reset rebuilds all three mixer rows to the identity.
        m.settings.channelMixer.red = Vector3.zero;
        m.Reset();
        ColorGradingModel.Settings s = m.settings;
        Assert.Equal((new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1)), (s.channelMixer.red, s.channelMixer.green, s.channelMixer.blue));
        Assert.Equal(ColorGradingModel.ColorWheelMode.Log, s.colorWheels.mode);
        Assert.Equal(new[] { Color.clear, Color.clear, Color.clear, Color.clear, Color.clear, Color.clear },
            new[] { s.colorWheels.log.slope, s.colorWheels.log.power, s.colorWheels.log.offset, s.colorWheels.linear.lift, s.colorWheels.linear.gamma, s.colorWheels.linear.gain });
    }

    [Fact]
    public void VignetteDefaultsAreTheClassicVignette()
    {
        VignetteModel m = new VignetteModel();
        // Intensity is moved away from its default 0.45, so Reset must restore it.
        m.settings.intensity = 1f;
        m.Reset();
        VignetteModel.Settings s = m.settings;
        Assert.Equal((VignetteModel.Mode.Classic, Color.black, new Vector2(0.5f, 0.5f)), (s.mode, s.color, s.center));
        Assert.Equal((0.45f, 0.2f, 1f, 1f), (s.intensity, s.smoothness, s.roundness, s.opacity));
    }

    static NetworkSpaceshipBullet Bullet(Vector3 direction)
    {
        NetworkSpaceshipBullet b = new GameObject("Bullet", typeof(Rigidbody)).AddComponent<NetworkSpaceshipBullet>();
        b.originalDirection = direction;
        return b;
    }

    [Fact]
    public void BulletFliesAlongItsDirectionFacingItAndIsGoneAfterThreeSeconds()
    {
        Vector3 dir = new Vector3(0.6f, 0.8f, 0f);
        NetworkSpaceshipBullet b = Bullet(dir);
        // After one second the bullet is within 1 unit of 200 times its direction, (120, 160, 0),
        // and faces along it.
        Run(1f);
        Assert.True(Vector3.Distance(dir * 200f, b.transform.position) < 1f);
        Assert.True(Vector3.Distance(dir, b.transform.forward) < 0.001f);
        // It still exists at 2.9 seconds and is destroyed by 3.1.
        Run(1.9f);
        Assert.True(b);
        Run(0.2f);
        Assert.True(b == null);
        Assert.Empty(Errors());
    }

    [Fact]
    public void BulletIsDestroyedOnHittingASolidCollider()
    {
        NetworkSpaceshipBullet b = Bullet(Vector3.right);
        GameObject wall = new GameObject("Wall", typeof(BoxCollider2D));
        wall.transform.position = new Vector3(10f, 0f, 0f);
        // Moving right at about 200 units per second, it covers 8 units by 0.04 s and 16 by 0.08
        // s. It is gone once it passes the wall at x = 10, and the wall remains.
        Run(0.04f);
        Assert.True(b);
        Run(0.04f);
        Assert.True(b == null);
        Assert.True(wall);
    }
}
