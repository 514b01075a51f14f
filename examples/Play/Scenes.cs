/*
 * Builds the city, wheel and mesh-merge scenes as objects the scripts find by name or by child
 * index. Prefab and art fields get small placeholders: materials with a null shader, audio clips
 * that hold only a length, and an eight-corner cube mesh. City wires up the ball, spawner,
 * buttons, camera, ground, music and a UI tree, and adds UIScript only after all of the UI's
 * children exist. Wheel loads its shader with the engine before the factory is asked for a
 * material.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as the scripts look them up. Missing art is a blank placeholder:
/// materials without textures, clips that are only a length.
/// </summary>
public static class Scenes
{
    public const string MotionShader = "Hidden/Wheel Motion";

    public static void City()
    {
        RenderSettings.skybox = Blank("Sky");
        GameObject ball = new GameObject("RollerBall", typeof(Rigidbody), typeof(BoxCollider));
        // Starts 3 above the ground, so the ball falls before its first contact.
        ball.transform.position = new Vector3(0, 3, 0);
        // A 0.5 s hit sound that plays only when a script starts it.
        Audio(ball, 0.5f).playOnAwake = false;
        ball.AddComponent<RollerBallScript>();

        PlatformSpawnerScript spawner = new GameObject("PlatformSpawner").AddComponent<PlatformSpawnerScript>();
        spawner.cell_Size = 4;
        spawner.platform = Cube();
        // This prefab only carries a mesh filter and a renderer; Program counts its clones as
        // chunks.
        spawner.bigPlatform = new GameObject("BigPlatform", typeof(MeshFilter), typeof(Renderer)).transform;
        spawner.lightOnBuilding = new GameObject("LightOnBuilding").transform;
        new GameObject("Light", typeof(Renderer)).transform.parent = spawner.lightOnBuilding;
        spawner.OnBuildingLights = new[] { Blank("Light 0"), Blank("Light 1"), Blank("Light 2") };

        new GameObject("LeftButton", typeof(ButtonScript));
        new GameObject("RightButton", typeof(ButtonScript));
        new GameObject("Camera", typeof(CameraScript));
        new GameObject("Ground", typeof(GroundScript));
        new GameObject("LevelText", typeof(TextMesh), typeof(LevelTextScript)).GetComponent<TextMesh>().text = "Lv";
        // 180 s of music that starts on the first frame, because playOnAwake is left on.
        Audio(new GameObject("Music"), 180).gameObject.AddComponent<BackGroundMusic>();

        // The UI's children, in the order UIScript.Start reads them. Conditions: x, y and alpha.
        GameObject ui = new GameObject("UI", typeof(RectTransform));
        Audio(ui, 120);
        GameObject values = Ui(ui, "Values");
        // Values slides from y 300 with alpha 0 to y 0 with alpha 1.
        Slide(values, new Vector3(0, 300, 0), new Vector3(0, 0, 1));
        // Children 0, 1 and 2 are m, Km and Speed, the order that Program and the tests read.
        foreach (string name in new[] { "m", "Km", "Speed" }) Ui(values, name, typeof(Text));
        GameObject pauseMenu = Ui(ui, "PauseMenu");
        Slide(pauseMenu, new Vector3(0, -800, 0), new Vector3(0, 0, 1));
        // Texts 3 and 4 of the pause menu are Level and Need.
        foreach (string name in new[] { "Title", "Distance", "Caption", "Level", "Need" }) Ui(pauseMenu, name, typeof(Text));
        Ui(ui, "PauseButton", typeof(Image));
        GameObject menu = Ui(ui, "Menu");
        Slide(Ui(menu, "MenuText", typeof(Text)), new Vector3(0, -100, 0), new Vector3(0, 0, 1));
        // Three conditions give the icon a target 2, which the idle menu moves it to.
        Slide(Ui(menu, "MenuIcon", typeof(Image)), new Vector3(0, 0, 0), new Vector3(-400, 250, 1), new Vector3(0, 100, 1));
        Slide(Ui(ui, "BackIcon", typeof(Image)), new Vector3(-400, 400, 0), new Vector3(-400, 250, 1));
        GameObject levelUp = Ui(ui, "LevelUpImage", typeof(Image), typeof(TextMesh), typeof(LevelUpScript));
        levelUp.GetComponent<TextMesh>().text = "LEVEL UP";
        // Slide returns the script so its speed can be set; this slide has a single condition at
        // the origin.
        Slide(levelUp, new Vector3(0, 0, 0)).speed = 1;
        // Child 6, whose anchored x the level test reads.
        Ui(ui, "LevelBar", typeof(Image));
        ui.AddComponent<UIScript>();
    }

    /// <summary>The wheel's renderer holds the factory's material for a shader the host loaded.</summary>
    public static GameObject Wheel(MaterialFactory factory)
    {
        // Loaded first, because Shader.Find only returns shaders the host has loaded.
        Engine.LoadShader(MotionShader);
        GameObject wheel = new GameObject("Wheel", typeof(Rigidbody));
        GameObject tyre = new GameObject("Tyre", typeof(Renderer));
        tyre.transform.parent = wheel.transform;
        tyre.GetComponent<Renderer>().sharedMaterial = factory.Get(MotionShader);
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 20;
        controller.motionVectorRenderer = tyre.GetComponent<Renderer>();
        return wheel;
    }

    public static GameObject MeshMerge()
    {
        GameObject merge = new GameObject("MeshMerge", typeof(MeshFilter));
        merge.AddComponent<MeshMergeTestScript>().platform = Cube();
        return merge;
    }

    /// <summary>The platform prefab: a unit cube's 8 corners.</summary>
    static Transform Cube()
    {
        Mesh cube = new Mesh { vertices = new Vector3[8] };
        for (int corner = 0; corner < 8; corner++)
            cube.vertices[corner] = new Vector3((corner & 1) - 0.5f, (corner >> 1 & 1) - 0.5f, (corner >> 2) - 0.5f);
        GameObject platform = new GameObject("Platform", typeof(MeshFilter));
        platform.GetComponent<MeshFilter>().sharedMesh = cube;
        return platform.transform;
    }

    static Material Blank(string name) => new Material((Shader)null) { name = name };

    static AudioSource Audio(GameObject obj, float seconds)
    {
        AudioSource source = obj.AddComponent<AudioSource>();
        // The clip holds only a length, and a length is all AudioSource reads from it.
        source.clip = new AudioClip(seconds);
        return source;
    }

    static GameObject Ui(GameObject parent, string name, params System.Type[] parts)
    {
        // Every UI object gets a RectTransform first, then the requested parts.
        GameObject obj = new GameObject(name, [typeof(RectTransform), .. parts]);
        obj.transform.parent = parent.transform;
        return obj;
    }

    static MoveableUIComponentScript Slide(GameObject obj, params Vector3[] conditions)
    {
        MoveableUIComponentScript slide = obj.AddComponent<MoveableUIComponentScript>();
        // Each condition is an (x, y, alpha) target that the script moves toward by index.
        slide.condition = conditions;
        return slide;
    }
}
