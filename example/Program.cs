// The host's part, as Unity's scene files and player would do it: builds the game's two scenes from its classes
// and runs frames from input lines ("N KEYS", "click Type.Method", "show").
using System;
using System.Reflection;
using TMPro;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        RegisterScenes();
        PlayerLoop.LoadScene(0);
        string line;
        // Reading stops at end of input or once Application.Quit has set hasQuit, which is checked
        // before each line is read.
        while (!PlayerLoop.hasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A line of two words starting with a number runs that many frames with the second
            // word's letters held; hyphens are dropped, so "5 -" runs five frames with no key held
            // and "3 d-w" holds D and W.
            if (words.Length == 2 && int.TryParse(words[0], out int frames))
            {
                // hasQuit is checked again on each frame, so a quit partway through the count
                // stops the remaining frames.
                for (int i = 0; i < frames && !PlayerLoop.hasQuit; i++)
                {
                    PlayerLoop.Frame(words[1].Replace("-", ""));
                }
            }
            else if (words.Length == 2 && words[0] == "click")
            {
                Click(words[1]);
            }
            else if (line.Trim() == "show")
            {
                Show();
            }
            else
            {
                Console.WriteLine("Unknown line: " + line);
            }
        }
    }

    // presses a UI button: the public method on the first active object of that type
    static void Click(string button)
    {
        string[] parts = button.Split('.');
        // The type name is looked up without a namespace in the game scripts' assembly, so
        // "GameOver.RestartGame" works; a word with no dot or more than one gives a null type and
        // the No button reply.
        Type type = parts.Length == 2 ? typeof(GameOver).Assembly.GetType(parts[0]) : null;
        // Only a public method taking no parameters matches.
        MethodInfo method = type?.GetMethod(parts[1], Type.EmptyTypes);
        // The target is the first component of that type on an active object, so a button whose
        // object is inactive is reported as missing.
        UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindFirstObjectByType(type);
        if (method == null || target == null)
        {
            Console.WriteLine("No button " + button);
            return;
        }
        method.Invoke(target, null);
        PlayerLoop.Frame("");  // the click's frame: a LoadScene or Destroy in it takes effect at its end
    }

    static void Show()
    {
        foreach (GameObject gameObject in PlayerLoop.Objects)
        {
            // Only x and y are printed, each with two decimals through Vector2's invariant-culture
            // ToString.
            Vector3 position = gameObject.transform.position;
            Console.WriteLine(gameObject.name + " " + new Vector2(position.x, position.y) + (gameObject.activeSelf ? " active" : " inactive"));
        }
        // ScoreText exists only in SampleScene, so in MainMenu no score line is printed.
        TextMeshProUGUI scoreText = GameObject.Find("ScoreText")?.GetComponent<TextMeshProUGUI>();
        if (scoreText != null)
        {
            Console.WriteLine(scoreText.text);
        }
    }

    public static void RegisterScenes()
    {
        // Build index 1 is left unregistered, so loading it throws ArgumentException from
        // PlayerLoop.RequestScene.
        PlayerLoop.RegisterScene(0, "MainMenu", () => new GameObject("MainMenu").AddComponent<MainMenu>().startButton = true);
        PlayerLoop.RegisterScene(2, "SampleScene", BuildSampleScene);
    }

    static void BuildSampleScene()
    {
        GameObject gameOverMenu = new GameObject("GameOverMenu");
        TextMeshProUGUI scoreText = new GameObject("ScoreText").AddComponent<TextMeshProUGUI>();
        scoreText.text = "Score: 0";

        // The projectile is a prefab kept out of play; FireBullet clones it, and its box is 0.5 by
        // 1, solid, tagged projectile.
        GameObject projectile = Body(PlayerLoop.Prefab("Projectile"), 0, 0, 0.5f, 1, false, "projectile");
        projectile.AddComponent<ScrollProjectile>();
        projectile.AddComponent<DestroyObject>();

        // The car sits at (1.5, -10) with a solid 3 by 5 box; CollisionManager gets its renderer,
        // both sprites and the FireBullet on the same object.
        GameObject player = Body(new GameObject("Player"), 1.5f, -10, 3, 5, false, "Untagged");
        player.AddComponent<MoveVehicle>();
        CollisionManager collisionManager = player.AddComponent<CollisionManager>();
        FireBullet fireBullet = player.AddComponent<FireBullet>();
        fireBullet.projectile = projectile;
        fireBullet.spawnOffset = new Vector3(0, 3, 0);
        SpriteRenderer spriteRenderer = player.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = new Sprite { name = "Car" };
        collisionManager.spriteRenderer = spriteRenderer;
        collisionManager.originalSprite = spriteRenderer.sprite;
        collisionManager.newSprite = new Sprite { name = "PoweredCar" };
        collisionManager.powerDuration = 5;
        collisionManager.fireBullet = fireBullet;

        GameObject gm = new GameObject("GameManager");
        GameManager gameManager = gm.AddComponent<GameManager>();
        GameOver gameOver = gm.AddComponent<GameOver>();
        UIManager uIManager = gm.AddComponent<UIManager>();
        gameManager.gameOverMenu = gameOverMenu;
        gameManager.gg = gameOver;
        gameOver.gameOverMenu = gameOverMenu;
        gameOver.gameManager = gameManager;
        gameOver.collisionManager = collisionManager;
        collisionManager.uIManager = uIManager;
        uIManager.scoreText = scoreText;
        // gameManagerScript is non-public, so it is set by reflection; if the field is renamed,
        // GetField returns null and SetValue throws NullReferenceException.
        typeof(UIManager).GetField("gameManagerScript", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(uIManager, gameManager);

        SpawnWall spawnWall = new GameObject("WallSpawner").AddComponent<SpawnWall>();
        // Walls are solid boxes 10 wide, so hitting one sends OnCollisionEnter2D; a thick wall is
        // 3 tall and gets 3 health and 3 score, while the brick wall keeps WallCollision's
        // defaults.
        spawnWall.brickWall = Pickup("BrickWall", "obstacle", 10, 2, false);
        spawnWall.brickWall.AddComponent<WallCollision>();
        spawnWall.thickWall = Pickup("ThickWall", "obstacle", 10, 3, false);
        WallCollision thickWallCollision = spawnWall.thickWall.AddComponent<WallCollision>();
        thickWallCollision.wallHealth = 3;
        thickWallCollision.wallGiveScore = 3;
        spawnWall.spawnIntervalMin = 1;
        spawnWall.spawnIntervalMax = 2;
        spawnWall.initialSpawnDelay = 1;
        spawnWall.thickWallCooldownPeriod = 5;

        SpawnEnvelope spawnEnvelope = new GameObject("EnvelopeSpawner").AddComponent<SpawnEnvelope>();
        // Envelopes and bullet pickups are triggers, so contact with them sends OnTriggerEnter2D
        // instead.
        spawnEnvelope.envelope = Pickup("Envelope", "envelope", 3, 2, true);
        spawnEnvelope.spawnIntervalMin = 1;
        spawnEnvelope.spawnIntervalMax = 2;
        spawnEnvelope.initialSpawnDelay = 1;

        SpawnBullet spawnBullet = new GameObject("BulletSpawner").AddComponent<SpawnBullet>();
        spawnBullet.bullet = Pickup("BulletPickup", "bullet", 2, 2, true);
        spawnBullet.spawnIntervalMin = 3;
        spawnBullet.spawnIntervalMax = 6;
        spawnBullet.initialSpawnDelay = 2;

        // The road's 40 by 20 box spans y -10 to 10 at start and RoadEnd's spans -41 to -39, so
        // they first overlap once the road's centre is below -29.
        Body(new GameObject("Road"), 0, 0, 40, 20, true, "Untagged").AddComponent<ScrollingRoad>();
        Body(new GameObject("RoadEnd"), 0, -40, 40, 2, true, "Untagged").AddComponent<DestroyRoad>();
        Body(new GameObject("MapBoundary"), 0, -18, 60, 1, false, "mapBoundary");
    }

    // a scrolling prefab: walls, envelopes and bullet pickups
    static GameObject Pickup(string name, string tag, float width, float height, bool isTrigger)
    {
        // Each prefab sits out of play at the origin; Instantiate gives clones their real position
        // and copies the tag.
        GameObject prefab = Body(PlayerLoop.Prefab(name), 0, 0, width, height, isTrigger, tag);
        prefab.AddComponent<ScrollObject>();
        prefab.AddComponent<DestroyObject>();
        return prefab;
    }

    static GameObject Body(GameObject gameObject, float x, float y, float width, float height, bool isTrigger, string tag)
    {
        gameObject.tag = tag;
        gameObject.transform.position = new Vector3(x, y, 0);
        Collider2D collider = gameObject.AddComponent<Collider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = isTrigger;
        return gameObject;
    }
}
