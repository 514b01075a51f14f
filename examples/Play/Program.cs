/*
 * Plays a chosen scene with no window and prints its state. Main picks city, wheel or meshmerge
 * from the first argument, and each builder takes its objects from Scenes. Frames are driven
 * through Engine, with keys held or released between runs. In the city, Step follows each frame
 * with a flat ground at y 0, because the engine reports no collisions of its own. Show reads the
 * HUD labels, menu targets, camera and music back from the scene. The frame counter and grounded
 * flag belong to this host, so they must be reset by hand whenever the scene is rebuilt.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The engine's host part: builds a scene (city, the default; wheel; meshmerge), plays it frame by frame
/// with scripted input and prints what a player would see, as the scripts computed it.
/// </summary>
public static class Program
{
    /// <summary>
    /// The ball's centre sits at this height when it rests on the ground at y 0.
    /// </summary>
    const float BallRadius = 0.5f;
    /// <summary>
    /// Counts stepped frames whatever the time scale, so paused frames count here while Time.time
    /// stands still.
    /// </summary>
    static int frames;
    /// <summary>
    /// The contact state last reported to the ball, so that Engine.Contact is called only when it
    /// changes.
    /// </summary>
    static bool grounded;

    public static int Main(string[] args)
    {
        // No argument means the city scene; an unknown name gives exit code 2.
        switch (args.Length == 0 ? "city" : args[0])
        {
            case "city": City(); return 0;
            case "wheel": Wheel(); return 0;
            case "meshmerge": MeshMerge(); return 0;
            default: Console.Error.WriteLine("usage: Play [city|wheel|meshmerge]"); return 2;
        }
    }

    static void City()
    {
        Scenes.City();
        Console.WriteLine("The ball lands.");
        Run(1);
        Console.WriteLine("D held 4 s:");
        Engine.Hold(KeyCode.D, true);
        Run(4);
        Engine.Hold(KeyCode.D, false);
        Console.WriteLine("Nothing held 4 s:");
        Run(4);
        Console.WriteLine("The pointer on LeftButton, left mouse button held 3 s:");
        ButtonScript left = GameObject.Find("LeftButton").GetComponent<ButtonScript>();
        left.PointerEnter();
        Engine.Hold(KeyCode.Mouse0, true);
        Run(3);
        Engine.Hold(KeyCode.Mouse0, false);
        left.PointerExit();
        Console.WriteLine("Pause 2 s:");
        UIScript ui = GameObject.Find("UI").GetComponent<UIScript>();
        ui.InPause();
        Run(2);
        ui.OutPause();
        Console.WriteLine("D held until 450 m:");
        Engine.Hold(KeyCode.D, true);
        // The check runs once per second of frames, so the distance can pass 450 m by up to a
        // second's travel; for example, Km 0 and m 451 give 451 and end the loop.
        do Run(1);
        while (PlayerPrefs.GetFloat("Km") * 1000 + PlayerPrefs.GetFloat("m") <= 450);
        Console.WriteLine("The scene loaded anew, from the saved progress:");
        // Clear keeps PlayerPrefs, so the rebuilt scene resumes from the saved distance. Clear
        // does not touch frames or grounded, hence the reset below. One Step runs the new scene's
        // Start methods before Show.
        Engine.Clear();
        Scenes.City();
        frames = 0;
        grounded = false;
        Step();
        Show();
    }

    static void Run(int seconds)
    {
        // Runs seconds / FrameTime frames, about 50 per second. Show fires on every 50th frame
        // counted since the build, not since this run began.
        for (int frame = 0; frame < seconds / Engine.FrameTime; frame++)
        {
            Step();
            // Only an alpha of exactly 0.6, the flash frame's value, prints the line.
            if (GameObject.Find("LevelUpImage").GetComponent<Image>().color.a == 0.6f)
                Console.WriteLine("  LEVEL UP: the level-up image flashes");
            if (frames % 50 == 0) Show();
        }
    }

    /// <summary>A frame, then the ground at y 0 as collision detection would report it to the ball.</summary>
    static void Step()
    {
        Engine.Frame();
        frames++;
        GameObject ball = GameObject.Find("RollerBall");
        Rigidbody body = ball.GetComponent<Rigidbody>();
        Vector3 at = ball.transform.position;
        bool touching = at.y <= BallRadius;
        if (touching != grounded) Engine.Contact(ball, grounded = touching, body.velocity);
        if (!touching) return;
        // Puts the ball back on the ground and keeps any upward speed, so a hop started this frame
        // survives and a fall stops; a y velocity of -3 becomes 0, while 30 stays 30.
        ball.transform.position = new Vector3(at.x, BallRadius, at.z);
        body.velocity = new Vector3(body.velocity.x, Math.Max(body.velocity.y, 0), body.velocity.z);
    }

    static void Show()
    {
        Transform ui = GameObject.Find("UI").transform;
        string Label(int panel, int index) => ui.GetChild(panel).GetChild(index).GetComponent<Text>().text;
        int Target(Transform panel) => panel.GetComponent<MoveableUIComponentScript>().targetCondition;
        // Pause wins over idle. If the pause menu (UI child 1) aims at condition 1, the menu is
        // pause; otherwise, if the menu text (child 0 of UI child 3) aims at 1, it is idle.
        string menu = Target(ui.GetChild(1)) == 1 ? "pause" : Target(ui.GetChild(3).GetChild(0)) == 1 ? "idle" : "playing";
        // Euler y runs from 0 to 360 and is printed from -180 to 180, so 350 shows as -10.
        float yaw = GameObject.Find("Camera").transform.localEulerAngles.y;
        Console.WriteLine($"{frames / 50,3}s clock {Time.time,5:F1}s | ball {GameObject.Find("RollerBall").transform.position}"
            + $" | {Label(0, 2)} {Label(0, 1)} {Label(0, 0)} | {Label(1, 3)}, {Label(1, 4)}"
            + $" | {Engine.Objects.Count(obj => obj.name == "BigPlatform(Clone)")} chunks | camera yaw {(yaw > 180 ? yaw - 360 : yaw):F2}"
            + $" | {menu} menu | music at {GameObject.Find("Music").GetComponent<AudioSource>().time:F1}s"
            + $" | level-up text alpha {GameObject.Find("LevelUpImage").GetComponent<TextMesh>().color.a:F2}");
    }

    static void Wheel()
    {
        MaterialFactory factory = new MaterialFactory();
        GameObject wheel = Scenes.Wheel(factory);
        Rigidbody body = wheel.GetComponent<Rigidbody>();
        Renderer tyre = wheel.GetComponent<ExampleWheelController>().motionVectorRenderer;
        for (int frame = 1; frame <= 200; frame++)
        {
            // Up is held for frames 1 to 100 (2 s) and Down for frames 101 to 200. Both keys are
            // set before each frame.
            Engine.Hold(KeyCode.UpArrow, frame <= 100);
            Engine.Hold(KeyCode.DownArrow, frame > 100);
            Engine.Frame();
            if (frame % 25 == 0)
                Console.WriteLine($"{frame * Engine.FrameTime:F1}s {(frame <= 100 ? "Up" : "Down")} arrow | angular velocity {body.angularVelocity}"
                    + $" | _MotionAmount {tyre.sharedMaterial.GetFloat("_MotionAmount"):F3}");
        }
        // The material is taken before Dispose so it can be checked afterwards. The extra frame
        // lets any destroy that Dispose requested be carried out, since Engine.Frame does destroys
        // after Update.
        Material cached = factory.Get(Scenes.MotionShader);
        factory.Dispose();
        Engine.Frame();
        Console.WriteLine("The factory is disposed: its material is " + (cached ? "alive" : "destroyed"));
    }

    static void MeshMerge()
    {
        GameObject merge = Scenes.MeshMerge();
        Engine.Frame();
        Vector3[] vertices = merge.GetComponent<MeshFilter>().sharedMesh.vertices;
        Vector3 min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z));
        Vector3 max = new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z));
        // Each platform cube adds its 8 corners, so the vertex count over 8 is the number of cubes
        // merged.
        Console.WriteLine($"{vertices.Length / 8} of 100 cells filled | merged mesh: {vertices.Length} vertices | extent {min} to {max}");
    }
}
