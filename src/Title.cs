/*
 * Runs the title screen: plays an intro clip, shows stored best speed and distance (0 when unset),
 * and loads the main scene on Space or joystick button 0. The canvas starts hidden, and Update
 * adds up elapsed time, enabling it once more than canvasDelay seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    public Canvas canvas;

    private float timeProgressed;
    /// <summary>
    /// Whole seconds; 0 shows the canvas on the first frame with positive frame time.
    /// </summary>
    public int canvasDelay = 0;
    public Text highscoreText;
    private float topSpeed;
    private float topDistance;
    public AudioClip clipIntro;

    private AudioSource soundIntro;


    // Start is called before the first frame update
    void Start()
    {
        canvas.enabled = false;

        soundIntro = gameObject.AddComponent<AudioSource>();
        soundIntro.clip = clipIntro;
        soundIntro.Play();

        topSpeed = !PlayerPrefs.HasKey("topSpeed") ? 0 : PlayerPrefs.GetFloat("topSpeed");
        topDistance = !PlayerPrefs.HasKey("topDistance") ? 0 : PlayerPrefs.GetFloat("topDistance");
        highscoreText.text = "Top speed: " + topSpeed.ToString("0.0") + "\nMax distance: " + topDistance.ToString("0.0") + "M";
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            SceneManager.LoadScene("main");
        }

        timeProgressed += Time.deltaTime;

        if (timeProgressed > canvasDelay)
        {
            canvas.enabled = true;
        }
    }

    

}
