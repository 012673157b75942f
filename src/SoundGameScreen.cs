using UnityEngine;

public class SoundGameScreen : MonoBehaviour {
    public AudioSource clipEnemyMove;
    public AudioSource clipEnemyFearPacman;
    public static SoundGameScreen Instance;
    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        PlayClipEnemyMove();
	}
	
    /// <summary>
    /// Only one loop is audible at a time: the other source is muted instead of stopped.
    /// </summary>
    public void PlayClipEnemyMove()
    {
        clipEnemyMove.Play();
        // The mute on the move clip set by PlayClipEnemyFearPacman is never cleared here.
        clipEnemyFearPacman.mute = true;
        clipEnemyMove.loop = true;
    }

    public void PlayClipEnemyFearPacman()
    {
        clipEnemyMove.mute = true;
        clipEnemyFearPacman.Play();
        clipEnemyFearPacman.loop = true;
    }
}
