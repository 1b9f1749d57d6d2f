//the host's part: builds the objects the Unity scene would hold and turns typed commands into mouse
//and key input, one frame after each
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Program {

    static void Main()
    {
        // Load calls buildScene, so it must be set first; Application.LoadLevel later makes Frame
        // call Load, which runs Build again for a fresh scene.
        Engine.buildScene = Build;
        Engine.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    //screen 600 x 800 px, 40 px to a unit, pixel (300, 400) is the world origin
    public static void Build()
    {
        Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
        Camera.main.orthographicSize = 10;
        Camera.main.pixelWidth = 600;
        Camera.main.pixelHeight = 800;
        new GameObject("Center");

        // MASTER carries the game's scripts, and the field, spawn points and labels are separate
        // objects handed to them.
        GameObject master = new GameObject("MASTER");
        master.AddComponent<GravityField>().gravityField = new GameObject("GravityField");
        Spawner spawner = master.AddComponent<Spawner>();
        // Spawn points sit 8 units above and below the centre and 6 to each side; the top one, (0,
        // 8), is pixel (300, 720).
        spawner.spawns = new[] { Point("Spawn", 0, 8), Point("Spawn", 0, -8), Point("Spawn", -6, 0), Point("Spawn", 6, 0) };
        spawner.balls = new GameObject[4];
        UIfixer ui = master.AddComponent<UIfixer>();
        ui.theText = Label("Score", "");
        ui.gameOver = Label("GameOver", "GAME OVER");
        ui.tryAgain = Label("TryAgain", "Press Space to try again");

        string[] colours = { "Yellow", "Blue", "Green", "Red" };
        for (int i = 0; i < 4; i++)
        {
            // Boxes go to the four diagonal corners: i = 0 Yellow (-4, 4), 1 Blue (4, 4), 2 Green
            // (-4, -4), 3 Red (4, -4); Yellow's centre is pixel (140, 560).
            GameObject box = Point(colours[i] + "Box", i % 2 == 0 ? -4 : 4, i < 2 ? 4 : -4);
            // A box starts with a sprite named like "yellowVanlig", the name Look and the tests
            // read back.
            box.AddComponent<SpriteRenderer>().sprite = new Sprite { name = colours[i].ToLower() + "Vanlig" };
            box.AddComponent<CircleCollider2D>().radius = 1;
            BoxCollector collector = box.AddComponent<BoxCollector>();
            //the eight sprite fields, as the inspector would fill them
            foreach (FieldInfo field in typeof(BoxCollector).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // Only public instance fields that BoxCollector declares itself are set, and each
                // sprite's name is its field's name.
                field.SetValue(collector, new Sprite { name = field.Name });
            }

            //a prefab stays out of the scene
            GameObject ball = new GameObject(colours[i]) { tag = "ball" };
            // The GameObject constructor puts every new object in Engine.objects; removing the
            // prefab keeps Frame from running its components and keeps Find and
            // FindGameObjectsWithTag from returning it.
            Engine.objects.Remove(ball);
            ball.AddComponent<SpriteRenderer>().sprite = new Sprite { name = colours[i] };
            // A ball overlaps a box when their centres are closer than 0.5 + 1 = 1.5 units.
            ball.AddComponent<CircleCollider2D>().radius = 0.5f;
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<ClickAndDrag>();
            // The array index follows the colours order, which the tests' Ball helper relies on.
            spawner.balls[i] = ball;
        }
    }

    static GameObject Point(string name, float x, float y)
    {
        GameObject point = new GameObject(name);
        point.transform.position = new Vector3(x, y, 0);
        return point;
    }

    static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static void Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command but wait and an unknown one advances exactly one frame.
        int frames = 1;
        // An empty or blank line gives the empty string and lands in default, which runs no frame.
        switch (word.Length > 0 ? word[0] : "")
        {
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
                break;
            case "press":
                Input.leftButton = true;
                break;
            case "release":
                Input.leftButton = false;
                break;
            case "key":
                // Case is ignored, so "key space" gives KeyCode.Space.
                Input.key = Enum.Parse<KeyCode>(word[1], true);
                break;
            case "wait":
                // Seconds become frames of 0.02 s each, rounded: wait 0.1 gives 5 frames, wait 3.1
                // gives 155, and wait 0 gives none.
                frames = (int)MathF.Round(float.Parse(word[1]) / Engine.step);
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            // Clearing after each frame leaves a key pressed only during the first frame of a
            // command.
            Input.key = KeyCode.None;
        }
    }

    /// <summary>
    /// Prints every object in the scene with its position, plus its scale when not 1, its sprite
    /// name, or its text with line breaks shown as " / " and its alpha.
    /// </summary>
    static void Look()
    {
        foreach (GameObject o in Engine.objects)
        {
            SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
            Text text = o.GetComponent<Text>();
            Console.WriteLine(o.name + " " + o.transform.position
                + (o.transform.localScale.x != 1 ? " scale " + o.transform.localScale.x.ToString("F2") : "")
                + (renderer != null ? " sprite " + renderer.sprite.name : "")
                + (text != null ? " text \"" + text.text.Replace("\n", " / ") + "\" alpha " + text.color.a : ""));
        }
    }
}
