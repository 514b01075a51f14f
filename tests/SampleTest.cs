/*
 * Plays two example scenes. In the wheel scene, holding an arrow key spins the rigidbody and sets
 * the motion-vector material's _MotionAmount to a clamped 0.25 or -0.25. The mesh-merge scene
 * builds one eight-vertex box per filled cell, centred on whole-number grid points.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class SampleTest : SceneTest
{
    [Fact]
    public void WheelSpinsWithTheArrowsAndSetsTheClampedMotionAmount()
    {
        ExampleWheelController wheel = Scenes.Wheel(new MaterialFactory()).GetComponent<ExampleWheelController>();
        Rigidbody body = wheel.GetComponent<Rigidbody>();
        Engine.Hold(KeyCode.UpArrow, true);
        // After two seconds of Up, the spin about x passes -25 and the amount sits at its clamp of
        // 0.25.
        Play(2);
        Assert.True(body.angularVelocity.x < -25);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.sharedMaterial.GetFloat("_MotionAmount"));
        Engine.Hold(KeyCode.UpArrow, false);
        Engine.Hold(KeyCode.DownArrow, true);
        // Down is held for four seconds so the wheel can first lose its negative spin and then
        // pass +25 the other way.
        Play(4);
        Assert.True(body.angularVelocity.x > 25);
        Assert.Equal(-0.25f, wheel.motionVectorRenderer.sharedMaterial.GetFloat("_MotionAmount"));

        // Clearing the renderer and running one more frame checks that the controller still
        // updates without one.
        wheel.motionVectorRenderer = null;
        Engine.Frame();
    }

    [Fact]
    public void MeshMergeHas8VerticesForEachFilledCell()
    {
        GameObject merge = Scenes.MeshMerge();
        Engine.Frame();
        Vector3[] vertices = merge.GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.NotEmpty(vertices);
        // Each filled cell adds one eight-corner box, so the vertex count is a multiple of eight.
        Assert.Equal(0, vertices.Length % 8);
        for (int cell = 0; cell < vertices.Length; cell += 8)
        {
            Vector3[] corners = vertices[cell..(cell + 8)];
            // Adding the object's position turns the mesh-local average into the cell's world
            // centre.
            Vector3 centre = new Vector3(corners.Average(v => v.x), corners.Average(v => v.y), corners.Average(v => v.z)) + merge.transform.position;
            // The centre must lie on whole-number x and y from 1 to 10 with z of zero. A centre of
            // (3, 7, 0) passes, while (3.5, 7, 0) or (11, 7, 0) fails because truncation or
            // clamping changes it.
            Assert.Equal(new Vector3(Mathf.Clamp((int)centre.x, 1, 10), Mathf.Clamp((int)centre.y, 1, 10), 0), centre);
        }
    }
}
