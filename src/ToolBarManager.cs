/*
 * Keeps one toolbar alive across scenes and, in fullscreen, raises its bar to anchored y 11 while
 * the mouse is in the top 50 pixels, otherwise holding it at y 50.
 */
using UnityEngine;

public class ToolBarManager : MonoBehaviour
{
    /// <summary>
    /// 唯一のToolBarManagerクラスを保持するstatic変数
    /// </summary>
    public static ToolBarManager toolBarManager;

    RectTransform bar;

    /// <summary>
    /// The first instance becomes the static singleton and persists across scene loads; later
    /// copies destroy themselves. The bar is child index 1, which must carry a RectTransform.
    /// </summary>
    private void Awake()
    {
        if (toolBarManager == null)
        {
            toolBarManager = this;
            DontDestroyOnLoad(this.gameObject);
            bar = transform.GetChild(1).gameObject.GetComponent<RectTransform>();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (WindowManager.windowManager.fullScreen)
        {
            // Input.mousePosition starts at the bottom-left, so this is the top band: with a
            // height of 1080, y above 1030 shows the bar.
            if(Input.mousePosition.y > Screen.height-50)
            {
                Vector2 position = bar.anchoredPosition;
                position.y = 11f;
                bar.anchoredPosition = position;
            }
            else
            {
                Vector2 position = bar.anchoredPosition;
                position.y = 50f;
                bar.anchoredPosition = position;
            }
        }
        else
        {
            Vector2 position = bar.anchoredPosition;
            position.y = 50f;
            bar.anchoredPosition = position;
        }
    }
}
