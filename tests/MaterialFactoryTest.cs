/*
 * Checks that the material factory returns one cached material per loaded shader name, names it
 * and flags it DontSave, rejects a shader that was not loaded, and destroys every material it made
 * when disposed.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class MaterialFactoryTest : SceneTest
{
    [Fact]
    public void CachesOneMaterialPerShaderAndDisposeDestroysThem()
    {
        Engine.LoadShader("Hidden/Post FX/Blur");
        Engine.LoadShader("Plain");
        MaterialFactory factory = new MaterialFactory();
        Material blur = factory.Get("Hidden/Post FX/Blur");
        Material plain = factory.Get("Plain");

        Assert.Same(blur, factory.Get("Hidden/Post FX/Blur"));
        // The name is built from the last segment of the shader path, so "Hidden/Post FX/Blur"
        // becomes "PostFX - Blur".
        Assert.Equal("PostFX - Blur", blur.name);
        Assert.Equal("PostFX - Plain", plain.name);
        Assert.Equal(HideFlags.DontSave, blur.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Not/Loaded"));

        factory.Dispose();
        // A frame runs before the checks so the destruction requested by Dispose takes effect and
        // the materials convert to false.
        Engine.Frame();
        Assert.False(blur);
        Assert.False(plain);
    }
}
