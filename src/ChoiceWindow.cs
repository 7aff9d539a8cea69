using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChoiceWindow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OffWindow()
    {
        // Removes every choice button and then hides the window, so it can hold the next set of
        // choices.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        gameObject.SetActive(false);
    }
}
