using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a cleared scene with no saved progress.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.SetFloat("Km", 0);
        PlayerPrefs.SetFloat("m", 0);
    }

    protected static GameObject Ball => GameObject.Find("RollerBall");
    protected static Rigidbody Body => Ball.GetComponent<Rigidbody>();

    /// <summary>A child of the city's UI, as UIScript.Start reads them.</summary>
    protected static Transform Ui(int index) => GameObject.Find("UI").transform.GetChild(index);

    protected static void Play(float seconds)
    {
        for (int frame = (int)System.Math.Round(seconds / Engine.FrameTime); frame > 0; frame--) Engine.Frame();
    }
}
