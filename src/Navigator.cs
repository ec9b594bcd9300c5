/*
 * Handles menu navigation between scenes. Each button method starts a coroutine that sets the
 * animator's Fade flag, waits until the fader image is fully opaque, then loads its scene. Update
 * sends Escape back to the intro scene from the listed scenes and quits from the intro itself. The
 * remaining methods open web pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Navigator : MonoBehaviour
{
    public Image faderImage;
    public Animator anim;

    public Text textinput;

    public void startgame()
    {
       
        StartCoroutine(Fading());

	}

    private void Update()
    {

        // Escape in the game, other-app, customize and secret scenes goes to IntroScene; in
        // IntroScene it quits, and in any unlisted scene it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (SceneManager.GetActiveScene().name)
            {

                case "GameScene":
                    SceneManager.LoadScene("IntroScene");
                    break;

                case "OtherApp":
                    SceneManager.LoadScene("IntroScene");
                    break;

                case "CustomizeBis":
                    SceneManager.LoadScene("IntroScene");
                    break;
                case "Secret":
                    SceneManager.LoadScene("IntroScene");
                    break;

                case "IntroScene":
                    Application.Quit();
                    break;


            }
        }
    }

    IEnumerator Fading()
    {
        anim.SetBool("Fade", true);
        // The wait compares alpha to exactly 1, so the scene loads only once the fade animation
        // leaves the image at full opacity.
        yield return new WaitUntil(() => faderImage.color.a == 1);
        SceneManager.LoadScene("GameScene");
    }


    public void customize()
    {

        StartCoroutine(FadingCustomize());

    }



    /// <summary>
    /// Same fade-then-load sequence as Fading, ending in the customize scene instead of the game.
    /// </summary>
    IEnumerator FadingCustomize()
    {
        anim.SetBool("Fade", true);
        yield return new WaitUntil(() => faderImage.color.a == 1);
        SceneManager.LoadScene("CustomizeBis");
    }

    public void secret()
    {
        StartCoroutine(FadingSecret());
    }

    IEnumerator FadingSecret()
    {
        anim.SetBool("Fade", true);
        yield return new WaitUntil(() => faderImage.color.a == 1);
        SceneManager.LoadScene("Secret");
    }

    public void backintro()
    {

        StartCoroutine(FadingIntro());

    }

    IEnumerator FadingIntro()
    {
        anim.SetBool("Fade", true);
        yield return new WaitUntil(() => faderImage.color.a == 1);
        SceneManager.LoadScene("IntroScene");
    }
    /// <summary>
    /// Opens an external page through Application.OpenURL.
    /// </summary>
    public void link()
    {
        Application.OpenURL("http://studio.example/pdf");
    }

    public void linkChris()
    {
        Application.OpenURL("https://performer.example/channel");
    }

    /// <summary>
    /// Android opens the Android store page, and every other platform opens the iOS store page.
    /// </summary>
    public void link2()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cardapp");
        }
        else
        {
            Application.OpenURL("https://itunes.apple.com/us/app/cardapp/id0000000000?mt=8");
        }
    }


    public void linkGuide()
    {
        Application.OpenURL("http://studio.example/pdf/index-en.html");
    }

    public void otherapp()
    {
        StartCoroutine(FadingOtherApp());
    }

    IEnumerator FadingOtherApp()
    {
        anim.SetBool("Fade", true);
        yield return new WaitUntil(() => faderImage.color.a == 1);
        SceneManager.LoadScene("OtherApp");
    }
}
