/*
 * Runs the city scene frame by frame to check world generation. The ball is surrounded by a 21 by
 * 18 grid of platform chunks that is built once, dropped behind the ball and shifted back when the
 * ball wraps past z 10000. Columns stand on the ground, with roof lights only on tall ones. The
 * ground and level text follow the ball, and the music pauses while the time scale is zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTest : SceneTest
{
    /// <summary>
    /// Chunks are found by clone name, so every object named BigPlatform(Clone) counts.
    /// </summary>
    static GameObject[] Chunks => Engine.Objects.Where(obj => obj.name == "BigPlatform(Clone)").ToArray();

    [Fact]
    public void ChunksAroundTheBallAreBuiltOnceRemovedBehindAndWrappedWithTheBall()
    {
        Scenes.City();
        Engine.Frame();
        GameObject[] first = Chunks;
        Mesh merged = first[0].GetComponent<MeshFilter>().sharedMesh;
        // The first frame builds all 378 chunks. The second frame must leave the same objects, so
        // nothing is rebuilt while the ball stays put.
        Assert.Equal(21 * 18, first.Length);
        Engine.Frame();
        Assert.Equal(first, Chunks);

        // Moving the ball to z 9990 must drop every chunk more than 110 behind it, and the first
        // chunk's merged mesh is destroyed with it.
        Ball.transform.position = new Vector3(0, 0, 9990);
        Engine.Frame();
        Assert.All(Chunks, chunk => Assert.True(chunk.transform.position.z >= 9880));
        Assert.False((bool)merged);
        GameObject ahead = Chunks.Single(chunk => chunk.transform.position.Equals(new Vector3(0, 0, 10000)));
        // Crossing z 10000 moves the ball back by 10000 to about 1. The same chunk that stood at
        // 10000 moves to 0 rather than being rebuilt, and the count stays 378.
        Ball.transform.position = new Vector3(0, 0, 10001);
        Engine.Frame();
        Assert.InRange(Ball.transform.position.z, 1, 1.1);
        Assert.Equal(new Vector3(0, 0, 0), ahead.transform.position);
        Assert.Equal(21 * 18, Chunks.Length);
    }

    [Fact]
    public void ColumnsStandOnTheGroundAndRoofLightsOnTallBuildings()
    {
        Scenes.City();
        Engine.Frame();
        Material[] lights = GameObject.Find("PlatformSpawner").GetComponent<PlatformSpawnerScript>().OnBuildingLights;
        foreach (GameObject chunk in Chunks)
            Assert.All(chunk.transform.GetComponentsInChildren<BoxCollider>(), column => Assert.Equal(0, column.center.y - column.size.y / 2, 4));
        GameObject[] roofLights = Engine.Objects.Where(obj => obj.name == "LightOnBuilding(Clone)").ToArray();
        Assert.NotEmpty(roofLights);
        foreach (GameObject light in roofLights)
        {
            Vector3 roof = light.transform.position - light.transform.parent.position;
            Assert.Contains(light.transform.parent.GetComponentsInChildren<BoxCollider>(),
                column => column.center.x == roof.x && column.center.z == roof.z && column.size.y == roof.y && roof.y >= 6 * 4);
            Assert.Contains(light.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial, lights);
        }
    }

    [Fact]
    public void GroundAndLevelTextFollowTheBallAndTheTextTwinkles()
    {
        Scenes.City();
        // Holding D for a second moves the ball away from its start, so the followers are checked
        // on a moved ball.
        Engine.Hold(KeyCode.D, true);
        Play(1);
        Vector3 ball = Ball.transform.position;
        Assert.Equal(new Vector3(ball.x, 0, ball.z), GameObject.Find("Ground").transform.position);
        Assert.Equal(ball + new Vector3(0, 2, 0), GameObject.Find("LevelText").transform.position);
        TextMesh text = GameObject.Find("LevelText").GetComponent<TextMesh>();
        float low = 1, high = 0;
        // Alpha is sampled once per frame for 150 frames, and its swing must reach about 0.6 at
        // the low end and 0.9 at the high end.
        for (int frame = 0; frame < 150; frame++, Engine.Frame())
            (low, high) = (Mathf.Min(low, text.color.a), System.Math.Max(high, text.color.a));
        Assert.InRange(low, 0.58, 0.61);
        Assert.InRange(high, 0.89, 0.92);
    }

    [Fact]
    public void MusicStartsInsideTheClipAndPausesWhileTimeStandsStill()
    {
        Scenes.City();
        Engine.Frame();
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // Playback must not start at zero, so after one frame its time differs from a single
        // frame's length.
        Assert.NotEqual(Engine.FrameTime, music.time);
        music.time = 10;
        // With the time scale at zero, the music must stop and keep its time of 10. Restoring the
        // scale to 1 resumes playback from there.
        Time.timeScale = 0;
        Play(1);
        Assert.False(music.isPlaying);
        Assert.Equal(10, music.time);
        Time.timeScale = 1;
        Play(1);
        Assert.True(music.isPlaying);
        Assert.True(music.time > 10);
    }
}
