/*
 * Plays the game through the host: each test loads a scene, feeds frames of key words, and
 * inspects components found in the scene list or records in the prefs file. Load resets the scene
 * and Frame clears the input, but the prefs file and the quit flag persist, so tests that check
 * records delete the file first.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests, which share static state, run one by one.
public class GameTests
{
    /// <summary>
    /// Takes the first match in scene order, or the default when the scene has none.
    /// </summary>
    static T Find<T>() => Program.All<T>().FirstOrDefault();

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Program.Frame("");
        }
    }

    [Fact]
    public void TitleShowsTheRecordsAfterItsDelayAndSpaceStartsARun()
    {
        // The distance record is absent, so GetFloat returns 0 for it.
        File.Delete(PlayerPrefs.file);
        PlayerPrefs.SetFloat("topSpeed", 12.5f);
        Program.Load("title");
        Title title = Find<Title>();
        Assert.True(title.GetComponent<AudioSource>().isPlaying);
        // At 0.1 s per frame, 5 frames are 0.5 s and 20 frames are 2 s, on either side of the
        // canvasDelay of 1.
        Frames(5);
        Assert.False(title.canvas.enabled);
        Frames(15);
        Assert.True(title.canvas.enabled);
        Assert.Equal("Top speed: 12.5\nMax distance: 0.0M", title.highscoreText.text);

        IntroPieces[] pieces = Program.All<IntroPieces>();
        Assert.InRange(pieces[0].transform.position.x, -0.08f, 0);
        Assert.Equal(-1.6f, pieces[1].transform.position.x, 3);

        // Space requests the main scene, which Frame loads at the end of this same frame.
        Program.Frame("space");
        Assert.NotNull(Find<GameManager>());
    }

    [Fact]
    public void ARunGeneratesGroundAheadAndShowsSpeedAndDistance()
    {
        Program.Load("main");
        GameManager manager = Find<GameManager>();
        Assert.True(manager.GetComponent<AudioSource>().isPlaying);
        Frames(15);
        Assert.Equal("Speed: 10.0\nDistance: 4.0M", manager.label.text);
        Assert.InRange(manager.levelEdge - manager.player.position.x, 99, 126);

        float[] edges = { 20, -100 };
        // Skip(1) passes over the starting ground, which is built first; each later piece's near
        // edge is compared with the previous far edge in its own layer.
        foreach (LevelSegment piece in Program.All<LevelSegment>().Skip(1))
        {
            // Backgrounds (layer 1) lie edge to edge at y -4.
            int layer = piece.transform.position.z == 40 ? 1 : 0;
            Assert.Contains(piece.GetFarEdge() - piece.GetWidth() - edges[layer], new[] { 0, 4, 6, 8, 10f }.Take(layer == 1 ? 1 : 5));
            Assert.Contains(piece.transform.position.y, new[] { -4, -3, -2f }.Take(layer == 1 ? 1 : 3));
            edges[layer] = piece.GetFarEdge();
        }
    }

    [Fact]
    public void AFallEndsTheRunAndKeepsTheLargerRecords()
    {
        File.Delete(PlayerPrefs.file);
        foreach (float distance in new float[] { 50, 80 })
        {
            Program.Load("main");
            Program.Frame("");
            // The player is moved far below every ground top, so the next frame ends the run.
            Find<GameManager>().player.position = new Vector3(distance, -20, 0);
            Program.Frame("");
            Assert.NotNull(Find<Death>());
            Assert.Equal(distance, PlayerPrefs.GetFloat("topDistance"));
            // The first run sets the speed record; the second, slower than 99, leaves it.
            Assert.Equal(distance == 50 ? 10 : 99, PlayerPrefs.GetFloat("topSpeed"));
            PlayerPrefs.SetFloat("topSpeed", 99);
        }
    }

    [Fact]
    public void PlayerDashesAndJumpsFromTheGroundOnly()
    {
        Program.Load("main");
        ShroomControllerScript shroom = Find<ShroomControllerScript>();
        Rigidbody2D body = shroom.GetComponent<Rigidbody2D>();
        // The first press leaves the ground at 14, and gravity takes that to 11.5 in the same
        // frame; the second press comes in mid-air and only gravity acts, giving 9.
        Program.Frame("space");
        float rising = body.velocity.y;
        Assert.True(rising > 0);
        Program.Frame("space");
        Assert.True(body.velocity.y < rising);

        Program.Frame("x");
        Assert.True(shroom.isDashing);
        Assert.Equal(shroom.startSpeed + shroom.dashSpeed, body.velocity.x);
        Assert.Equal(body.velocity.x, shroom.highestSpeed);
        // The extra frame allows for a float remainder in the countdown.
        Frames((int)(shroom.dashTime / Time.deltaTime) + 1);
        Assert.False(shroom.isDashing);
    }

    [Fact]
    public void PillarLetsADashThroughAndStopsARunner()
    {
        foreach (bool dash in new[] { true, false })
        {
            Program.Load("main");
            Transform pillar = Find<Pillar>().transform;
            Transform player = Find<ShroomControllerScript>().transform;
            // At 1 unit per frame the player reaches x 10; a dash then moves it 10 → 11.5 → 13
            // while the dash lasts, and the runner goes 10 → 11 → 12, both crossing the pillar at
            // 12.
            Frames(20);
            Program.Frame(dash ? "x" : "");
            Frames(3);
            Assert.Equal(dash, pillar.GetComponent<Animator>().GetBool("dashed"));
            Assert.Equal(dash, player.position.x > pillar.position.x);
            Assert.Equal(!dash, Find<Death>() != null);
        }
    }

    [Fact]
    public void TurtWalksRight()
    {
        Program.Load("main");
        Frames(2);
        Assert.Equal(-14.9f, Find<Turt>().transform.position.x, 4);
    }

    [Fact]
    public void DeathPlaysItsSoundRestartsOnSpaceAndQuitsOnEscapeRelease()
    {
        Program.Load("death");
        Assert.True(Find<Death>().GetComponent<AudioSource>().isPlaying);
        // Escape goes into the down set only, so this frame sees a press without a release.
        Input.down.Add(KeyCode.Escape);
        Program.Frame("");
        Assert.False(Application.quit);
        Program.Frame("escape");
        Assert.True(Application.quit);
        // Frame never checks the quit flag, so this frame still runs and restarts.
        Program.Frame("space");
        Assert.NotNull(Find<GameManager>());
    }
}
