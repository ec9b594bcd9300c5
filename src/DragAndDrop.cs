/*
 * Lets the player drag a card with the mouse, throw it on release and reveal it with a double
 * click. The mouse callbacks track presses and move the card under the cursor. Update turns a lone
 * press into a drag once clickDelta passes. Release applies an impulse measured from a recent
 * start position. A reveal reads the seed and number from GameManager.instance, loads face and
 * back textures from Resources and removes the shown key from the shared cards dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DragAndDrop : MonoBehaviour
{
    [SerializeField]
    bool releasedOnDropZone = false;
    bool releasedOnTestAnimationZone = false;
    Animator animator;
    public float distance = 10;
    public float speedFactor = 1;
    Rigidbody rigidBody;
    public Vector3 screenSpace;
    public Vector3 offset;
    Renderer renderer;
    public GameObject meeple;
    public float clickDelta = 0.15f;
    Vector3 startPos;
    Vector3 lockStartPos;
    Vector3 endPos;
    private Vector3 direction;
    bool isDragging = false;
    private Vector3 previous;
    private float velocity;
    bool click = false;
    float clickTime;
    int clickCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        // The first child carries the Animator and the two-material Renderer that show the card
        // faces, and Start expects that child to exist.
        meeple = gameObject.transform.GetChild(0).gameObject;
        animator = meeple.GetComponent<Animator>();
        animator.enabled = false;
        rigidBody = GetComponent<Rigidbody>();
        //commencer l'invocation

        InvokeRepeating("updateMousePosition", 0f, .3f);
    }
    /// <summary>
    /// This runs every 0.3 s from Start and again at each press, so startPos is the card's position
    /// from at most 0.3 s earlier and is the origin of the throw direction.
    /// </summary>
    void updateMousePosition()
    {
        startPos = gameObject.transform.position;
    }
    public void disableAnimator()
    {
        animator.enabled = false;
    }
    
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
        // A reveal needs a second press within clickDelta of the first on a card not yet revealed;
        // any other press opens a new click window.
        if (clickCount == 2 && Time.time <= (clickTime + clickDelta) && gameObject.GetComponent<Card>().Revealed == false)
        {
            animator.enabled = true;
            gameObject.GetComponent<Card>().Revealed = true;
            animator.SetTrigger("Go");
			startPos = lockStartPos;
            int seed = GameManager.instance.GetSeed();
			int number = GameManager.instance.GetNumber();
			// While gameOver is false, a reveal shows the card picked by GameManager's seed and
			// number and then sets gameOver; after that, each reveal shows a random card still in
			// the dictionary.
			if (GameManager.instance.gameOver == false)
			{
				// An empty deck preference falls back to the default deck string; the part before
				// the slash names the texture folder and the part after it names the back texture.
				string textureName = string.Empty;
				if (PlayerPrefs.GetString("deck") == string.Empty)
				{
					textureName = "bycicle/bycicleRosso";
				}
				else
				{
					textureName = PlayerPrefs.GetString("deck");
				}
				// For a deck value "a/b", seed 3 and number 12, the face path is Textures/a/3_12
				// and the back path is Textures/a/b.
				string cardTexturePath = "Textures/" + textureName.Split('/')[0] + "/" + seed + "_" + number;
				string backTexturePath = "Textures/" + textureName.Split('/')[0] + "/" + textureName.Split('/')[1];
				Texture2D cardTexture = Resources.Load<Texture2D>(cardTexturePath);
				Texture2D backTexture = Resources.Load<Texture2D>(backTexturePath);
				renderer = gameObject.transform.GetChild(0).gameObject.GetComponent<Renderer>();
				renderer.materials[0].mainTexture = cardTexture;
				renderer.materials[1].mainTexture = backTexture;
				GameManager.instance.cards.Remove(seed + "_" + number);
				GameManager.instance.gameOver = true;
			}
            else
            {
				// Random.Range with integers excludes its upper bound, so with 5 remaining cards
				// this picks a 1-based position from 1 to 5, counted in the dictionary's
				// enumeration order.
				int randomPosition = Random.Range(1, GameManager.instance.cards.Count + 1);
				int i = 0;
				string finalKey = string.Empty;
				foreach (KeyValuePair<string, GameObject> item in GameManager.instance.cards)
				{
					i++;
					if (i == randomPosition)
					{
						string textureName = string.Empty;
						if (PlayerPrefs.GetString("deck") == string.Empty)
						{
							textureName = "bycicle/bycicleRosso";
						}
						else
						{
							textureName = PlayerPrefs.GetString("deck");
						}
						string cardTexturePath = "Textures/" + textureName.Split('/')[0] +"/"+ item.Key;
						string backTexturePath = "Textures/" + textureName.Split('/')[0] + "/" + textureName.Split('/')[1];
						Texture2D cardTexture = Resources.Load<Texture2D>(cardTexturePath);
						Texture2D backTexture = Resources.Load<Texture2D>(backTexturePath);
						renderer = gameObject.transform.GetChild(0).gameObject.GetComponent<Renderer>();
						renderer.materials[0].mainTexture = cardTexture;
						renderer.materials[1].mainTexture = backTexture;
						finalKey = item.Key;
						animator.SetTrigger("Go");
					}
				}
				// Removal waits until the loop ends because changing a dictionary while
				// enumerating it throws.
				GameManager.instance.cards.Remove(finalKey);
			} 
			
		
		
            click = false;
            clickCount = 0;
        }
        else
        {
            // A first press records its time, and Update turns it into a drag once clickDelta
            // passes without a second press.
            click = true;
            clickTime = Time.time;
        }
    }

    void OnMouseDrag()
    {
        if (Time.time > clickTime + .02)
        {
            // The depth is 0.1 closer to the camera than the depth stored at the press, so the
            // card is drawn slightly nearer while it is held.
            Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z-0.1f);
            Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
            transform.position = cursorPosition;

        }
    }

    private void FixedUpdate()
    {
        // check if moving up
        Vector3 velocityVector = rigidBody.velocity;
        // Any upward velocity is zeroed on each physics step, so a thrown card slides or falls but
        // never rises.
        if (velocityVector.y > 0)
        {
            velocityVector.y = 0;
            rigidBody.velocity = velocityVector;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Speed in world units per second from the last frame's motion; moving 0.2 units in a 0.02
        // s frame gives 10.
        velocity = (transform.position - previous).magnitude / Time.deltaTime;
        previous = transform.position;
        
        // Once clickDelta passes after a single press, the press becomes a drag and its position
        // is saved as the throw origin.
        if (click && Time.time > clickTime + clickDelta)
        {
            startPos = gameObject.transform.position;
            lockStartPos = startPos;
            click = false;
            clickCount = 0;
            isDragging = true;
        }
    }

    void OnMouseUpAsButton()
    {
        // The drop-zone checks run first, then the impulse is velocity times speedFactor along the
        // normalized move from startPos; with velocity 10 and speedFactor 1 the impulse is 10.
        rigidBody.isKinematic = false;
        rigidBody.mass = 0.5f;
        isDragging = false;
        checkIfReleasedOnDropZone();
        checkIfReleasedOnTestAnimationZone();
        endPos = gameObject.transform.position;
        direction = endPos - startPos;
        direction.Normalize();
        rigidBody.AddForce((direction) * velocity * speedFactor, ForceMode.Impulse);  

    }

    /// <summary>
    /// Switches every material to the Standard shader's fade blending and the transparent queue so
    /// the alpha tween is visible.
    /// </summary>
    public void setToTransparent()
    {
        foreach (Material item in gameObject.transform.GetChild(0).gameObject.GetComponent<Renderer>().materials)
        {
            item.SetFloat("_Mode", 2);
            item.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            item.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            item.SetInt("_ZWrite", 0);
            item.DisableKeyword("_ALPHATEST_ON");
            item.EnableKeyword("_ALPHABLEND_ON");
            item.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            item.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
        }
    }
    void OnTriggerStay(Collider collider)
    {
        if (collider.tag == "DropZone")
        {
            releasedOnDropZone = true;
        }
        if (collider.tag == "TestAnimation")
        {
            releasedOnTestAnimationZone = true;
        }
    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "DropZone")
        {
            setToTransparent();
            // iTween fades alpha to 0 over one second and then calls onFadeComplete with this
            // object.
            iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 1.0f, "oncomplete", "onFadeComplete", "oncompleteparams", gameObject));
        }
    }

    /// <summary>
    /// This receives this object through oncompleteparams. The faded card leaves the count of active
    /// cards.
    /// </summary>
    private void onFadeComplete(GameObject gameObject)
    {
        GameManager.activeCards--;
        GameManager.checkCardNumbers();
        Destroy(gameObject);
    }

    /// <summary>
    /// Removes the card at once if it was released inside a DropZone trigger, and lets GameManager
    /// show the reload button when none remain.
    /// </summary>
    public void checkIfReleasedOnDropZone()
    {
        if (releasedOnDropZone)
        {
            GameManager.activeCards--;
            GameManager.checkCardNumbers();
            Destroy(this.gameObject);
        }
    }

    public void checkIfReleasedOnTestAnimationZone()
    {
        if (releasedOnTestAnimationZone)
        {
            animator.SetTrigger("Go");
        }
    }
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
