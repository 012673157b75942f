/*
 * Stretches the sprite to fill the main orthographic camera's view exactly, ignoring aspect ratio,
 * once in Start and whenever Resize is called.
 */
using UnityEngine;

public class ScaleBG : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        Resize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Resize()
    {
        var spr = GetComponent<SpriteRenderer>();
        if (spr == null) return;

        transform.localScale = new Vector3(1, 1, 1);

        float width = spr.sprite.bounds.size.x;
        float height = spr.sprite.bounds.size.y;

        float worldScreenHeight = Camera.main.orthographicSize * 2;
        // Width follows from height and screen aspect; size 5 at 1920x1080 gives height 10 and
        // width about 17.78.
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        Vector3 theScale = transform.localScale;
        theScale.x = worldScreenWidth / width;
        transform.localScale = theScale;

        theScale = transform.localScale;
        theScale.y = worldScreenHeight / height;
        transform.localScale = theScale;
    }
}
