/*
 * Makes a draggable tool that uncovers nails. Pressing it fixes its scale, stops ScaleTo, turns on
 * its audio and records its offset from the pointer. Dragging moves it, hides each Mask its first
 * child's box overlaps and counts each Collider-tagged box once. When the shared nailCounter
 * equals MaskCollider's child count, the counter resets and Nexttool appears 0.2 seconds later.
 * Releasing puts the tool back at a fixed rest position.
 */
using UnityEngine;

public class nailPointer : MonoBehaviour
{
    public GameObject Nexttool;
    public GameObject DepthMask, MaskCollider;
    public GameObject CameraButton;
    public GameObject[] Mask, EndCollider;
    public GameObject Clone;
    Vector3 ScreenPoint;
    Vector3 Offset;
    bool Isdone = false;
    public int count;
    bool isDragging; bool IsDone = false;
    void Start()
    {
        DepthMask.SetActive(true);
        // Only objects active at Start are found. Values assigned in the inspector are
        // overwritten.
        Mask = GameObject.FindGameObjectsWithTag("Mask");
        EndCollider = GameObject.FindGameObjectsWithTag("Collider");
    }

    void Update()
    {
    }

    void OnMouseDown()
    {

        if (!Isdone)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            gameObject.GetComponent<ScaleTo>().enabled = false;
            gameObject.GetComponent<AudioSource>().enabled = true;
            ScreenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // Keeps the grab point under the pointer. If the object is at x 1 and the pointer maps
            // to x 0.4, Offset.x is 0.6, and dragging keeps the object 0.6 to the pointer's right.
            Offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        }
    }

    void OnMouseUp()
    {
        if (!Isdone)
        {
            gameObject.GetComponent<ScaleTo>().enabled = true;
            // Snaps back to its rest position, so a partly finished drag must start again from
            // there.
            gameObject.transform.position = new Vector3(1.65f, 0.38f, -0.439f);
            gameObject.GetComponent<AudioSource>().enabled = false;
        }
    }

    void OnMouseDrag()
    {
        if (isDragging)
        {
            return;
        }

        Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 position = Camera.main.ScreenToWorldPoint(mousePosition) + Offset;

        transform.position = position;

        for (int i = 0; i < Mask.Length; i++)
        {
            // Requires child 0 to carry a BoxCollider. A mask is hidden only while its own
            // BoxCollider is enabled.
            if (gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(Mask[i].gameObject.GetComponent<BoxCollider>().bounds)
                            && Mask[i].gameObject.GetComponent<BoxCollider>().enabled == true)
            {
                Mask[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < EndCollider.Length; i++)
        {
            if (gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(EndCollider[i].gameObject.GetComponent<BoxCollider>().bounds)
                            && EndCollider[i].gameObject.GetComponent<BoxCollider>().enabled == true)
            {
                GameManager.Instance.nailCounter++;
                // Disabling the box means each end collider adds to the counter once.
                EndCollider[i].gameObject.GetComponent<BoxCollider>().enabled = false;
                Debug.Log(GameManager.Instance.nailCounter);
                // With 5 children under MaskCollider, the fifth distinct end collider touched
                // triggers completion.
                if (GameManager.Instance.nailCounter == MaskCollider.transform.childCount)
                {
                    OpenCamera();
                    // Zeroed after scheduling so the next tool starts its count from 0.
                    GameManager.Instance.nailCounter = 0;
                }
            }

        }

    }
    public void OpenCamera()
    {
        gameObject.GetComponent<ScaleTo>().enabled = false;
        // Invoke finds the method by name, so this string must match AllDone.
        Invoke("AllDone", 0.2f);
    }
    public void AllDone()
    {

        Nexttool.SetActive(true);
    }
}
