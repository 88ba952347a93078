/*
 * Handles the sponge step: the sponge is dragged over the hand, and its first child deactivates
 * each "Mask" object it touches and counts each "Collider" object once. Each counted collider adds
 * 0.2 to the progress bar. When the count reaches MaskCollider's child count, OpenCamera ends the
 * step and replays the stars, and 0.2 seconds later AllDone brings in Nexttool. Isdone guards
 * mouse down and up, isDragging guards the drag, and OpenCamera sets both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpongeScript : MonoBehaviour
{
    public GameObject StarPart;
    public GameObject Nexttool;
    public GameObject SoapEffect;
    public GameObject Hands, DepthMask, MaskCollider,MachinePointer,CameraButton;
    public GameObject[] Mask;
    public GameObject[] EndCollider;
    public GameObject Clone;
    public GameObject PBar;

    Vector3 ScreenPoint;
    Vector3 Offset;

    bool Isdone;
    public int count;
    void Start()
    {
        MaskCollider.SetActive(true);
        DepthMask.SetActive(true);
        PBar.transform.GetChild(0).gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
       

        // FindGameObjectsWithTag returns only active objects, so the masks and colliders must be
        // active when Start runs. Any values set on these arrays beforehand are replaced here.
        Mask = GameObject.FindGameObjectsWithTag("Mask");
        EndCollider = GameObject.FindGameObjectsWithTag("Collider");

        // Uses the hand chosen in SelectionHand (0 or 1) as a child index and puts that hand's
        // sprite above the soap effect, which sits at -1.
        Hands.transform.GetChild(GameManager.Instance.Hands).gameObject.GetComponent<tk2dSprite>().SortingOrder = 1;
        SoapEffect.GetComponent<tk2dSprite>().SortingOrder = -1;
    }


    // Update is called once per frame
    void Update()
    {

    }
    private void OnMouseDown()
    {

        if (!Isdone)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            gameObject.GetComponent<ScaleTo>().enabled = false;
            gameObject.GetComponent<AudioSource>().enabled = true;
            ScreenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            Offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        }
    }
    private void OnMouseUp()
    {
        if (!Isdone)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.GetComponent<ScaleTo>().enabled = true;
            // Snaps back instantly to a fixed resting point, the same one OpenCamera uses.
            gameObject.transform.position = new Vector3(-0.6f, -4.06f, -0.439f);
            gameObject.GetComponent<AudioSource>().enabled = false;
        }
    }
    bool isDragging;
    bool IsDone;
    private void OnMouseDrag()
    {
        if (isDragging)
        {
            return;
        }
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + Offset;
        transform.position = curPosition;

        for (int i = 0; i < Mask.Length; i++)
        {
            if (gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(Mask[i].gameObject.GetComponent<BoxCollider>().bounds) && Mask[i].gameObject.GetComponent<BoxCollider>().enabled)
            {
                // Touching any mask also hides the machine pointer hint.
                MachinePointer.SetActive(false);
                Mask[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < EndCollider.Length; i++)
        {
            if (gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(EndCollider[i].gameObject.GetComponent<BoxCollider>().bounds) && EndCollider[i].gameObject.GetComponent<BoxCollider>().enabled)
            {
                count++;
                // Disabling the collider makes each end collider count once, even though the
                // sponge stays over it for many drag frames.
                EndCollider[i].gameObject.GetComponent<BoxCollider>().enabled = false;
                Debug.Log(count);
                PBar.transform.GetChild(0).transform.localScale = new Vector3(1f, PBar.transform.GetChild(0).transform.localScale.y + .2f, 1f);
                // With five MaskCollider children, five hits give 5 × 0.2 = 1.0, a full bar. Each
                // tagged collider adds to count only once, so completion needs at least that many
                // of them.
                if (count == MaskCollider.transform.childCount)
                {
                    PBar.SetActive(false);
                    OpenCamera();
                    count = 0;
                }
            }

        }
    }
    public void OpenCamera()
    {
        DepthMask.SetActive(false);
        gameObject.GetComponent<ScaleTo>().enabled = false;
        isDragging = true;
        Isdone = true;
        gameObject.transform.position = new Vector3(-0.6f, -4.06f, -0.439f);
        gameObject.GetComponent<AudioSource>().enabled = false;
        StarPart.SetActive(false);
        StarPart.SetActive(true);
        // nameof keeps the Invoke target in step if AllDone is renamed.
        Invoke(nameof(AllDone), .2f);

    }
    public void AllDone()
    {
        Nexttool.SetActive(true);
        iTween.MoveTo(Nexttool, iTween.Hash("x", 0.05f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(gameObject, iTween.Hash("x", -8f, "time", 1f, "easetype", iTween.EaseType.linear));
    }
}
