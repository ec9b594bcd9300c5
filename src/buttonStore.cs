/*
 * Picks the button's sprite at start: myFirstImage on Android and mySecondImage on every other
 * platform, shown by the Image on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonStore : MonoBehaviour
{
    Image myImageComponent;
    public Sprite myFirstImage;
    public Sprite mySecondImage;

    private void Start()
    {
        myImageComponent = GetComponent<Image>();
        if (Application.platform == RuntimePlatform.Android)
        {
            myImageComponent.sprite = myFirstImage;
        }
        else
        {
            myImageComponent.sprite = mySecondImage;
        }
    }
   
}
