/*
 * Lets the player drag a machine onto a target marked by Pointer. On first contact it hides
 * itself, shows MediCureMachine and shrinks Dust to nothing over four seconds. It then reappears,
 * replays the star particles, and slides out as nextTool slides in. iscollide guards mouse down
 * and up, isDrag guards dragging, and both turn true together on contact.
 */
using UnityEngine;

public class ManiCureMachine : MonoBehaviour
{
    public GameObject nextTool;
    public GameObject Dust;

    Vector3 screenPoint;
    Vector3 offset;
    public GameObject Pointer, MediCureMachine,StarParticle;
    bool isDrag, iscollide;
    int count;
    void OnMouseDown()
    {
        if (!iscollide)
        {
            gameObject.GetComponent<ScaleTo>().enabled = false;
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            Pointer.SetActive(true);

        }
    }
    private void OnMouseUp()
    {
        if (!iscollide)
        {
            gameObject.GetComponent<ScaleTo>().enabled = true;
            iTween.MoveTo(gameObject, new Vector3(0, -4.13f, 0), .3f);
            Pointer.SetActive(false);
        }
    }
    private void OnMouseDrag()
    {
        if (isDrag)
        {
            return;
        }
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;
        if (gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
        {
            isDrag = true;
            iscollide = true;
            Pointer.SetActive(false);
            MediCureMachine.SetActive(true);
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            // Removing the BoxCollider stops this object from getting more mouse events, since
            // Unity's OnMouse callbacks need a collider.
            Destroy(gameObject.GetComponent<BoxCollider>());
            MediCureMachine.transform.GetChild(0).gameObject.SetActive(true);
            iTween.ScaleTo(Dust, iTween.Hash("x", 0f, "y", 0f, "time", 4f, "easetype", iTween.EaseType.linear));
            // The four-second delay matches the Dust tween's time, so onComplete runs as the dust
            // vanishes.
            Invoke("onComplete", 4);
        }
    }
    private void onComplete()
    {

        MediCureMachine.SetActive(false);
        gameObject.GetComponent<MeshRenderer>().enabled = true;
        iTween.MoveTo(gameObject, new Vector3(0, -4.13f, 0), .3f);
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        // The 0.3-second delay matches the return move above, so the hand-over starts once the
        // machine is back in place.
        Invoke("AllDone", .3f);

    }
    public void AllDone()
    {
        nextTool.SetActive(true);
        iTween.MoveTo(nextTool, iTween.Hash("x", -0.05f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(gameObject, iTween.Hash("x", -8f, "time", 1f, "easetype", iTween.EaseType.linear));
    }
}
