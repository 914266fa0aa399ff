/*
 * Builds an endless side-scrolling level ahead of the player, shows speed and distance, and ends
 * the run. Awake finds the farthest right edge among scene objects tagged LevelSegment, plays a
 * start clip, and shows stored best scores. Update appends a random platform segment whenever the
 * player comes within 100 units of levelEdge, and a background piece likewise for bgEdge,
 * parenting both to one holder object. Falling below y -10 or horizontal speed under 0.1 calls
 * EndGame, which saves the best scores and loads the death scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public LevelSegment background;
    public Transform player;
    public List<LevelSegment> segments = new List<LevelSegment>();
    /// <summary>
    /// Starting at -100 lets the Mathf.Max scan in Awake work with no tagged segments; the first
    /// spawn then begins at x -100.
    /// </summary>
    public float levelEdge = -100;
    public float bgEdge = -100;
    public float bg2Edge = -100;
    private float topSpeed;
    private float topDistance;
    private Transform segmentHolder;
    public Text label;
    public Text highscoreLabel;
    public AudioClip clipStart;

    private AudioSource soundStart;

    void Awake()
    {
        segmentHolder = new GameObject("SegmentHolder").transform;
        GameObject[] segArray = GameObject.FindGameObjectsWithTag("LevelSegment");
        foreach (GameObject go in segArray)
        {
            LevelSegment segment = go.GetComponent<LevelSegment>();
            // Assumes every tagged object has a LevelSegment component.
            levelEdge = Mathf.Max(levelEdge, segment.GetFarEdge());
        }

        soundStart = gameObject.AddComponent<AudioSource>();
        soundStart.clip = clipStart;
        soundStart.Play();

        // An unset key reads as 0, so first-time players see zeros.
        topSpeed = !PlayerPrefs.HasKey("topSpeed") ? 0 : PlayerPrefs.GetFloat("topSpeed");
        topDistance = !PlayerPrefs.HasKey("topDistance") ? 0 : PlayerPrefs.GetFloat("topDistance");
        highscoreLabel.text = "Top speed: " + topSpeed.ToString("0.0") + "\nMax distance: " + topDistance.ToString("0.0") + "M";
    }

    // Update is called once per frame
    void Update()
    {
        // Only one segment is added per frame, so a large gap is filled over several frames.
        if (player.position.x > levelEdge - 100)
        {
            AppendSegment();
        }

        if (player.position.x > bgEdge - 100)
        {
            AppendBackground();
        }

        Rigidbody2D playerRigidbody = player.GetComponent<Rigidbody2D>();
        label.text = "Speed: " + playerRigidbody.velocity.x.ToString("0.0") + "\nDistance: " + player.position.x.ToString("0.0") + "M";

        if (player.position.y < -10)
        {
            EndGame();
        }

        // A stalled player ends the run as surely as falling does.
        if (playerRigidbody.velocity.x < 0.1)
        {
            EndGame();
        }
    }

    void AppendSegment()
    {
        int pieceIndex = Random.Range(0, segments.Count);
        LevelSegment prefab = segments[pieceIndex];
        // The chosen offset is the horizontal gap left after the previous segment's edge.
        int[] xOffsets = new int[]{0, 4, 6, 8, 10};
        int xOffset = xOffsets[Random.Range(0, xOffsets.Length)];

        LevelSegment currentPiece = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        // Example: levelEdge 20, width 8, offset 6 gives centre x 30; integer Random.Range
        // excludes 3, so y is -4, -3 or -2.
        currentPiece.transform.position = new Vector3(levelEdge + currentPiece.GetWidth() / 2 + xOffset, -4 + Random.Range(0, 3), 0);
        currentPiece.transform.parent = segmentHolder;

        // With a centred sprite pivot, the far edge here is 34.
        levelEdge = currentPiece.GetFarEdge();
    }

    void AppendBackground()
    {
        LevelSegment bgPiece = Object.Instantiate(background, Vector3.zero, Quaternion.identity);
        // Depth 40 separates the background from the platforms; pieces sit edge to edge with no
        // gap.
        bgPiece.transform.position = new Vector3(bgEdge + bgPiece.GetWidth() / 2, -4, 40);
        bgPiece.transform.parent = segmentHolder;
        bgEdge = bgPiece.GetFarEdge();
    }

    void EndGame()
    {
        ShroomControllerScript playerScript = player.GetComponent<ShroomControllerScript>();
        UpdateHighscore(player.position.x, playerScript.highestSpeed);
        SceneManager.LoadScene("death");
    }

    /// <summary>
    /// Each stat keeps the larger of the stored and new value; the first run stores it directly.
    /// </summary>
    void UpdateHighscore(float distance, float speed)
    {
        if (PlayerPrefs.HasKey("topDistance"))
        {
            float oldTop = PlayerPrefs.GetFloat("topDistance");
            PlayerPrefs.SetFloat("topDistance", Mathf.Max(distance, oldTop));
        }
        else
        {
            PlayerPrefs.SetFloat("topDistance", distance);
        }


        if (PlayerPrefs.HasKey("topSpeed"))
        {
            float oldTop = PlayerPrefs.GetFloat("topSpeed");
            PlayerPrefs.SetFloat("topSpeed", Mathf.Max(speed, oldTop));
        }
        else
        {
            PlayerPrefs.SetFloat("topSpeed", speed);
        }
    }

}
