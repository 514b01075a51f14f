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

    protected static void Play(float seconds)
    {
        for (int frame = (int)System.Math.Round(seconds / Engine.FrameTime); frame > 0; frame--) Engine.Frame();
    }
}
