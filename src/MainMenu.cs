/*
 * Drives the main menu. On start it logs analytics events and shows Loading when the interstitial
 * call for "0" returns true. Escape toggles the exit panel, and the public methods are button
 * handlers for loading scenes, muting sound, quitting and opening outside pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Firebase.Analytics;
using TelvoNixDevAndroid;

public class MainMenu : MonoBehaviour
{
    bool isFading = true;
    public GameObject Loading;

    public GameObject pointer;
    public GameObject Xray;
    public GameObject MusicButton;
    public GameObject BgSound;
    public GameObject SoundOffButton;
    public GameObject ExitMenu;
    public GameObject Doctor;
    public GameObject RedDots;
    void Start()
    {
        FirebaseAnalytics.LogEvent("MainMenu");
        Analytics.CustomEvent("Level_0");
        if (DMAD.Instance.ShowInterstitial("0"))
        {
            Loading.SetActive(true);
        }
    }

    public void LevelSelection()
    {
        // Loads the scene at build index 2.
        SceneManager.LoadScene(2);
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ExitMenu.activeSelf)
            {
                ExitMenu.SetActive(false);
            }
            else
            {
                ExitMenu.SetActive(true);
            }
        }
    }
    public void Soundoff()

    {
        SoundOffButton.SetActive(true);
        // Muting sets both the GameManager flag and this scene's background AudioSource, and swaps
        // which sound button is shown. SoundOn reverses the same steps.
        GameManager.Instance.isMute = true;
        BgSound.GetComponent<AudioSource>().mute = true;
        MusicButton.SetActive(false);
    }
    public void SoundOn()
    {
        GameManager.Instance.isMute = false;
        SoundOffButton.SetActive(false);
        MusicButton.SetActive(true);
        BgSound.GetComponent<AudioSource>().mute = false;
    }
    public void ExitPanel()
    {
        ExitMenu.SetActive(false);
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void RateUs()
    {
        Debug.Log("RateUs");
        // The page address comes from DMAD.Instance rather than being fixed here.
        Application.OpenURL(DMAD.Instance.ShowRateUs());
    }
    public void MoreFun()
    {
        Debug.Log("More Fun");
        Application.OpenURL(DMAD.Instance.ShowMoreFun());
    }
    public void OpenFB()
    {
        Application.OpenURL("https://www.facebook.com/samplestudio");
    }
    public void NOButton()
    {
        ExitMenu.SetActive(false);
    }
}
