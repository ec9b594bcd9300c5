/*
 * Moves a box object with the mouse and throws it on release with physics. Start gives it the
 * deck's box texture, and a repeating call keeps startPos as a recent position. The drag handlers
 * move it under the cursor with x fixed at 0 and z no greater than -0.143, and Update clamps z
 * again after physics moves it. Touching a DropZone fades it out and destroys it without changing
 * the card count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DragBox : MonoBehaviour
{
    [SerializeField]
    bool releasedOnDropZone = false;
    bool releasedOnTestAnimationZone = false;
    public float distance = 10;
    public float speedFactor = 1;
    Rigidbody rigidBody;
    public Vector3 screenSpace;
    public Vector3 offset;
    Renderer renderer;
    public float clickDelta = 0.15f;
    Vector3 startPos;
    Vector3 endPos;
    private Vector3 direction;
    bool isDragging = false;
    private Vector3 previous;
    private float velocity;
    bool click = false;
    float clickTime;
    int clickCount = 0;

    Material _myMaterial;
    Coroutine _currentFade;

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<Renderer>();
        rigidBody = GetComponent<Rigidbody>();
        // With no deck preference the default box texture is used; otherwise a deck value "a/b"
        // loads Textures/a/bBox.
        string deckInPlayerPrefs = PlayerPrefs.GetString("deck");
        if (deckInPlayerPrefs == string.Empty)
        {

            string textureName = "Textures/bycicle/bycicleRossoBox";
            Texture2D cardTexture = Resources.Load<Texture2D>(textureName);
            renderer = gameObject.GetComponent<Renderer>();
            renderer.material.mainTexture = cardTexture;
        }
        else
        {
            string textureName = "Textures/" + deckInPlayerPrefs + "Box";
            Texture2D cardTexture = Resources.Load<Texture2D>(textureName);
            renderer = gameObject.GetComponent<Renderer>();
            renderer.material.mainTexture = cardTexture;
        }


        //commencer l'invocation

        InvokeRepeating("updateMousePosition", 0f, .3f);
    }
    /// <summary>
    /// This runs every 0.3 s and on each press, so the throw direction is measured from a position
    /// at most 0.3 s old.
    /// </summary>
    void updateMousePosition()
    {
        startPos = gameObject.transform.position;
    }
    /// <summary>
    /// Switches to the Standard shader's fade blending and the transparent queue so the alpha tween
    /// is visible.
    /// </summary>
    public void setToTransparent()
    {
        foreach (var material in gameObject.GetComponent<Renderer>().materials)
        {
            material.SetFloat("_Mode", 2);
            material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            material.SetInt("_ZWrite", 0);
            material.DisableKeyword("_ALPHATEST_ON");
            material.EnableKeyword("_ALPHABLEND_ON");
            material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
        }
    }
    /// <summary>
    /// Unlike a card, a press here only records the grab offset; there is no double-click reveal.
    /// </summary>
    void OnMouseDown()
    {
        //Recuperer la derniere position
        updateMousePosition();
        clickCount++;
        RaycastHit hit;
        GameObject gameObj = GetClickedObject(out hit);
        if (gameObject == gameObj)
        {
            screenSpace = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
        }

    }

    void OnMouseDrag()
    {
        if (Time.time > clickTime + .02)
        {
            // The cursor is projected at the box's depth from the press, then x is pinned to 0 and
            // z is capped at -0.143, so a cursor giving z = 0.2 places the box at z = -0.143.
            Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
            cursorPosition.x = 0;
            if (cursorPosition.z > -0.143f)
            {
                cursorPosition.z = -0.143f;
            }
            transform.position = cursorPosition;

        }
    }

    private void FixedUpdate()
    {
        // check if moving up
        Vector3 velocityVector = rigidBody.velocity;
        // Upward velocity is zeroed on each physics step so a throw never lifts the box.
        if (velocityVector.y > 0)
        {
            velocityVector.y = 0;
            rigidBody.velocity = velocityVector;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Speed over the last frame in world units per second, used as the throw strength on
        // release.
        velocity = (transform.position - previous).magnitude / Time.deltaTime;
        previous = transform.position;
        // Once physics pushes the box to a z of -0.143 or more, it is snapped back to that limit
        // and all linear and angular motion stops.
        if(transform.position.z >= -0.143f)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -0.143f);
            rigidBody.velocity = Vector3.zero;
            rigidBody.angularVelocity = Vector3.zero;
        }
        if (click && Time.time > clickTime + clickDelta)
        {
            click = false;
            clickCount = 0;
            isDragging = true;
        }
    }

    /// <summary>
    /// Release applies an impulse of velocity times speedFactor along the normalized move from
    /// startPos.
    /// </summary>
    void OnMouseUpAsButton()
    {
        rigidBody.isKinematic = false;
        rigidBody.mass = 0.5f;
        isDragging = false;
        endPos = gameObject.transform.position;
        direction = endPos - startPos;
        direction.Normalize();
        rigidBody.AddForce((direction) * velocity * speedFactor, ForceMode.Impulse);
    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "DropZone")
        {
            setToTransparent();

            // After the one-second fade, iTween calls onFadeComplete, which only destroys the box,
            // so activeCards is unchanged.
            iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 1.0f, "oncomplete", "onFadeComplete", "oncompleteparams", gameObject));
        }

    }
    private void onFadeComplete(GameObject gameObject)
    {
        Destroy(gameObject);
    }
    public void checkIfReleasedOnDropZone()
    {
        if (releasedOnDropZone)
        {
            GameManager.activeCards--;
            GameManager.checkCardNumbers();
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Returns the object under the mouse ray, or null if the ray hits nothing.
    /// </summary>
    GameObject GetClickedObject(out RaycastHit hit)
    {
        GameObject target = null;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray.origin, ray.direction * 10, out hit))
        {
            //when you click on the scene
            target = hit.collider.gameObject;

        }

        return target;
    }
}
