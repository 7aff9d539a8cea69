/*
 * Configures one choice button from its public m_ fields when it starts, then handles its hover
 * and click events. Start applies colours, text, font size, position and size to the Image and its
 * first child Text, and enables the Button according to m_selection. Hovering swaps to the enter
 * sprite and plays optional sounds through SoundSys; clicking reports the choice to ADVsys and
 * closes the parent ChoiceWindow.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChoiceButton : MonoBehaviour
{
    ADVsys aDVsys;
    SoundSys soundSys;

    public string m_color = "";
    public string m_font_color = "";
    /// <summary>
    /// m_storage, m_target and m_exp are passed unchanged to ADVsys.ChoiceBack on click.
    /// </summary>
    public string m_storage = "";
    public string m_target = "";
    public string m_name = "";
    public string m_text = "";
    public float m_x = 0;
    public float m_y = 0;
    public float m_width = 150;
    public float m_height = 30;
    /// <summary>
    /// When null, Start fills it with the prefab's own sprite so PointerOff has a sprite to
    /// restore.
    /// </summary>
    public Sprite m_graphic = null;
    public Sprite m_enteimg = null;
    public AudioClip m_clickse = null;
    public AudioClip m_enterse = null;
    public AudioClip m_leavese = null;
    public string m_preexp = "";
    public string m_exp = "";
    public int m_size = 12;
    public bool m_cm = true;
    public bool m_selection = true;
    // Start is called before the first frame update
    void Start()
    {
        aDVsys = FindObjectOfType<ADVsys>();
        soundSys = FindObjectOfType<SoundSys>();
        Color color;
        // A colour that is absent or does not parse keeps the prefab's colour.
        if (ColorUtility.TryParseHtmlString(m_color, out color))
        {
            GetComponent<Image>().color = color;
        }
        Color fontcolor;
        if (ColorUtility.TryParseHtmlString(m_font_color, out fontcolor))
        {
            GetComponentInChildren<Text>().color = fontcolor;
        }
        GetComponentInChildren<Text>().text = m_text;
        GetComponentInChildren<Text>().fontSize = m_size;
        // m_x and m_y set the anchored offset and m_width and m_height the sizeDelta, so their
        // effect depends on the RectTransform's anchors.
        GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(m_x, m_y);
        GetComponent<Image>().rectTransform.sizeDelta = new Vector2(m_width, m_height);
        if (m_graphic != null)
        {
            GetComponent<Image>().sprite = m_graphic;
        }
        else
        {
            m_graphic = GetComponent<Image>().sprite;
        }
        GetComponent<Button>().interactable = m_selection;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PointerOn()
    {
        if(m_enteimg != null)
        {
            GetComponent<Image>().sprite = m_enteimg;
        }
        if(m_enterse != null)
        {
            StartCoroutine(soundSys.OneTime(m_enterse));
        }
    }

    public void PointerOff()
    {
        // Guarded by m_enteimg because the sprite was only swapped when a hover image exists.
        if (m_enteimg != null)
        {
            GetComponent<Image>().sprite = m_graphic;
        }
        if (m_leavese != null)
        {
            StartCoroutine(soundSys.OneTime(m_leavese));
        }
    }

    public void Click()
    {
        if(m_clickse != null)
        {
            StartCoroutine(soundSys.OneTime(m_clickse));
        }
        // The choice is reported before OffWindow destroys the window's children, this button
        // among them.
        aDVsys.ChoiceBack(m_storage, m_target, m_exp);
        transform.parent.gameObject.GetComponent<ChoiceWindow>().OffWindow();
    }
}
