// The host's part: builds what the scene would hold, loads it, feeds the typed lines to the
// input device's stand-in, runs frames and prints what the screen would show.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        // The scene must be loaded before any line is read, since each command acts on the objects
        // Load puts in Engine.
        Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces are dropped; a blank line gives no words, so words[0] throws
            // IndexOutOfRangeException and is reported as not understood.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "mouse":
                        // The third coordinate is left at 0.
                        Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                        break;
                    case "press":
                        Input.Press(int.Parse(words[1]));
                        break;
                    case "release":
                        Input.Release(int.Parse(words[1]));
                        break;
                    case "axis":
                        Input.horizontal = float.Parse(words[1]);
                        break;
                    case "wait":
                        // A count of zero or less runs no frame but still prints.
                        for (int frames = int.Parse(words[1]); frames > 0; frames--)
                        {
                            Engine.Frame();
                        }
                        Print();
                        break;
                    default:
                        // Unknown commands share the handler of bad numbers and missing arguments,
                        // so a bad line is reported and reading goes on.
                        throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Console.WriteLine("not understood: " + line);
            }
        }
        // Once input ends, frames run until the game-over text is enabled, capped at 10000 frames,
        // 200 s at 0.02 s a frame, so a game that never ends still stops.
        var gameOverText = Object.FindObjectOfType<Text>();
        for (int frames = 0; frames < 10000 && !gameOverText.enabled; frames++)
        {
            Engine.Frame();
        }
        Print();
    }

    // The scene: camera, mob with its invader prefabs, defender with its bullet prefab, text.
    public static void Load()
    {
        // With orthographic size 5 the view is 10 units high, so 600 pixels give 60 pixels a unit
        // and a half width of 5 × 800 / 600 ≈ 6.67 units.
        Screen.width = 800;
        Screen.height = 600;
        var camera = new GameObject().AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 5;

        // The trigger flag makes contacts with a bullet arrive as OnTriggerEnter2D instead of
        // OnCollisionEnter2D.
        var bullet = Sprite("Bullet", 0.1f, 0.3f);
        bullet.GetComponent<BoxCollider2D>().isTrigger = true;
        bullet.AddComponent<BulletController>().moveSpeed = 6;
        var defender = Sprite("Enemy", 1, 0.5f);
        defender.transform.position = new Vector3(0, -4);
        var defenderController = defender.AddComponent<DefenderController>();
        defenderController.bullet = bullet;
        defenderController.moveSpeed = 2;
        defenderController.turnRate = 0.5f;
        defenderController.fireRate = 0.5f;

        var gameOverText = new GameObject().AddComponent<Text>();
        // Main and Print take this flag as the sign that the game has ended.
        gameOverText.enabled = false;

        var mob = new GameObject();
        mob.AddComponent<Rigidbody2D>();
        var mobController = mob.AddComponent<MobController>();
        mobController.invaderAngry = Invader();
        mobController.invaderHappy = Invader();
        mobController.invaderHealthy = Invader();
        mobController.defender = defender;
        mobController.gameOverText = gameOverText;
        mobController.invadersPerMob = 10;
        mobController.rowsOfInvaders = 2;
        mobController.xSpeed = 3;
        mobController.ySpeed = -0.25f;

        var gameEngine = new GameObject();
        gameEngine.AddComponent<GameEngine>();
        // The bullet and invader prefabs are left out of this list, so they get no messages or
        // contacts; only their clones from Instantiate join the scene. The order given here is the
        // order in which each frame's messages reach these objects.
        Engine.Load(camera.gameObject, mob, defender, gameOverText.gameObject, gameEngine);
    }

    // The art is blank: a sprite is a body, a renderer and a box.
    private static GameObject Sprite(string tag, float width, float height)
    {
        var sprite = new GameObject { tag = tag };
        sprite.AddComponent<Rigidbody2D>();
        sprite.AddComponent<SpriteRenderer>();
        // The box is centred on the transform, as Engine's overlap test compares the half sizes
        // around both positions.
        sprite.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return sprite;
    }

    private static GameObject Invader()
    {
        // Invaders carry no tag.
        var invader = Sprite(null, 0.8f, 0.8f);
        invader.AddComponent<InvaderController>();
        return invader;
    }

    private static void Print()
    {
        // Time.frameCount counts the frames run so far.
        Console.WriteLine($"frame {Time.frameCount}");
        foreach (var invader in Object.FindObjectsOfType<InvaderController>())
        {
            var position = invader.transform.position;
            var tint = invader.GetComponent<SpriteRenderer>().color;
            Console.WriteLine($"invader ({position.x:F2}, {position.y:F2}) tint ({tint.r:F2}, {tint.g:F2}, {tint.b:F2})");
        }
        Console.WriteLine($"defender x {Object.FindObjectOfType<DefenderController>().transform.position.x:F2}");
        Console.WriteLine($"bullets {Object.FindObjectsOfType<BulletController>().Length}");
        // GUI.draws is cleared at the start of each frame, so this lists only the last frame's
        // draws.
        foreach (var (rect, color) in GUI.draws)
        {
            Console.WriteLine($"draw ({rect.x}, {rect.y}, {rect.width}, {rect.height}) colour ({color.r}, {color.g}, {color.b}, {color.a})");
        }
        var gameOverText = Object.FindObjectOfType<Text>();
        if (gameOverText.enabled)
        {
            Console.WriteLine(gameOverText.text);
        }
    }
}
