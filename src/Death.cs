using UnityEngine;
using UnityEngine.SceneManagement;

public class Death : MonoBehaviour
{
    public AudioClip clipDie;

    private AudioSource soundDie;

    // Start is called before the first frame update
    void Start()
    {
        soundDie = gameObject.AddComponent<AudioSource>();
        soundDie.clip = clipDie;
        soundDie.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Space or the first joystick button starts a new run by reloading the main scene; Escape
        // quits only on key release.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            SceneManager.LoadScene("main");
        }
        
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
