using UnityEngine;

public class animationBackground : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    // Tweens this object to (2, 0) over two seconds, once at start.
    iTween.MoveTo(gameObject, new Vector2(2f, 0f), 2);

	}
}
