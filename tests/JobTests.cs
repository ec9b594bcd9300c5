/*
 * Checks each job of the game's scripts by sending the program's typed commands and then reading
 * scene objects, PlayerPrefs, the active scene name and printed text. Every test opens a scene
 * with Open and then drives it through Run, which captures what the commands print. The engine,
 * PlayerPrefs, Application and SceneManager all keep static state, so the constructor resets the
 * prefs and the platform, and tests run one at a time. Several tests reopen a scene in the middle
 * to show that saved prefs are read back when a scene is built.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the scripts, run through the example's scenes and typed commands as the program runs
/// them, then the rules those jobs rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one: clearing
    /// PlayerPrefs stops values such as "seeds" leaking between tests, and the platform is put back
    /// after tests that switch to Android.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>
    /// The trailing wait of one frame's length (Time.deltaTime is 0.02) lets Engine.Frame start the
    /// new scene's behaviours before the test reads them.
    /// </summary>
    static void Open(string scene)
    {
        Program.Open(scene);
        Program.Run("wait 0.02");
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    static string Run(params string[] commands)
    {
        // The real writer is kept and put back in finally, so a command that throws does not leave
        // later output going into this buffer.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Commands run in order. The printed text includes Application.OpenURL's "open "
            // lines, which tests compare as whole strings with "\n" separators.
            Array.ForEach(commands, Program.Run);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static T Find<T>(string name)
    {
        // Used only for names the scene is expected to contain. A missing name makes
        // GameObject.Find return null, and the call on it then throws.
        return GameObject.Find(name).GetComponent<T>();
    }

    static string ActiveScene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    static string[] RevealedFaces()
    {
        // A card counts as revealed when its first material has a texture. The texture's name can
        // be compared with the keys of GameManager.instance.cards, and null names are dropped.
        return GameObject.FindObjectsOfType<Renderer>().Select(r => r.materials[0].mainTexture?.name).Where(n => n != null).ToArray();
    }

    [Fact]
    public void ButtonsFadeToFullThenLoadTheirScene()
    {
        // After 0.3 s each button leaves the intro active with the fader only partly faded. After
        // 0.6 s in total its scene is active. Where that scene has a Back button, clicking it must
        // bring the intro back.
        foreach ((string button, string scene) in new[] { ("Play", "GameScene"), ("Customize", "CustomizeBis"), ("Secret", "Secret"), ("OtherApp", "OtherApp") })
        {
            Open("IntroScene");
            Run("click " + button, "wait 0.3");
            Assert.Equal("IntroScene", ActiveScene);
            Assert.True(Find<Image>("Fader").color.a < 1);
            Run("wait 0.3");
            Assert.Equal(scene, ActiveScene);
            if (GameObject.Find("Back") != null)
            {
                Run("click Back", "wait 0.6");
                Assert.Equal("IntroScene", ActiveScene);
            }
        }
    }

    [Fact]
    public void BackKeyReturnsToIntroAndQuitsThere()
    {
        // Escape in any other scene returns to the intro, and only Escape in the intro sets
        // hasQuit. The flag is cleared at the end because the constructor does not reset it.
        foreach (string scene in new[] { "GameScene", "OtherApp", "CustomizeBis", "Secret" })
        {
            Open(scene);
            Run("key Escape");
            Assert.Equal("IntroScene", ActiveScene);
        }
        Assert.False(Application.hasQuit);
        Run("key Escape");
        Assert.True(Application.hasQuit);
        Application.hasQuit = false;
    }

    [Fact]
    public void LinksOpenTheirAddressesAndTheStoreOfThePlatform()
    {
        Open("Secret");
        Assert.Equal("open http://studio.example/pdf/index-en.html\nopen http://studio.example/pdf\nopen https://performer.example/channel\n", Run("click Guide", "click Pdf", "click Channel"));
        Open("OtherApp");
        Assert.Equal("open https://itunes.apple.com/us/app/cardapp/id0000000000?mt=8\n", Run("click Store"));
        // No scene is reopened before this click, so the Store address must be chosen from the
        // platform when the button is clicked.
        Application.platform = RuntimePlatform.Android;
        Assert.Equal("open https://play.google.com/store/apps/details?id=com.example.cardapp\n", Run("click Store"));
    }

    [Fact]
    public void CustomizeSavesChoicesAndShowsThemAgain()
    {
        Open("CustomizeBis");
        // With no saved prefs, the timegap slider starts at 2.
        Assert.Equal(2, Find<Slider>("timegap").value);
        // Each choice is saved at once. Sliders store floats under their own names. The deck
        // stores its folder/name and its index, and the cloth stores its folder/name. Clicking
        // suit toggles 1 and 2 swaps those two slots, giving "2134".
        Run("slide hourFormat 1", "slide cardbox 1", "slide joker 1", "slide timegap 3", "click bycicleBlu", "click m_green", "click 1", "click 2");
        Assert.Equal(new[] { 1f, 1f, 1f, 3f }, new[] { "hourFormat", "cardbox", "joker", "timegap" }.Select(PlayerPrefs.GetFloat));
        Assert.Equal("bycicle/bycicleBlu", PlayerPrefs.GetString("deck"));
        Assert.Equal(1, PlayerPrefs.GetInt("deckNumber"));
        Assert.Equal("green/m_green", PlayerPrefs.GetString("table"));
        Assert.Equal("2134", PlayerPrefs.GetString("seeds"));

        // The scene is rebuilt here, so these checks show the saved prefs flowing back into the
        // controls. The seed images' sprite names spell out the saved order.
        Open("CustomizeBis");
        Assert.Equal(new[] { 1f, 1f, 1f, 3f }, new[] { "hourFormat", "cardbox", "joker", "timegap" }.Select(n => Find<Slider>(n).value));
        Assert.True(Find<Toggle>("green/m_green").isOn);
        Assert.False(Find<Toggle>("dark/m_dark").isOn);
        Assert.Equal("2134", string.Concat(new[] { "1", "2", "3", "4" }.Select(n => Find<Image>(n + "/Seed").sprite.name)));
    }

    [Fact]
    public void SuitTogglesSwapEachPairAndSaveTheOrder()
    {
        Open("CustomizeBis");
        // Each pair of clicks swaps the suits at those two positions and turns both toggles off
        // again. The orders chain from "1234": swapping slots 3 and 4 gives "1243", then swapping
        // 2 and 4 gives "1342", then 1 and 3 gives "4312".
        foreach ((string first, string second, string order) in new[] { ("3", "4", "1243"), ("2", "4", "1342"), ("1", "3", "4312"), ("2", "3", "4132"), ("4", "1", "2134") })
        {
            Run("click " + first, "click " + second);
            Assert.Equal(order, PlayerPrefs.GetString("seeds"));
            Assert.False(Find<Toggle>(first).isOn || Find<Toggle>(second).isOn);
        }
    }

    [Fact]
    public void DeckToggleOfTheSavedDeckNumberIsOn()
    {
        // Index 1 is the deck that clicking bycicleBlu saved in the earlier customize test.
        PlayerPrefs.SetInt("deckNumber", 1);
        Open("CustomizeBis");
        Assert.True(Find<Toggle>("bycicleBlu").isOn);
        Assert.False(Find<Toggle>("bycicleRosso").isOn);
    }

    [Fact]
    public void ClockShowsRealTimeAndTicksFakeSecondsFrom11()
    {
        Open("GameScene");
        Text hour = Find<Text>("Hour");
        // Hours and minutes come from the real clock. The seconds are a counter that starts at 11
        // and reaches 12 after just over one second of frames.
        Assert.Equal(DateTime.Now.ToString("HH:mm") + ":11", hour.text);
        Run("wait 1.02");
        Assert.EndsWith(":12", hour.text);
    }

    [Fact]
    public void NonzeroHourFormatShowsTwelveHourClock()
    {
        PlayerPrefs.SetFloat("hourFormat", 1);
        Open("GameScene");
        // A nonzero hourFormat switches the pattern from "HH" (00–23) to "hh" (01–12).
        Assert.Equal(DateTime.Now.ToString("hh:mm") + ":11", Find<Text>("Hour").text);
    }

    [Fact]
    public void TimegapSetsTheTickOrStopsTheClock()
    {
        // timegap sets the spacing of the ticks. Within 2.4 s a gap of 1 takes the seconds from 11
        // to 14 and a gap of 3 to 12, while a gap of 4 leaves them at 11.
        foreach ((float timegap, string seconds) in new[] { (1f, ":14"), (3f, ":12"), (4f, ":11") })
        {
            PlayerPrefs.SetFloat("timegap", timegap);
            Open("GameScene");
            Run("wait 2.4");
            Assert.EndsWith(seconds, Find<Text>("Hour").text);
        }
    }

    [Fact]
    public void FakeSecondsWrapAfter23OrAfter24WithJoker()
    {
        Open("GameScene");
        // SetFakeSec puts the counter near its end. Without the joker it passes 23 and goes back
        // to 11. The joker pref is set without reopening, so the clock reads it while running: 24
        // is reached first, and then the count wraps.
        GameManager.instance.SetFakeSec(22);
        Run("wait 2.1");
        Assert.EndsWith(":11", Find<Text>("Hour").text);

        PlayerPrefs.SetFloat("joker", 1);
        GameManager.instance.SetFakeSec(22);
        Run("wait 2.1");
        Assert.EndsWith(":24", Find<Text>("Hour").text);
        Run("wait 1");
        Assert.EndsWith(":11", Find<Text>("Hour").text);
    }

    [Fact]
    public void FirstPressPicksSuitByQuadrantAndNumberFromTheSeconds()
    {
        PlayerPrefs.SetString("seeds", "4321");
        // The quadrant of the first tap picks a slot in the saved order, so with "4321" the four
        // quadrants give suits 4, 3, 2 and 1. The number 12 matches the seconds shown after 1.02
        // s, and once both are chosen the clock text is hidden.
        foreach ((string press, int seed) in new[] { ("200 1700", 4), ("900 1700", 3), ("200 300", 2), ("900 300", 1) })
        {
            Open("GameScene");
            Run("wait 1.02", "tap " + press, "tap 900 300");
            Assert.Equal(seed, GameManager.instance.GetSeed());
            Assert.Equal(12, GameManager.instance.GetNumber());
            Assert.Equal(0, Find<Text>("Hour").color.a);
        }
    }

    [Fact]
    public void DoubleTapRevealsTheForcedCardOnceThenRandomRemainingOnes()
    {
        Open("GameScene");
        // After the first tap picks the suit, a double tap at the centre reveals the forced card
        // "1_11" and removes its key from cards. Repeating it reveals nothing more until a card
        // has been dragged down and released. The next reveal is a random remaining card whose
        // back still carries the default deck texture.
        Run("tap 200 1700", "tap 540 960", "tap 540 960");
        Assert.Equal(new[] { "1_11" }, RevealedFaces());
        Assert.Equal(51, GameManager.instance.cards.Count);
        Assert.DoesNotContain("1_11", GameManager.instance.cards.Keys);

        Run("tap 540 960", "tap 540 960");
        Assert.Equal(new[] { "1_11" }, RevealedFaces());
        Assert.Equal(51, GameManager.instance.cards.Count);

        Run("down 540 960", "move 540 1300", "move 540 1300", "wait 0.2", "up", "wait 0.2", "tap 540 960", "tap 540 960");
        string second = RevealedFaces().Single(face => face != "1_11");
        Assert.Matches("^[1-4]_(1[1-9]|2[0-3])$", second);
        Assert.DoesNotContain(second, GameManager.instance.cards.Keys);
        Assert.Equal(50, GameManager.instance.cards.Count);
        Assert.All(GameObject.FindObjectsOfType<Renderer>().Where(r => r.materials[0].mainTexture != null), r => Assert.Equal("bycicleRosso", r.materials[1].mainTexture.name));
    }

    [Fact]
    public void HeldCardFollowsThePointerAndSlidesOnWithoutRising()
    {
        Open("GameScene");
        // The last dealt card is the one under the centre of the screen. While it is held, x stays
        // 0 and z stays 1.25. After release it keeps sliding forward past z 2 and never rises.
        Transform card = GameManager.instance.cards.Values.Last().transform;
        Run("down 540 960", "move 540 1100", "move 540 1200");
        Assert.Equal(0, card.position.x, 3);
        Assert.Equal(1.25, card.position.z, 3);
        Run("up");
        float released = card.position.y;
        Run("wait 0.1");
        Assert.True(card.position.z > 2);
        Assert.True(card.position.y <= released);
    }

    [Fact]
    public void DropZoneFadesOrTakesTheCardAndTestAnimationPlaysIt()
    {
        Open("GameScene");
        GameObject faded = GameManager.instance.cards["4_23"];
        // Cards are taken from the top of the stack: 4_23, then 4_22, then 4_21. Holding a card
        // over the drop zone fades its face to about half alpha by 0.5 s and removes it by 1.1 s,
        // lowering activeCards. Releasing a card there removes it at once.
        Run("down 540 960", "move 540 600", "move 540 288", "wait 0.5");
        Assert.InRange(faded.transform.GetChild(0).GetComponent<Renderer>().materials[1].color.a, 0.4f, 0.6f);
        Run("wait 0.6");
        Assert.True(faded == null);
        Assert.Equal(51, GameManager.activeCards);

        GameObject taken = GameManager.instance.cards["4_22"];
        Run("up", "down 540 960", "move 540 600", "move 540 288", "up");
        Assert.True(taken == null);
        Assert.Equal(50, GameManager.activeCards);

        GameObject played = GameManager.instance.cards["4_21"];
        // Releasing a card low on the screen sets the Animator's "Go" flag instead of removing the
        // card.
        Run("down 540 960", "move 540 1300", "move 540 1632", "up");
        Assert.True(played.transform.GetChild(0).GetComponent<Animator>().GetBool("Go"));
    }

    [Fact]
    public void CardBoxShowsTheSavedDeckAndDragsAlongItsRailIntoTheDropZone()
    {
        Open("GameScene");
        // The box appears only when cardbox is set. Its texture name is the saved deck's name plus
        // "Box". While it is dragged, x stays 0 and z stays -0.143, and dragging it into the drop
        // zone removes it.
        Assert.Null(GameObject.Find("Box"));

        PlayerPrefs.SetFloat("cardbox", 1);
        PlayerPrefs.SetString("deck", "bycicle/bycicleBlu");
        Open("GameScene");
        GameObject box = GameObject.Find("Box");
        Assert.Equal("bycicleBluBox", box.GetComponent<Renderer>().material.mainTexture.name);
        Run("down 540 932", "move 700 1500", "move 700 1500");
        Assert.Equal(new[] { 0f, -0.143f }, new[] { box.transform.position.x, box.transform.position.z });
        Run("move 700 288", "wait 1.1");
        Assert.True(box == null);
    }

    [Fact]
    public void DeckIsDealtAndALongPressOnTheUpperHalfDealsAnew()
    {
        Open("GameScene");
        Assert.Equal(52, GameManager.instance.cards.Count);
        Assert.Equal(52, GameManager.activeCards);
        GameObject old = GameManager.instance.cards["1_11"];
        // A 3.1 s press on the upper half replaces all 52 cards, clears the chosen suit and
        // number, and shows the clock again at 11. With the joker set, the deal grows to 56 cards,
        // including 4_24.
        Run("wait 1.02", "down 540 1700", "wait 3.1", "up");
        Assert.True(old == null);
        Assert.Equal(52, GameObject.FindObjectsOfType<Card>().Length);
        Assert.Equal(52, GameManager.instance.cards.Count);
        Assert.False(GameManager.instance.seedAndNumberAreSetted);
        Assert.Equal(1, Find<Text>("Hour").color.a);
        Assert.EndsWith(":11", Find<Text>("Hour").text);

        PlayerPrefs.SetFloat("joker", 1);
        Open("GameScene");
        Assert.Equal(56, GameObject.FindObjectsOfType<Card>().Length);
        Assert.Contains("4_24", GameManager.instance.cards.Keys);
    }

    [Fact]
    public void LongPressOnTheLowerHalfReturnsToIntro()
    {
        Open("GameScene");
        Run("down 540 300", "wait 3.1");
        Assert.Equal("IntroScene", ActiveScene);
    }

    [Fact]
    public void TableTakesTheSavedCloth()
    {
        Open("GameScene");
        // Without a saved cloth the table uses m_dark. A cloth clicked in CustomizeBis carries
        // over because PlayerPrefs lasts across scene loads.
        Assert.Equal("m_dark", Find<Renderer>("Table").material.name);
        Open("CustomizeBis");
        Run("click m_green");
        Open("GameScene");
        Assert.Equal("m_green", Find<Renderer>("Table").material.name);
    }

    [Fact]
    public void ReloadShowsOnceTheLastCardIsReleasedInTheDropZoneAndDealsAgain()
    {
        Open("GameScene");
        // Reload stays hidden until the 52nd card is released in the drop zone. Clicking it prints
        // the scene load and, after two frames, a new GameManager has dealt a full deck.
        for (int card = 52; card > 0; card--)
        {
            Assert.Null(GameObject.Find("Reload"));
            Run("down 540 960", "move 540 600", "move 540 288", "up");
        }
        Assert.Equal(0, GameManager.activeCards);
        GameManager before = GameManager.instance;
        Assert.Equal("scene GameScene\n", Run("click Reload", "wait 0.04"));
        Assert.NotSame(before, GameManager.instance);
        Assert.Equal(52, GameManager.activeCards);
        Assert.Null(GameObject.Find("Reload"));
    }

    [Fact]
    public void IntroBackgroundMovesToTwoZeroOverTwoSeconds()
    {
        Open("IntroScene");
        // After one second the background's x is near 1. Just after two seconds it sits exactly at
        // (2, 0), so the move ends on its target rather than past it.
        Run("wait 1");
        Assert.InRange(GameObject.Find("Background").transform.position.x, 0.9f, 1.1f);
        Run("wait 1.1");
        Vector3 position = GameObject.Find("Background").transform.position;
        Assert.Equal(new[] { 2f, 0f }, new[] { position.x, position.y });
    }

    [Fact]
    public void StoreBadgeShowsTheFirstSpriteOnAndroidOnly()
    {
        // The badge sprite follows the platform at scene start, which is why the scene is reopened
        // after switching to Android.
        Open("OtherApp");
        Assert.Equal("AppStoreBadge", Find<Image>("Store").sprite.name);
        Application.platform = RuntimePlatform.Android;
        Open("OtherApp");
        Assert.Equal("GooglePlayBadge", Find<Image>("Store").sprite.name);
    }

    [Fact]
    public void SlidersSizeTheirPagesAndCopyTheDefaultImage()
    {
        Open("OtherApp");
        // The full-screen slider's cell matches Screen's 1080×1920, while the other uses 480×260.
        // The content width of each slider is three cells, and exactly three clones of its default
        // image are parented to it.
        foreach ((string name, float width, float height) in new[] { ("FullScreen", 1080f, 1920f), ("FullWidth", 480f, 260f) })
        {
            GameObject slider = GameObject.Find(name + "Slider");
            Assert.Equal(new[] { width, height, width * 3 }, new[] { slider.GetComponent<GridLayoutGroup>().cellSize.x, slider.GetComponent<GridLayoutGroup>().cellSize.y, slider.GetComponent<RectTransform>().sizeDelta.x });
            Assert.Equal(3, GameObject.FindObjectsOfType<Image>().Count(i => i.gameObject.name == name + "Image(Clone)" && i.transform.parent == slider.transform));
        }
    }
}
