using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that deals the deck on the table, shows the card box where the cardbox setting asks for
/// it, and deals anew on a reshuffle.
/// </summary>
public class ShuffleManager : MonoBehaviour
{
    public static ShuffleManager instance = null;
    public GameObject card;
    public GameObject box;
    List<GameObject> dealt = new List<GameObject>();

    /// <summary>
    /// Keeps the first instance. Any later copy destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        box.SetActive(PlayerPrefs.GetFloat("cardbox") != 0);
        deal();
    }

    /// <summary>
    /// Stacks a copy of the card for each suit 1 to 4 and each number 11 to 23, or to 24 with the
    /// joker, and enters it in GameManager.cards under "suit_number".
    /// </summary>
    void deal()
    {
        int lastNumber = PlayerPrefs.GetFloat("joker") != 0 ? 24 : 23;
        GameManager.instance.cards = new Dictionary<string, GameObject>();
        for (int seed = 1; seed <= 4; seed++)
        {
            for (int number = 11; number <= lastNumber; number++)
            {
                GameObject copy = Instantiate(card);
                copy.transform.position = transform.position + new Vector3(0, 0.01f * dealt.Count, 0);
                copy.SetActive(true);
                GameManager.instance.cards.Add(seed + "_" + number, copy);
                dealt.Add(copy);
            }
        }
        GameManager.activeCards = dealt.Count;
    }

    /// <summary>
    /// Deals again and restarts the clock from 11, so that the next press chooses anew.
    /// </summary>
    public void ReinitCards()
    {
        foreach (GameObject old in dealt)
        {
            Destroy(old);
        }
        dealt.Clear();
        deal();
        GameManager.instance.gameOver = false;
        GameManager.instance.seedAndNumberAreSetted = false;
        GameManager.instance.SetFakeSec(11);
    }
}
