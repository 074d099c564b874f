/*
 * Pause icon: each frame it shows puse while UIManager reports paused and run otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuseButton : MonoBehaviour
{
    Image image;
    public Sprite run;
    public Sprite puse;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        image.sprite = UIManager.Ins.isPaused ? puse : run;
    }
}
