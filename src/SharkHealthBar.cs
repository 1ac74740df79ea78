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
        // TimeOver is called once: the fail dialogue it shows stays until the scene is loaded again.
        if (Bar.fillAmount <= 0f && !UIHandlerScript.GameFailDialogue.activeSelf)
        {            
            UIHandlerScript.TimeOver();
        }
    }
}
