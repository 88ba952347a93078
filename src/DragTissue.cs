/*
 * Wipes away a water sprite by dragging a tissue. Mouse down hides the tissue's mesh and shows the
 * picked-up tissue and hints, and mouse up restores them and returns the tissue. Each drag frame
 * moves the tissue and fades the water while the picked-up tissue's box overlaps it. When the
 * water's alpha reaches zero, isDone locks the handlers. onComplete then destroys the water,
 * replays the star particles and hands over to NextTool, whose arrival tween destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class DragTissue : MonoBehaviour
{
    public GameObject Pbar;

    Vector3 screenPoint;
    Vector3 offset;
    public GameObject Water;
    public GameObject NextTool, TissueAfterPick, StarParticles,Pointers;

    bool isDone;
    void OnMouseDown()
    {
        if (!isDone)
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            gameObject.GetComponent<ScaleTo>().enabled = false;
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            TissueAfterPick.SetActive(true);
            Pointers.SetActive(true);
        }
    }
    private void OnMouseUp()
    {
        if (!isDone)
        {

            gameObject.GetComponent<ScaleTo>().enabled = true;
            iTween.MoveTo(gameObject, new Vector3(0, -3.92f, 0), .2f);
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            TissueAfterPick.SetActive(false);
            gameObject.GetComponent<AudioSource>().enabled = false;
            Pointers.SetActive(false);
        }
    }
    private void OnMouseDrag()
    {
        if (isDone)
        {
            return;
        }
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;
        // The loop runs once, so there is a single water target and the index goes unused.
        for (int i = 0; i < 1; i++)
        {
            if (TissueAfterPick.GetComponent<BoxCollider>().bounds.Intersects(Water.GetComponent<BoxCollider>().bounds))
            {
                Pbar.SetActive(true);
                gameObject.GetComponent<AudioSource>().enabled = true;
                // Each overlapping frame lowers alpha by 0.005 and raises the bar by the same
                // amount. Water starting at alpha 1 therefore takes about 200 frames, and the fill
                // ends near a full scale of 1.
                if (Water.GetComponent<tk2dSprite>().color.a > 0f)
                {
                    Water.GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, Water.GetComponent<tk2dSprite>().color.a - 0.005f);
                    Pbar.transform.GetChild(0).transform.localScale = new Vector3(1f, Pbar.transform.GetChild(0).transform.localScale.y + 0.005f, 1f);
                }
            }

        }
        // The <= test matters because repeated 0.005 float steps need not land exactly on zero.
        if (Water.GetComponent<tk2dSprite>().color.a <= 0)
        {
            if (Water.GetComponent<tk2dSprite>().color.a <= 0)
            {
                isDone = true;
                Destroy(Pointers);
                onComplete();
            }
        }

    }
    public void DestroyObect()
    {
        Destroy(gameObject);
    }
    private void onComplete()
    {
        Pbar.SetActive(false);
        Pbar.transform.GetChild(0).transform.localScale = new Vector3(1f, 0f, 1f);
        Destroy(Water);
        StarParticles.SetActive(false);
        StarParticles.SetActive(true);
        gameObject.GetComponent<AudioSource>().enabled = false;
        // Destroys this object's first child before the slide. The object itself is destroyed by
        // DestroyObect when NextTool finishes moving.
        Destroy(gameObject.transform.GetChild(0).gameObject);

        NextTool.SetActive(true);
        iTween.MoveTo(gameObject, iTween.Hash("x", -8f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(NextTool, iTween.Hash("x", 0f, "time", 1f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DestroyObect"));

    }

}
