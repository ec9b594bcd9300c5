/*
 * Sets up a horizontal strip of screen-sized pages. Each grid cell takes the full screen size,
 * this RectTransform is widened to numberOfImages screen widths, and setup adds that many active
 * copies of defaultImage under holder.
 */
using UnityEngine;
using UnityEngine.UI;

public class fullScreenSlider : MonoBehaviour
{

    public CanvasScaler mainCanvas;

    public GridLayoutGroup gridLayout;
    public int numberOfImages;
    public GameObject defaultImage;
    public GameObject holder;

    // Use this for initialization
    void Start()
    {
        gridLayout.cellSize = new Vector2(Screen.width, Screen.height);
        RectTransform mRectTransform = GetComponent<RectTransform>();
        mRectTransform.sizeDelta = new Vector2(Screen.width * numberOfImages, 0);
        setup();
    }

    void setup()
    {

        for (int i = 0; i < numberOfImages; i++)
        {

            GameObject image = Instantiate(defaultImage);
            image.SetActive(true);
            image.transform.parent = holder.transform;

        }

    }
}
