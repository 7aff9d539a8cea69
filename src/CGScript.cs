using UnityEngine;

public class CGScript : MonoBehaviour
{
    // Start is called before the first frame update
    staticUIsystem staticUIsystem_;
    void Start()
    {
        staticUIsystem_ = FindObjectOfType<staticUIsystem>();
    }



    public void Click()
    {
        // staticUIsystem_ is looked up once at Start and reused for every click.
        staticUIsystem_.ClickCG();
        
    }
}
