/*
 * Switches between two looping enemy sound sources by muting one and playing the other; Awake
 * points Instance at the newest object, and Start begins with the movement loop.
 */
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
	
    public void PlayClipEnemyMove()
    {
        clipEnemyMove.mute = false;
        clipEnemyMove.Play();
        clipEnemyFearPacman.mute = true;
        clipEnemyMove.loop = true;
    }

    public void PlayClipEnemyFearPacman()
    {
        clipEnemyMove.mute = true;
        clipEnemyFearPacman.mute = false;
        clipEnemyFearPacman.Play();
        clipEnemyFearPacman.loop = true;
    }
}
