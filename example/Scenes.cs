// The scenes that the scripts load, built in code as Unity would load them: the objects with the
// names, tags and links the scripts look up, and each control wired to its script as a scene's
// inspector would. The table lies under a camera looking straight down: 192 screen pixels a unit,
// the deck at the centre of the 1080×1920 screen, the DropZone below it and TestAnimation above.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Each name is the one a script passes to LoadScene, and its builder runs anew on every
        // load of that name.
        Add("IntroScene", Intro);
        Add("GameScene", Game);
        Add("CustomizeBis", Customize);
        Add("Secret", Secret);
        Add("OtherApp", OtherApp);
    }

    static void Add(string name, Action build)
    {
        // The wrapper prints "scene NAME" before building, so the output marks each load.
        SceneManager.Register(name, () =>
        {
            Console.WriteLine("scene " + name);
            build();
        });
    }

    static void Intro()
    {
        // Each scene gets its own Navigator, because the buttons' listeners are its methods.
        Navigator navigator = AddNavigator();
        AddButton("Play", navigator.startgame);
        AddButton("Customize", navigator.customize);
        AddButton("Secret", navigator.secret);
        AddButton("OtherApp", navigator.otherapp);
        new GameObject("Background").AddComponent<animationBackground>();
    }

    static void Secret()
    {
        Navigator navigator = AddNavigator();
        AddButton("Guide", navigator.linkGuide);
        AddButton("Pdf", navigator.link);
        AddButton("Channel", navigator.linkChris);
        AddButton("Back", navigator.backintro);
    }

    static void OtherApp()
    {
        Navigator navigator = AddNavigator();
        AddButton("Back", navigator.backintro);
        GameObject store = AddButton("Store", navigator.link2);
        store.AddComponent<Image>();
        buttonStore badge = store.AddComponent<buttonStore>();
        // Named so that show, which prints an Image's sprite name, tells the two badges apart.
        badge.myFirstImage = new Sprite { name = "GooglePlayBadge" };
        badge.mySecondImage = new Sprite { name = "AppStoreBadge" };
        // AddPages gives the holder its grid and an inactive first child, which the slider's
        // fields then point to.
        GameObject fullScreen = AddPages("FullScreen");
        fullScreenSlider fullScreenPages = fullScreen.AddComponent<fullScreenSlider>();
        fullScreenPages.gridLayout = fullScreen.GetComponent<GridLayoutGroup>();
        fullScreenPages.holder = fullScreen;
        fullScreenPages.defaultImage = fullScreen.transform.GetChild(0).gameObject;
        fullScreenPages.numberOfImages = 3;
        GameObject fullWidth = AddPages("FullWidth");
        fullWidthSlider fullWidthPages = fullWidth.AddComponent<fullWidthSlider>();
        fullWidthPages.gridLayout = fullWidth.GetComponent<GridLayoutGroup>();
        fullWidthPages.holder = fullWidth;
        fullWidthPages.defaultImage = fullWidth.transform.GetChild(0).gameObject;
        fullWidthPages.numberOfImages = 3;
    }

    static void Customize()
    {
        Navigator navigator = AddNavigator();
        AddButton("Back", navigator.backintro);
        // Settings is made first so that the sliders and toggles below can bind to its methods.
        Settings settings = new GameObject("Settings").AddComponent<Settings>();
        AddSlider("hourFormat", settings.setHourFormat);
        AddSlider("cardbox", settings.setCardBox);
        AddSlider("joker", settings.setJoker);
        AddSlider("timegap", settings.setTimeGap);
        GameObject decks = new GameObject("ToggleGroup");
        ToggleGroup deckGroup = decks.AddComponent<ToggleGroup>();
        ToggleDeck toggleDeck = decks.AddComponent<ToggleDeck>();
        toggleDeck.m_toggles = new List<Toggle>();
        GameObject bycicle = new GameObject("bycicle");
        foreach (string deck in new[] { "bycicleRosso", "bycicleBlu" })
        {
            // Taken before Add and captured fresh in each pass, so bycicleRosso sets deck number 0
            // and bycicleBlu sets 1.
            int deckNumber = toggleDeck.m_toggles.Count;
            toggleDeck.m_toggles.Add(AddToggle(deck, bycicle, deckGroup, () =>
            {
                // The deck is passed as "bycicle/" plus the toggle's name, matching the parent and
                // child names in the scene.
                settings.setDeck("bycicle/" + deck);
                settings.setDeckNumber(deckNumber);
            }));
        }
        ToggleGroup tableGroup = new GameObject("Tables").AddComponent<ToggleGroup>();
        foreach (string table in new[] { "dark/m_dark", "green/m_green" })
        {
            // "dark/m_dark" gives a parent "dark" and a toggle "m_dark", while setTable gets the
            // whole string.
            string[] names = table.Split('/');
            AddToggle(names[1], new GameObject(names[0]), tableGroup, () => settings.setTable(table));
        }
        // The four seed toggles, named "1" to "4", share no group, and both turning on and turning
        // off call setSeeds; each one has a child image named Seed.
        for (int seed = 1; seed <= 4; seed++)
        {
            Toggle seedToggle = new GameObject(seed.ToString()).AddComponent<Toggle>();
            seedToggle.onValueChanged.AddListener(on => settings.setSeeds());
            GameObject seedImage = new GameObject("Seed");
            seedImage.AddComponent<Image>();
            seedImage.transform.parent = seedToggle.transform;
        }
    }

    static void Game()
    {
        // The game scene has a Navigator but no buttons wired to it.
        AddNavigator();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // Ten units above the table, with the stub camera's default orthographicSize of 5: 1920 /
        // (2 × 5) gives 192 pixels a unit, and world (0, 0) lands on screen (540, 960).
        camera.transform.position = new Vector3(0, 10, 0);
        camera.AddComponent<Camera>();

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.hour = new GameObject("Hour").AddComponent<Text>();
        // The reload button is wired first and then hidden, so Find and show skip it until
        // something activates it.
        GameObject reload = AddButton("Reload", manager.reloadScene);
        manager.reload = reload.GetComponent<Button>();
        reload.SetActive(false);

        // Card template: a kinematic body, so the physics step never moves it, and a thin collider
        // 1 by 1.5 units that rays can hit.
        GameObject card = new GameObject("Card");
        card.AddComponent<Card>();
        card.AddComponent<DragAndDrop>();
        card.AddComponent<Rigidbody>().isKinematic = true;
        card.AddComponent<Collider>().size = new Vector3(1, 0.01f, 1.5f);
        GameObject face = new GameObject("Face");
        face.AddComponent<Animator>();
        face.AddComponent<Renderer>().materials = new[] { new Material { name = "face" }, new Material { name = "back" } };
        face.transform.parent = card.transform;
        // Left inactive, so only the copies that ShuffleManager.deal activates are on the table.
        card.SetActive(false);

        GameObject box = new GameObject("Box");
        box.transform.position = new Vector3(0, 1, -0.143f);
        box.AddComponent<Rigidbody>().isKinematic = true;
        // The box's collider reaches y 1.4, above the whole stack, so a ray over it hits the box
        // before any card.
        box.AddComponent<Collider>().size = new Vector3(1.2f, 0.8f, 1.8f);
        box.AddComponent<Renderer>().material.name = "box";
        box.AddComponent<DragBox>();

        ShuffleManager shuffle = new GameObject("ShuffleManager").AddComponent<ShuffleManager>();
        // Copies stack 0.01 apart from this point: 4 suits × 13 numbers gives 52 cards, the top
        // one at 0.1 + 0.01 × 51 = 0.61.
        shuffle.transform.position = new Vector3(0, 0.1f, 0);
        shuffle.card = card;
        shuffle.box = box;

        GameObject table = new GameObject("Table");
        table.tag = "Table";
        table.AddComponent<Renderer>();
        // At 192 pixels a unit, the zone at z -3.5 centres on screen (540, 288) and the one at 3.5
        // on (540, 1632).
        AddZone("DropZone", -3.5f);
        AddZone("TestAnimation", 3.5f);
    }

    /// <summary>
    /// A Navigator whose fader covers the screen, with the clip that plays its fade.
    /// </summary>
    static Navigator AddNavigator()
    {
        GameObject fader = new GameObject("Fader");
        Navigator navigator = new GameObject("Navigator").AddComponent<Navigator>();
        navigator.faderImage = fader.AddComponent<Image>();
        // The fader starts fully transparent; FadeClip only ever raises its alpha.
        navigator.faderImage.color = new Color(0, 0, 0, 0);
        navigator.anim = fader.AddComponent<Animator>();
        fader.AddComponent<FadeClip>();
        return navigator;
    }

    /// <summary>
    /// The object is returned so that callers can add components or hide it.
    /// </summary>
    static GameObject AddButton(string name, UnityAction click)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<Button>().onClick.AddListener(click);
        return button;
    }

    static void AddSlider(string name, UnityAction changed)
    {
        // The listener drops the slider's value and calls the setter with no argument.
        new GameObject(name).AddComponent<Slider>().onValueChanged.AddListener(value => changed());
    }

    static Toggle AddToggle(string name, GameObject parent, ToggleGroup group, UnityAction turnedOn)
    {
        Toggle toggle = new GameObject(name).AddComponent<Toggle>();
        toggle.transform.parent = parent.transform;
        toggle.group = group;
        // Only turning on calls the action; turning off does nothing.
        toggle.onValueChanged.AddListener(on =>
        {
            if (on)
            {
                turnedOn();
            }
        });
        return toggle;
    }

    /// <summary>
    /// A page slider's content, with its grid and an inactive default image as its first child.
    /// </summary>
    static GameObject AddPages(string name)
    {
        GameObject pages = new GameObject(name + "Slider");
        pages.AddComponent<RectTransform>();
        pages.AddComponent<GridLayoutGroup>();
        GameObject image = new GameObject(name + "Image");
        image.AddComponent<Image>();
        image.transform.parent = pages.transform;
        image.SetActive(false);
        return pages;
    }

    static void AddZone(string name, float z)
    {
        GameObject zone = new GameObject(name);
        // The tag equals the name, so the zones can be looked up either way.
        zone.tag = name;
        zone.transform.position = new Vector3(0, 0.5f, z);
        // The trigger spans y 0 to 1, which covers the stacked cards. Raycast passes through
        // triggers, so a pointer over a zone still reaches a card, while the physics step sends
        // the zone's trigger messages to bodies that overlap it.
        Collider trigger = zone.AddComponent<Collider>();
        trigger.size = new Vector3(2, 1, 1.5f);
        trigger.isTrigger = true;
    }
}

/// <summary>
/// Plays the fade clip that Unity's animator would: once "Fade" is set, the fader's alpha rises to
/// exactly 1 in half a second.
/// </summary>
public class FadeClip : MonoBehaviour
{
    void Update()
    {
        Image fader = GetComponent<Image>();
        if (GetComponent<Animator>().GetBool("Fade"))
        {
            // Red, green and blue are always set to 0, and the alpha climbs 2 × deltaTime each
            // frame while Fade is set; with Fade unset nothing changes.
            fader.color = new Color(0, 0, 0, Math.Min(1f, fader.color.a + 2 * Time.deltaTime));
        }
    }
}
