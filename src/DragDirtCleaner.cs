/*
 * Lets the player drag a tool over a set of dirt sprites. While the picked-up overlay's box
 * overlaps a sprite, that sprite's alpha rises and a progress bar grows. Mouse down swaps the
 * tool's mesh for the overlay and shows the pointer hints, and mouse up snaps the tool back. Each
 * drag frame moves the tool, updates any overlapping dirt, then checks whether the first five dirt
 * children are all nearly opaque. Once they are, isDone freezes all three mouse handlers, and
 * onComplete slides this tool away and brings in NextTool, whose tween ends by destroying this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class DragDirtCleaner : MonoBehaviour
{
    public GameObject Pbar;

    Vector3 screenPoint;
    Vector3 offset;
    public GameObject Dirt;
    public GameObject BudAfterPick, NextTool, Pointers,StarParticles;
    bool isDone;
    int count;
    void Start()
    {
        Dirt.SetActive(true);
        // The bar's first child is scaled on Y as the fill, so zero here starts it empty.
        Pbar.transform.GetChild(0).transform.localScale = new Vector3(1f, 0f, 1f);
    }
    private void OnMouseDown()
    {
        if (!isDone)
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // This is the gap between the object and the cursor's world point. It is added back on
            // every drag frame so the object keeps its grab point instead of jumping its pivot to
            // the cursor.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            gameObject.GetComponent<ScaleTo>().enabled = false;
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            BudAfterPick.SetActive(true);
            Pointers.SetActive(true);
        }
    }
    private void OnMouseUp()
    {
        if (!isDone)
        {
            Pointers.SetActive(false);
            gameObject.GetComponent<ScaleTo>().enabled = true;
            // Returns the tool to its resting spot over 0.2 seconds. The isDone guard stops this
            // snap-back once the task is finished.
            iTween.MoveTo(gameObject, new Vector3(0, -3.92f, 0), .2f);
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            BudAfterPick.SetActive(false);
            gameObject.GetComponent<AudioSource>().enabled = false;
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
        for (int i = 0; i < Dirt.transform.childCount; i++)
        {
            // The overlap test uses the overlay's collider, not this object's, because the overlay
            // is what shows while dragging.
            if (BudAfterPick.GetComponent<BoxCollider>().bounds.Intersects(Dirt.transform.GetChild(i).GetComponent<BoxCollider>().bounds))
            {
                Pbar.SetActive(true);
                gameObject.GetComponent<AudioSource>().enabled = true;
                // Starting from alpha 0, a sprite needs 77 overlapping drag frames to pass 0.99
                // (76 × 0.013 = 0.988, 77 × 0.013 = 1.001), adding about 77 × 0.0025 ≈ 0.19 to the
                // bar.
                if (Dirt.transform.GetChild(i).GetComponent<tk2dSprite>().color.a < 0.99f)
                {
                    Dirt.transform.GetChild(i).GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, Dirt.transform.GetChild(i).GetComponent<tk2dSprite>().color.a + 0.013f);
                    Pbar.transform.GetChild(0).transform.localScale = new Vector3(1f, Pbar.transform.GetChild(0).transform.localScale.y + 0.0025f, 1f);

                }
                else
                {
                    // Pointers is indexed with the same i, so it needs at least as many children
                    // as Dirt.
                    Pointers.transform.GetChild(i).gameObject.SetActive(false);


                }
            }

        }
        // Only children 0 to 4 are checked, so Dirt must have at least five children or GetChild
        // throws. Extra children don't affect completion.
        if (Dirt.transform.GetChild(0).GetComponent<tk2dSprite>().color.a > 0.99f)
        {
            if (Dirt.transform.GetChild(1).GetComponent<tk2dSprite>().color.a > 0.99f)
            {
                if (Dirt.transform.GetChild(2).GetComponent<tk2dSprite>().color.a > 0.99f)
                {
                    if (Dirt.transform.GetChild(3).GetComponent<tk2dSprite>().color.a > 0.99f)
                    {
                        if (Dirt.transform.GetChild(4).GetComponent<tk2dSprite>().color.a > 0.99f)
                        {

                            isDone = true;
                            Destroy(Pointers);
                            onComplete();
                        }
                    }
                }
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
        StarParticles.SetActive(false);
        // Turning the particles off and then on again makes them replay even if they were already
        // active.
        StarParticles.SetActive(true);
        gameObject.GetComponent<AudioSource>().enabled = false;

            NextTool.SetActive(true);
            iTween.MoveTo(gameObject, iTween.Hash("x", -8f, "time", 0.5f, "easetype", iTween.EaseType.linear));
            // iTween's oncomplete finds DestroyObect by name on this object, so renaming that
            // method breaks the cleanup.
            iTween.MoveTo(NextTool, iTween.Hash("x", 0f, "time", 1f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DestroyObect"));

    }

}
