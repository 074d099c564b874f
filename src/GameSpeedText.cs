/*
 * Label that shows UIManager's game speed each frame, for example "X 2".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSpeedText : MonoBehaviour
{

    private Text text;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        text.text = "X " + UIManager.Ins.gameSpeed.ToString();
    }
}
