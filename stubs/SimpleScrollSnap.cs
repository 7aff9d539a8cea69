// Stand-in for the SimpleScrollSnap Unity asset: the panels are the children of its content, and
// the panel it is on is the one shown (the others are hidden). Nothing scrolls.
using UnityEngine;

namespace DanielLochner.Assets.SimpleScrollSnap
{
    public class SimpleScrollSnap : MonoBehaviour
    {
        public RectTransform content;
        public int CurrentPanel { get; private set; }

        public void Setup() => GoToPanel(0);

        public void GoToPanel(int panelNumber)
        {
            CurrentPanel = panelNumber;
            for (int i = 0; i < content.childCount; i++) content.GetChild(i).gameObject.SetActive(i == panelNumber);
        }

        public int GetNearestPanel() => CurrentPanel;

        public void RemoveFromFront()
        {
            if (content.childCount > 0) DestroyImmediate(content.GetChild(0).gameObject);
        }
    }
}
