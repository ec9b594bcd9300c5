/*
 * Builds a horizontal strip of fixed 480 by 260 cells. This RectTransform is widened to 480 times
 * numberOfImages, and setup adds that many active copies of defaultImage under holder; with 3
 * images the width is 1440.
 */
using UnityEngine;
using UnityEngine.UI;

public class fullWidthSlider : MonoBehaviour
{

    public CanvasScaler mainCanvas;

    public GridLayoutGroup gridLayout;
    public int numberOfImages;
    public GameObject defaultImage;
    public GameObject holder;

	// Use this for initialization
	void Start () {
        gridLayout.cellSize = new Vector2(480, 260);
        RectTransform mRectTransform = GetComponent<RectTransform>();
        mRectTransform.sizeDelta = new Vector2(480 * numberOfImages, 0);
        setup();
    }

    void setup() {

        for (int i = 0; i < numberOfImages; i++) {

            GameObject image = Instantiate(defaultImage);
            image.SetActive(true);
            image.transform.parent = holder.transform;


        }

       

    }


}
