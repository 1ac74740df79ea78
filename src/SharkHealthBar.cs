using UnityEngine;
using UnityEngine.UI;
public class SharkHealthBar : MonoBehaviour {

    public UIHandler UIHandlerScript;
    private Image Bar;
    void Start () {
        Bar = gameObject.GetComponent<Image>();
    }

    public void SetHealthValue(float Percentage)
    {
        Bar.fillAmount = Percentage;
    }
    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so TimeOver repeats each frame while the bar stays empty.
        if (Bar.fillAmount <= 0f)
        {            
            UIHandlerScript.TimeOver();
        }
    }
}
