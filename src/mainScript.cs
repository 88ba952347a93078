/*
 * Runs one scene's steps in order: nail polish, nail effects, rings, a tattoo, then a camera
 * frame. Each picker parses the clicked button's name as a 1-based index and shows only that child
 * of its container. The "next" methods hide the current panel and slide the next one in with
 * iTween. Mask and Colliders hold tagged objects. ResetMask restores them and zeroes
 * GameManager.Instance.nailCounter, the counter the drag scripts increment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class mainScript : MonoBehaviour
{
    public GameObject Loading2;

    public GameObject NailPolishApply, NextScenePopup, starPart, Loading, tattooMask, NailPolishMask, BackButton, CameraFrame, CameraButton, tattooDepthmask, RingNextButton, TattooPanel, Nexttattoo, ButtonafetrnailEffect, RingPanel, NailPanel, NailEffectpanel, tattooMachine;
    public GameObject Tattoos, Rings, NailEffects, NailPolish;
    public GameObject[] Mask, Colliders;
    public GameObject NailSonHand;
    // Use this for initialization
    void Start()
    {
        FirebaseAnalytics.LogEvent("NailPolish+tattooMaking");
        Analytics.CustomEvent("Level_1_" + GameManager.Instance.Hands + "_3");
        // The loading object is shown only when this call returns true.
        if (DMAD.Instance.ShowInterstitial("3"))
        {
            Loading.SetActive(true);
        }
        // FindGameObjectsWithTag returns only active objects, so this holds whatever is active
        // when Start runs.
        Mask = GameObject.FindGameObjectsWithTag("Mask");
        Debug.Log(Mask.Length);
        Colliders = GameObject.FindGameObjectsWithTag("Collider");
        Debug.Log(Colliders.Length);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape only closes the popup; it never leaves the scene.
        if (Input.GetKeyDown(KeyCode.Escape))
            NextScenePopup.SetActive(false);
    }
    public void onButtonClick(GameObject button)
    {
        // Turning the object off and on again re-runs OnDisable and OnEnable, restarting anything
        // that begins when it is enabled; starPart is toggled the same way below.
        NailPolish.SetActive(false);
        NailPolish.SetActive(true);
        // The button name must be a whole number, or int.Parse throws. A button named "3" shows
        // child index 2; a name of 0 or above the child count makes GetChild throw.
        int ID = int.Parse(button.name);
        for (int i = 0; i < NailSonHand.transform.childCount; i++)
        {
            NailSonHand.transform.GetChild(i).gameObject.SetActive(false);
        }
        NailSonHand.transform.GetChild(ID - 1).gameObject.SetActive(true);
        starPart.SetActive(false);
        starPart.SetActive(true);
        print(ID);
        // Clears any progress already made, so a new colour starts on fully covered nails.
        ResetMask();
    }
    public void ResetMask()
    {
        Debug.Log("MAskResetMethod");
        GameManager.Instance.nailCounter = 0;
        // Brings back every mask the drag scripts hid with SetActive(false).
        for (int i = 0; i < Mask.Length; i++)
        {
            Mask[i].gameObject.SetActive(true);
        }

        // Re-enables the end colliders the drag scripts switch off as they count them. Each
        // Collider-tagged object must carry a BoxCollider.
        for (int i = 0; i < Colliders.Length; i++)
        {
            Colliders[i].GetComponent<BoxCollider>().enabled = true;
        }
    }
    public void OnNailSelect(tk2dUIItem button)
    {
        int ID = int.Parse(button.name);
        print(ID);
        for (int i = 0; i < NailEffects.transform.childCount; i++)
        {
            NailEffects.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Same 1-based naming rule as onButtonClick: button "1" shows child 0.
        NailEffects.transform.GetChild(ID - 1).gameObject.SetActive(true);
        ButtonafetrnailEffect.SetActive(true);
        starPart.SetActive(false);
        starPart.SetActive(true);
    }
    public void OnRingSelect(tk2dUIItem button)
    {
        int ID = int.Parse(button.name);
        for (int i = 0; i < Rings.transform.childCount; i++)
        {
            Rings.transform.GetChild(i).gameObject.SetActive(false);
        }
        // The next button appears only once a ring has been chosen.
        Rings.transform.GetChild(ID - 1).gameObject.SetActive(true);
        RingNextButton.SetActive(true);
        starPart.SetActive(false);
        starPart.SetActive(true);
    }
    public void OnTattooSelect(tk2dUIItem button)
    {
        tattooMachine.SetActive(true);
        int ID = int.Parse(button.name);
        for (int i = 0; i < Tattoos.transform.childCount; i++)
        {
            Tattoos.transform.GetChild(i).gameObject.SetActive(false);
        }
        Tattoos.transform.GetChild(ID - 1).gameObject.SetActive(true);
        // A new tattoo choice restarts masking and clears the counter.
        ResetMask();
        starPart.SetActive(false);
        starPart.SetActive(true);
    }

    public void AfterTattoonext()
    {
        NailPolish.SetActive(false);
        NailPolishMask.SetActive(false);
        Nexttattoo.SetActive(false);
        NailPanel.SetActive(false);
        NailEffectpanel.SetActive(true);
        // Slides the panel to that x over one second at a constant speed; y and z are not changed.
        iTween.MoveTo(NailEffectpanel, iTween.Hash("x", -2.57f, "time", 1f, "easetype", iTween.EaseType.linear));
    }
    public void NextAfterNailEffect()
    {
        ButtonafetrnailEffect.SetActive(false);
        NailEffectpanel.SetActive(false);

        RingPanel.SetActive(true);
        iTween.MoveTo(RingPanel, iTween.Hash("x", -2.35f, "time", 1f, "easetype", iTween.EaseType.linear));
    }
    public void NextAfterRing()
    {
        RingPanel.SetActive(false);
        RingNextButton.SetActive(false);

        TattooPanel.SetActive(true);
        iTween.MoveTo(TattooPanel, iTween.Hash("x", -2.76f, "time", 1f, "easetype", iTween.EaseType.linear));
        NailSonHand.transform.position = new Vector3(NailSonHand.transform.position.x, NailSonHand.transform.position.y, -2);
        tattooDepthmask.SetActive(true);
        // Searched again because objects activated by the lines above become findable by tag only
        // now. Only this script's arrays are refreshed.
        Mask = GameObject.FindGameObjectsWithTag("Mask");
        Debug.Log(Mask.Length);
        Colliders = GameObject.FindGameObjectsWithTag("Collider");
        Debug.Log(Colliders.Length);
    }

    public void cameraButton()
    {
        // Collapses the loading object's first child to zero width along x while keeping its y and
        // z scale.
        Loading.transform.GetChild(0).gameObject.transform.localScale = new Vector3(0, 1, 1);
        if (DMAD.Instance.ShowInterstitial("4"))
        {
            Loading2.SetActive(true);
        }
        // Hides the working tools and panels, leaving only the camera frame.
        NailPolishApply.SetActive(false);
        tattooMask.SetActive(false);
        tattooMachine.SetActive(false);
        BackButton.SetActive(false);
        TattooPanel.SetActive(false);
        CameraButton.SetActive(false);
        CameraFrame.SetActive(true);
    }
    public void backButton()
    {
        // The shared counter is cleared before the scene changes, as in Yes.
        GameManager.Instance.nailCounter = 0;
        SceneManager.LoadScene(3);
    }
    public void Next()
    {
        NextScenePopup.SetActive(true);
    }
    public void RateUs()
    {
        Debug.Log("RateUs");
        // Opens whatever URL string the call returns.
        Application.OpenURL(DMAD.Instance.ShowRateUs());
    }
    public void MoreFun()
    {
        Debug.Log("More Fun");
        Application.OpenURL(DMAD.Instance.ShowMoreFun());
    }
    public void Yes()
    {
        GameManager.Instance.nailCounter = 0;
        SceneManager.LoadScene(2);
    }
}
