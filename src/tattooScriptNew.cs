/*
 * Makes a draggable tattoo tool that works like the nail pointer, with a few differences. While it
 * is pressed, Pointer is shown. Pointer is hidden again on release and each time an end collider
 * is counted. Dragging hides each overlapped Mask and counts each Collider-tagged box once in
 * GameManager.Instance.nailCounter. When that count equals MaskCollider's child count, the counter
 * resets and Nexttool appears after 0.2 seconds. Unlike the nail pointer, it does not turn on
 * DepthMask at Start, and OpenCamera leaves ScaleTo running.
 */
using UnityEngine;

public class tattooScriptNew : MonoBehaviour
{
    public GameObject Pointer;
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
        // Only objects active when Start runs are collected. mainScript's later tag search
        // refreshes its own arrays, not these.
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

            // Pointer is visible only while the tool is held.
            Pointer.SetActive(true);
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            gameObject.GetComponent<ScaleTo>().enabled = false;
            gameObject.GetComponent<AudioSource>().enabled = true;
            ScreenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // Offset keeps the object at the same distance from the pointer for the whole drag.
            Offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        }
    }

    void OnMouseUp()
    {
        if (!Isdone)
        {
            Pointer.SetActive(false);
            gameObject.GetComponent<ScaleTo>().enabled = true;
            // Returns to a rest position that differs from the nail tool's.
            gameObject.transform.position = new Vector3(-2.023f, -1.77f, -0.439f);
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
            // Child 0 must have a BoxCollider. Masks whose BoxCollider is disabled are left in
            // place.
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
                // Switching off the box stops the same end collider from counting twice.
                EndCollider[i].gameObject.GetComponent<BoxCollider>().enabled = false;
                Debug.Log(GameManager.Instance.nailCounter);
                // Pointer hides on each counted collider, even while the drag goes on.
                Pointer.SetActive(false);
                // For example, 4 children under MaskCollider means completion on the fourth
                // distinct collider reached.
                if (GameManager.Instance.nailCounter == MaskCollider.transform.childCount)
                {
                    OpenCamera();
                    GameManager.Instance.nailCounter = 0;
                }

            }

        }

    }
    public void OpenCamera()
    {
        // The 0.2-second delay comes from Invoke. The name must stay "AllDone" for the call to
        // work.
        Invoke("AllDone", 0.2f);
    }
    public void AllDone()
    {

        Nexttool.SetActive(true);
    }
}
