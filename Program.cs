// The host: it does the Unity engine's part, as README.md tells.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Holds the last string printed for each text, so a text is printed again only when it
    /// changes; Load clears it together with the scene.
    /// </summary>
    static Dictionary<Text, string> shown = new();

    public static void Main()
    {
        Load("title");
        string line;
        // Each input line is one frame, and its words are the keys tapped in it; the loop ends
        // when input runs out or a script calls Application.Quit.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Frame(line);
        }
    }

    public static void Load(string scene)
    {
        // The pending request is cleared first, so a scene that Awake or Start asks for during
        // this load survives and loads at the end of the next frame.
        SceneManager.loading = null;
        SceneManager.objects.Clear();
        shown.Clear();
        Console.WriteLine("Scene: " + scene);
        if (scene == "title")
        {
            Title title = Make<Title>();
            title.canvas = Make<Canvas>();
            title.canvasDelay = 1;
            title.highscoreText = Make<Text>();
            title.highscoreText.transform.parent = title.canvas.transform;
            title.clipIntro = new AudioClip();
            Make<IntroPieces>(1, 0).stopAtCenter = true;
            Make<IntroPieces>(0, -2);
        }
        else if (scene == "main")
        {
            // Prefabs are kept out of the scene, to be copied by Instantiate.
            LevelSegment[] prefabs = { Ground(10), Ground(16), Ground(30) };
            // Make adds every new object to the scene list, so the list is emptied again after
            // building the three prefabs, which stay reachable through the array and the manager.
            SceneManager.objects.Clear();
            // The ground's top is -4 + 0.5 (sprite max y) × 1 (scale y) = -3.5, the height the
            // player and the walker start at, so they begin standing on it.
            Ground(40).gameObject.tag = "LevelSegment";
            GameObject player = Make<Rigidbody2D>(-10, -3.5f).gameObject;
            player.tag = "Player";
            player.AddComponent<BoxCollider2D>();
            player.AddComponent<ShroomControllerScript>();
            GameObject pillar = Make<Animator>(12, -3.5f).gameObject;
            // Step sends OnTriggerEnter2D before it reads isTrigger, so the pillar's script can
            // make it solid in that call and stop the body at x 12.
            pillar.AddComponent<BoxCollider2D>().isTrigger = true;
            pillar.AddComponent<Pillar>();
            // This body has no collider, so Step never reports it to the pillar.
            Make<Rigidbody2D>(-15, -3.5f).gameObject.AddComponent<Turt>().walking = true;
            GameManager manager = Make<GameManager>();
            manager.player = player.transform;
            manager.segments.Add(prefabs[0]);
            manager.segments.Add(prefabs[1]);
            manager.background = prefabs[2];
            manager.label = Make<Text>();
            manager.highscoreLabel = Make<Text>();
            manager.clipStart = new AudioClip();
        }
        else
        {
            Make<Death>().clipDie = new AudioClip();
        }
        Send("Awake");
        Send("Start");
    }

    public static void Frame(string line)
    {
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // IsDefined rejects numeric words such as 7, which TryParse would accept; matching
            // ignores case.
            if (Enum.TryParse(word, true, out KeyCode key) && Enum.IsDefined(key))
            {
                Input.down.Add(key);
                Input.up.Add(key);
            }
            else
            {
                Console.Error.WriteLine("Not a key: " + word);
            }
        }
        // Scripts update, bodies move, then input is cleared, so each key counts for one frame; a
        // requested scene loads only after all of this.
        Send("Update");
        Step();
        Input.down.Clear();
        Input.up.Clear();
        if (SceneManager.loading != null)
        {
            Load(SceneManager.loading);
        }

        // A text on a canvas is shown only while its canvas is enabled.
        foreach (Text text in All<Text>())
        {
            // A text with no parent or no canvas counts as shown, since null != false is true; a
            // text that is still null is never printed, because it equals the default from shown.
            if (text.transform.parent?.GetComponent<Canvas>()?.enabled != false && shown.GetValueOrDefault(text) != text.text)
            {
                shown[text] = text.text;
                Console.WriteLine(text.text.Replace('\n', ' '));
            }
        }
    }

    public static T[] All<T>() => SceneManager.objects.Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();

    /// <summary>
    /// The list is copied first, so objects added during a message do not break the loop.
    /// </summary>
    static void Send(string message) => SceneManager.objects.ToList().ForEach(go => go.SendMessage(message));

    static T Make<T>(float x = 0, float y = 0) where T : Component, new()
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, y, 0);
        return go.AddComponent<T>();
    }

    // Art is a blank unit square; ground pieces take their width from localScale.
    static LevelSegment Ground(float width)
    {
        SpriteRenderer art = Make<SpriteRenderer>(0, -4);
        art.sprite = new Sprite();
        art.transform.localScale = new Vector3(width, 1, 1);
        return art.gameObject.AddComponent<LevelSegment>();
    }

    // Gravity, landing on level ground (backgrounds lie at z 40), and the pillars' triggers.
    static void Step()
    {
        float time = Time.deltaTime;
        foreach (Rigidbody2D rb in All<Rigidbody2D>())
        {
            Vector3 from = rb.transform.position;
            // Speed changes before position: each 0.1 s frame takes 2.5 off vertical speed, so a
            // jump at 14 rises 1.15 in its first frame.
            rb.velocity.y -= 25 * time;
            Vector3 to = new Vector3(from.x + rb.velocity.x * time, from.y + rb.velocity.y * time, 0);
            foreach (LevelSegment ground in All<LevelSegment>())
            {
                Vector3 place = ground.transform.position;
                float top = place.y + ground.GetComponent<SpriteRenderer>().sprite.bounds.max.y * ground.transform.localScale.y;
                // A body lands only when this step carries it down through a top: a body resting
                // at -3.5 falls to -3.75 and is put back at -3.5 with speed exactly 0.
                if (place.z < 40 && Math.Abs(to.x - place.x) <= ground.GetWidth() / 2 && from.y >= top && to.y <= top)
                {
                    to.y = top;
                    rb.velocity.y = 0;
                }
            }
            Collider2D collider = rb.GetComponent<Collider2D>();
            foreach (Pillar pillar in All<Pillar>())
            {
                float x = pillar.transform.position.x;
                // Fires only for a body that crosses the pillar's x moving right in this step,
                // with from.x < x <= to.x.
                if (collider != null && from.x < x && to.x >= x)
                {
                    pillar.gameObject.SendMessage("OnTriggerEnter2D", collider);
                    if (!pillar.GetComponent<BoxCollider2D>().isTrigger)
                    {
                        to.x = x;
                        rb.velocity.x = 0;
                    }
                }
            }
            rb.transform.position = to;
        }
    }
}
