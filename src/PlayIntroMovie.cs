/*
 * Plays the intro movie and its audio on this object's GUI texture. It loads the Atlantis Path
 * level when the movie stops, is within 0.02 seconds of its end, or the player presses Skip or
 * Space. The static flag it sets tells the menu to skip the intro on later plays.
 */
using UnityEngine;

public class PlayIntroMovie : MonoBehaviour {

    public Rect btnSkipRect;
    public GUIStyle BtnStyle;

    public MovieTexture MovieToPlay;
    public static bool hasIntroVideoPlayed = false;

    void Start()
    {
        guiTexture.texture = MovieToPlay;
        MovieToPlay.Play();
        GetComponent<AudioSource>().Play();
        AudioListener.volume = 1;
        hasIntroVideoPlayed = true;
    }

    void OnDestroy()
    {
        // Assigns Options.enableSound to itself when the scene is torn down.
        Options.enableSound = Options.enableSound;
    }

    void Update()
    {
        Debug.Log(MovieToPlay.duration);
          // The level time is checked as well, so the load happens even if isPlaying is still true
          // at the end of the movie.
          if (!MovieToPlay.isPlaying || Time.timeSinceLevelLoad > MovieToPlay.duration - 0.02f)
            {
                GetComponent<AudioSource>().Stop();
                Application.LoadLevel ( "Atlantis Path" );
            }
    }

    void OnGUI()
    {
         if (GUI.Button(btnSkipRect, "Skip", BtnStyle) || Event.current.keyCode == KeyCode.Space)
            {
                GetComponent<AudioSource>().Stop();
                Application.LoadLevel( "Atlantis Path" );
            }
    }
}
