/*
 * Keeps a settings screen in step with PlayerPrefs. Start reads stored values into sliders,
 * toggles and seed images that it finds by object name. The public set methods, driven by UI
 * controls, write those values back. Sliders hold hourFormat, cardbox, joker and timegap as
 * floats; table and deck are stored as strings, and deckNumber is an int handed to ToggleDeck. The
 * seed order lives in the sprites of four toggles named 1 to 4, which setSeeds swaps in pairs and
 * saves as one concatenated string.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings :MonoBehaviour
{
    /// <summary>
    /// Reads the slider at call time, so it saves whatever value the slider shows. Every setter
    /// here depends on GameObject.Find, which returns null when no active object has that name, so
    /// the chained GetComponent call then fails.
    /// </summary>
    public void setHourFormat()
    {
        float hourFormat = GameObject.Find("hourFormat").GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("hourFormat", hourFormat);
    }
    /// <summary>
    /// The string is stored as given, and Start later passes it to GameObject.Find to pick the
    /// table toggle, so it must name an object in the scene.
    /// </summary>
    public void setTable(string table)
    {
        PlayerPrefs.SetString("table", table);
    }

    public void setCardBox()
    {
        float cardbox = GameObject.Find("cardbox").GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("cardbox", cardbox);
    }

    /// <summary>
    /// Swaps the seed images of the first pair of toggles that are both on, checking pairs in the
    /// order 1-2, 3-4, 2-4, 1-3, 2-3, 4-1, then turns all four off so a new pair can be picked.
    /// With 1, 2 and 3 on, only 1 and 2 swap. With fewer than two on, nothing swaps and the toggles
    /// keep their state. The current order is saved either way.
    /// </summary>
    public void setSeeds()
    {
        Toggle seed1 = GameObject.Find("1").GetComponent<Toggle>();
        Toggle seed2 = GameObject.Find("2").GetComponent<Toggle>();
        Toggle seed3 = GameObject.Find("3").GetComponent<Toggle>();
        Toggle seed4 = GameObject.Find("4").GetComponent<Toggle>();
        if (seed1.isOn && seed2.isOn)
        {
            Sprite order1 = seed1.transform.GetChild(0).GetComponent<Image>().sprite;
            Sprite order2 = seed2.transform.GetChild(0).GetComponent<Image>().sprite;
            seed1.transform.GetChild(0).GetComponent<Image>().sprite = order2;
            seed2.transform.GetChild(0).GetComponent<Image>().sprite = order1;
            seed1.isOn = false;
            seed2.isOn = false;
            seed3.isOn = false;
            seed4.isOn = false;
        }
        else
        if (seed3.isOn && seed4.isOn)
        {
            Sprite order3 = seed3.transform.GetChild(0).GetComponent<Image>().sprite;
            Sprite order4 = seed4.transform.GetChild(0).GetComponent<Image>().sprite;
            seed3.transform.GetChild(0).GetComponent<Image>().sprite = order4;
            seed4.transform.GetChild(0).GetComponent<Image>().sprite = order3;
            seed1.isOn = false;
            seed2.isOn = false;
            seed3.isOn = false;
            seed4.isOn = false;
        }
        else
        if (seed2.isOn && seed4.isOn)
        {
            Sprite order2 = seed2.transform.GetChild(0).GetComponent<Image>().sprite;
            Sprite order4 = seed4.transform.GetChild(0).GetComponent<Image>().sprite;
            seed2.transform.GetChild(0).GetComponent<Image>().sprite = order4;
            seed4.transform.GetChild(0).GetComponent<Image>().sprite = order2;
            seed1.isOn = false;
            seed2.isOn = false;
            seed3.isOn = false;
            seed4.isOn = false;
        }
        else
        if (seed1.isOn && seed3.isOn)
        {
            Sprite order1 = seed1.transform.GetChild(0).GetComponent<Image>().sprite;
            Sprite order3 = seed3.transform.GetChild(0).GetComponent<Image>().sprite;
            seed1.transform.GetChild(0).GetComponent<Image>().sprite = order3;
            seed3.transform.GetChild(0).GetComponent<Image>().sprite = order1;
            seed1.isOn = false;
            seed2.isOn = false;
            seed3.isOn = false;
            seed4.isOn = false;
        }
        else
        if (seed2.isOn && seed3.isOn)
        {
            Sprite order2 = seed2.transform.GetChild(0).GetComponent<Image>().sprite;
            Sprite order3 = seed3.transform.GetChild(0).GetComponent<Image>().sprite;
            seed2.transform.GetChild(0).GetComponent<Image>().sprite = order3;
            seed3.transform.GetChild(0).GetComponent<Image>().sprite = order2;
            seed1.isOn = false;
            seed2.isOn = false;
            seed3.isOn = false;
            seed4.isOn = false;
        }
        else
        if (seed4.isOn && seed1.isOn)
        {
            Sprite order4 = seed4.transform.GetChild(0).GetComponent<Image>().sprite;
            Sprite order1 = seed1.transform.GetChild(0).GetComponent<Image>().sprite;
            seed4.transform.GetChild(0).GetComponent<Image>().sprite = order1;
            seed1.transform.GetChild(0).GetComponent<Image>().sprite = order4;
            seed1.isOn = false;
            seed2.isOn = false;
            seed3.isOn = false;
            seed4.isOn = false;
        }
        // Saves the four sprite names in slot order. Start reads back one character per slot, so
        // the value round-trips only while each name is a single character; for example, names 2,
        // 1, 3, 4 save as 2134.
        string seed1Value = seed1.transform.GetChild(0).GetComponent<Image>().sprite.name;
        string seed2Value = seed2.transform.GetChild(0).GetComponent<Image>().sprite.name;
        string seed3Value = seed3.transform.GetChild(0).GetComponent<Image>().sprite.name;
        string seed4Value = seed4.transform.GetChild(0).GetComponent<Image>().sprite.name;
        PlayerPrefs.SetString("seeds", seed1Value + seed2Value + seed3Value + seed4Value);
    }
    public void setDeck(string deck)
    {
        PlayerPrefs.SetString("deck", deck);
    }

    /// <summary>
    /// Index into ToggleDeck's m_toggles, read back both by ToggleDeck.Start and by Start here.
    /// </summary>
    public void setDeckNumber(int deck)
    {
        PlayerPrefs.SetInt("deckNumber", deck);
    }

    public void setTimeGap()
    {
        float timegap = GameObject.Find("timegap").GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("timegap", timegap);
    }

    public void setJoker()
    {
        float joker = GameObject.Find("joker").GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("joker", joker);
    }

    private void Start()
    {
        // Keys never saved read as 0 or an empty string, which the defaults below replace.
        GameObject.Find("hourFormat").GetComponent<Slider>().value = PlayerPrefs.GetFloat("hourFormat");
        GameObject.Find("cardbox").GetComponent<Slider>().value = PlayerPrefs.GetFloat("cardbox");
        GameObject.Find("joker").GetComponent<Slider>().value = PlayerPrefs.GetFloat("joker");
        // A stored 0, which is also what a missing key reads as, is shown as 2, so a time gap of 0
        // is never restored.
        GameObject.Find("timegap").GetComponent<Slider>().value = PlayerPrefs.GetFloat("timegap")==0 ? 2: PlayerPrefs.GetFloat("timegap");
        GameObject.Find("ToggleGroup").GetComponent<ToggleDeck>().SelectToggle(PlayerPrefs.GetInt("deckNumber"));
        string table = PlayerPrefs.GetString("table");
        if (table == string.Empty) {
            table = "dark/m_dark";
        }
        GameObject.Find(table).GetComponent<Toggle>().isOn = true;
        string seeds = PlayerPrefs.GetString("seeds");
        if (seeds == string.Empty)
        {
            seeds = "1234";
        }
        // Each slot loads the sprite named by one character of the saved string, so the default
        // 1234 gives slot n sprite n. A saved string shorter than four characters throws here.
        GameObject.Find("1").GetComponent<Toggle>().transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/seeds/"+seeds[0]);
        GameObject.Find("2").GetComponent<Toggle>().transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/seeds/"+seeds[1]);
        GameObject.Find("3").GetComponent<Toggle>().transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/seeds/"+seeds[2]);
        GameObject.Find("4").GetComponent<Toggle>().transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/seeds/"+seeds[3]);
    }
}
