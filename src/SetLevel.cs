using UnityEngine;

public class SetLevel : MonoBehaviour {

    public int level;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        Application.LoadLevel("Game");
        // mapLevel is indexed from zero, while level numbers on the buttons start at one.
        GameContext.curLevelMap = level-1;
        GameContext.resetPlayer();
        BackgroundMusic.Instance.MuteMusic();
    }
}
