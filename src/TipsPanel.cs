/*
 * Toast message. Show sets the text and scales the panel up from zero over 0.5 s. Update counts
 * down two seconds and then asks UIManager to remove the panel. SetTopPosition stacks panels 78
 * units apart below a 200-unit offset.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipsPanel : MonoBehaviour
{
    public Text content;
    // Start is called before the first frame update
    void Start()
    {

    }

    float closeTime = 2;
    // Update is called once per frame
    void Update()
    {
        // Once the countdown passes zero it stays there, so Close runs only once.
        if (closeTime > 0)
        {
            // Unscaled time keeps the countdown running while the game is paused or sped up.
            closeTime -= Time.unscaledDeltaTime;
            if (closeTime <= 0)
            {
                Close();
            }
        }
    }

    /*关闭面板*/
    public void Close() {
        UIManager.Ins.RemoveTips(this);
    }

    public void Show(string content) {
        this.content.text = content;
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        // SetUpdate(true) makes the tween ignore Time.timeScale, so it plays even while paused.
        transform.DOScale(1, 0.5f).SetUpdate(true);
    }
    /* 
     * 设置顶部距离位置
     * index 顶部位置序号, 序号大则位置高。
     */
    public void SetTopPosition(int index) {
        float topHeight = 78;
        // Index 0 gives y -200; index 2 gives -356.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200 - topHeight * index);
    }
}
