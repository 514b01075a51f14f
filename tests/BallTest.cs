/*
 * Tests the ball's steering, speed limits, hop and hit sound, and the camera's follow and lean.
 * xUnit makes a new instance for each test, so each test builds the city and runs one frame for
 * Start before it acts.
 */
using UnityEngine;
using Xunit;

public class BallTest : SceneTest
{
    public BallTest()
    {
        Scenes.City();
        Engine.Frame();
    }

    [Fact]
    public void SteeringDrivesForwardAndToThatSide()
    {
        Engine.Hold(KeyCode.D, true);
        Play(1);
        Assert.True(Body.velocity.x > 0 && Body.velocity.z > 10);
        Engine.Hold(KeyCode.D, false);
        Engine.Hold(KeyCode.A, true);
        Play(1);
        Assert.True(Body.velocity.x < 0);
    }

    [Fact]
    public void SteeringRightWhileMovingLeftFirstCutsTheSidewaysSpeedTo10()
    {
        Body.velocity = new Vector3(-40, 0, 0);
        Engine.Hold(KeyCode.D, true);
        Engine.Frame();
        // The sideways speed is first cut from -40 to -10, then one frame at 25 per second adds
        // 0.5, giving -9.5.
        Assert.Equal(-10 + 25 * Engine.FrameTime, Body.velocity.x, 4);
    }

    [Fact]
    public void OnScreenButtonSteersWhileThePointerIsOverAndTheLeftButtonHeld()
    {
        ButtonScript right = GameObject.Find("RightButton").GetComponent<ButtonScript>();
        RollerBallScript ball = Ball.GetComponent<RollerBallScript>();
        right.PointerEnter();
        Engine.Hold(KeyCode.Mouse0, true);
        Engine.Frame();
        Assert.True(ball.goRight);
        Assert.True(Body.velocity.x > 0);
        right.PointerExit();
        Engine.Frame();
        Assert.False(ball.goRight);
    }

    /// <summary>
    /// 80 is capped to 50 and then braked at 5 per second, giving 49.9; 35 is braked at 1 per
    /// second, giving 34.98; 25 is left unchanged.
    /// </summary>
    [Theory]
    [InlineData(80, 50 - 5 * Engine.FrameTime)]
    [InlineData(35, 35 - 1 * Engine.FrameTime)]
    [InlineData(25, 25)]
    public void ForwardSpeedIsHeldTo50AndBrakedAbove30WithoutInput(float speed, float next)
    {
        Body.velocity = new Vector3(0, 0, speed);
        Engine.Frame();
        Assert.Equal(next, Body.velocity.z, 4);
    }

    [Fact]
    public void HopsOnlyWithAContactAndAHitPlaysItsSound()
    {
        Engine.Hold(KeyCode.D, true);
        Engine.Frame();
        // Still falling from the start height: holding D gives no hop without a contact.
        Assert.True(Body.velocity.y < 0);

        // A landing at 25 downward plays the hit at volume 0.2, and the next frame's hop gives an
        // upward speed of 30 or more.
        Engine.Contact(Ball, true, new Vector3(0, -25, 0));
        AudioSource hit = Ball.GetComponent<AudioSource>();
        Assert.True(hit.isPlaying);
        Assert.Equal(0.2f, hit.volume, 4);
        Engine.Frame();
        Assert.True(Body.velocity.y >= 30);
    }

    [Fact]
    public void CameraFollowsAndLeansWhileSteering()
    {
        Transform camera = GameObject.Find("Camera").transform;
        Engine.Hold(KeyCode.D, true);
        Play(5);
        Assert.Equal(Ball.transform.position + new Vector3(0, 10, -20), camera.position);
        Assert.Equal(10, camera.localEulerAngles.y, 0.06);
        // D stays held, so with both keys down the lean unwinds to about 0; a yaw above 180 maps
        // below 0, so 359.97 becomes -0.03.
        Engine.Hold(KeyCode.A, true);
        Play(5);
        float yaw = camera.localEulerAngles.y;
        Assert.InRange(yaw > 180 ? yaw - 360 : yaw, -0.06, 0.06);
    }
}
