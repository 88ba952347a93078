/*
 * Runs the hand-selection screen. It shows Loading when the interstitial for "1" returns true and
 * logs the scene. Each hand button ticks one choice, reveals Next and stores the choice in
 * GameManager.Instance.Hands.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using TelvoNixDevAndroid;
using UnityEngine.Analytics;


public class SelectionHand : MonoBehaviour
{
    public GameObject Loading, TickRight, TickLeft, NextButton;
    
    void Start()
    {
        if (DMAD.Instance.ShowInterstitial("1"))
        {
            Loading.SetActive(true);
        }
        FirebaseAnalytics.LogEvent("HandSelectionScene");
        Analytics.CustomEvent("Level_1");

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void LefttHand()
    {
        NextButton.SetActive(true);
        TickRight.SetActive(false);
        TickLeft.SetActive(true);
        // 0 means the left hand and 1 the right. SpongeScript uses this value as a child index
        // into its Hands object.
        GameManager.Instance.Hands = 0;

    }
    public void RightHand()
    {
        NextButton.SetActive(true);
        TickRight.SetActive(true);
        TickLeft.SetActive(false);
        GameManager.Instance.Hands = 1;

    }
    public void OnNext()
    {
        SceneManager.LoadScene(3);
        

    }
    public void OnBack()
    {
        SceneManager.LoadScene(1);
    }
}
