using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the scroll positions of the save list (PlayerPrefs SAVEPos) and the load list (LOADPos)
/// for the ScrollRect beside it.
/// </summary>
public class ScrollCon : MonoBehaviour
{
    public bool played;

    public void UpdatePos()
    {
        SetPos("SAVEPos");
    }

    public void UpdateLoadPos()
    {
        SetPos("LOADPos");
    }

    public void savePos()
    {
        PlayerPrefs.SetFloat("SAVEPos", GetComponent<ScrollRect>().content.anchoredPosition.y);
    }

    public void loadPos()
    {
        PlayerPrefs.SetFloat("LOADPos", GetComponent<ScrollRect>().content.anchoredPosition.y);
    }

    private void SetPos(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            RectTransform content = GetComponent<ScrollRect>().content;
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, PlayerPrefs.GetFloat(key));
        }
    }
}
