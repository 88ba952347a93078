/*
 * Removes germs by dragging a laser tool whose first child is the beam. On every drag frame that
 * the beam's box overlaps an active germ, the germ fades and a progress bar grows. A germ faded to
 * 0.3 or below is hidden and counted. Mouse down records the grab offset and shows the beam and
 * germ hints, and mouse up hides them and returns the tool. When the last germ clears, isDone
 * stops input, the next tool and balloon part appear, and the tool slides away, its tween calling
 * onComplete to destroy the germs and itself.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class DragLazer : MonoBehaviour
{
    public GameObject BaloonPart;
    public GameObject Pbar;

    Vector3 screenPoint;
    Vector3 offset;
    public GameObject germs;
    bool isDone;

    int count;
    void OnMouseDown()
    {
        if (!isDone)
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            Gpointers.SetActive(true);
            gameObject.GetComponent<ScaleTo>().enabled = false;
        }
    }
    public GameObject NextTool, Gpointers, SoundParticles;
    void OnMouseUp()
    {
        if (!isDone)
        {
            iTween.MoveTo(gameObject, new Vector3(0, -3.91f, 0), .2f);
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.transform.GetChild(1).gameObject.SetActive(false);
            Gpointers.SetActive(false);
            gameObject.GetComponent<ScaleTo>().enabled = true;
        }
    }
    void OnMouseDrag()
    {
        if (isDone)
        {
            return;
        }
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;
        for (int i = 0; i < germs.transform.childCount; i++)
        {
            // The activeSelf check skips germs already hidden, so each germ reaches the else
            // branch only once.
            if (gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(germs.transform.GetChild(i).GetComponent<BoxCollider>().bounds) && germs.transform.GetChild(i).gameObject.activeSelf)
            {
                gameObject.transform.GetChild(1).gameObject.SetActive(true);
                Pbar.SetActive(true);
                print(count);
                // From alpha 1, a germ takes 54 fading frames to drop to about 0.298 (after 53 it
                // is 0.311, still above 0.3). The next overlapping frame hides it. Those frames
                // grow the bar by about 54 × 0.0038 ≈ 0.21.
                if (germs.transform.GetChild(i).GetComponent<tk2dSprite>().color.a > 0.3f)
                {
                    germs.transform.GetChild(i).GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, germs.transform.GetChild(i).GetComponent<tk2dSprite>().color.a - 0.013f);
                    Pbar.transform.GetChild(0).transform.localScale = new Vector3(1f, Pbar.transform.GetChild(0).transform.localScale.y + 0.0038f, 1f);

                }
                else
                {
                    germs.transform.GetChild(i).gameObject.SetActive(false);
                    // count holds how many germs are already cleared. With three germs, the first
                    // two raise it to 1 and 2, and the third, finding count equal to 2, finishes
                    // the task instead of incrementing.
                    if (count == germs.transform.childCount - 1)
                    {
                        Destroy(Gpointers);
                        isDone = true;
                        BaloonPart.SetActive(true);


                        NextTool.SetActive(true);
                        SoundParticles.SetActive(false);
                        SoundParticles.SetActive(true);
                        iTween.MoveTo(gameObject, new Vector3(0, -3.91f, 0), .2f);
                        // oncomplete calls onComplete by name on this object once the one-second
                        // slide to x = -8 ends.
                        iTween.MoveTo(gameObject, iTween.Hash("x", -8f, "time", 1f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "onComplete"));

                    }
                    else
                    {
                        Gpointers.transform.GetChild(i).GetComponent<MeshRenderer>().enabled = false;
                        count++;
                    }
                }
            }
        }
    }
    private void onComplete()
    {
        Pbar.SetActive(false);
        Pbar.transform.GetChild(0).transform.localScale = new Vector3(1f, 0f, 1f);
        Destroy(germs);
        Destroy(gameObject);
    }


}
