/*
 * Lets the player drag an ink tube onto a pointer target; a hit fills in the wound sprite and then
 * hands over to the next tool. Pressing shows the pointer and tilts and enlarges the tube, and
 * releasing snaps it back to its rest spot. When the tube's collider meets the pointer's collider
 * during a drag, IsDone and isDragging lock out further input. Update then fades Wounds in, and
 * OnComplete runs three seconds later. OnComplete then calls AllDone after 0.2 seconds.
 */
using UnityEngine;

public class TubeDrag : MonoBehaviour {

	/// <summary>
	/// Ink drop effect
	/// </summary>
	public GameObject TubeEffect;

	/// <summary>
	/// Next tool for machine
	/// </summary>
	public GameObject NextTool;

	/// <summary>
	/// Star effect whe you done tattooing
	/// </summary>
	public GameObject StarParticles;
	public GameObject TubePointer;

	/// <summary>
	/// Wounds for tattooing when you hit with this ink wound will fill this wounds
	/// </summary>
	public GameObject Wounds;
	GameObject Wound2;
	bool IsDone = false;
	bool isDragging = false;
	private Vector3 ScreenPoint;
	private Vector3 Offset;
	private bool IsUpdate;
	private bool IsUpdate1;
	private bool IsUpdate2;
	private int count;

	
	// Update is called once per frame
	void Update ()
	{
		// Alpha rises 0.005 per frame, so the total depends on frame rate: 180 frames at 60 fps
		// add 0.9.
		if (IsUpdate == true) {
			
			Wounds.GetComponent<tk2dSprite>().color = new Color (1,1, 1, Wounds.GetComponent<tk2dSprite>().color.a+0.005f);
		}
	
	}

	void OnMouseDown ()
	{
		if (IsDone == false) {
			isDragging = false;

			TubePointer.SetActive (true);

			iTween. ScaleTo (this.gameObject, iTween.Hash ("x", 0.8f, "y", 0.8f, "time", 0.1f, "easetype", iTween.EaseType.linear));
			iTween.RotateTo (this.gameObject, iTween.Hash ("z", 52.6f, "time", 0.1f, "easetype", iTween.EaseType.linear));

			ScreenPoint = Camera.main.WorldToScreenPoint (this.gameObject.transform.position);
			// Stores the gap between the tube and the cursor's world point, so dragging keeps the
			// grab point instead of jumping the tube's centre to the cursor.
			Offset = this.gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
			this.gameObject.GetComponent<ScaleTo> ().enabled = false;
		}
	}

	void OnMouseUp ()
	{
		if (IsDone == false) {
			TubePointer.SetActive (false);

			iTween. ScaleTo (this.gameObject, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", 0.5f, "easetype", iTween.EaseType.linear));
			iTween.RotateTo (this.gameObject, iTween.Hash ("z", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
			this.gameObject.transform.position = new Vector3 (-0.05f, -3.8f, 0f);
			this.gameObject.GetComponent<ScaleTo> ().enabled = true;
		}

	}

	void OnMouseDrag ()
	{
		// Once a hit sets isDragging, nothing clears it, because OnMouseDown only resets it while
		// IsDone is still false.
		if (isDragging == true) {
			return;
		}

		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + Offset;
		transform.position = curPosition;
		if (gameObject.GetComponent<BoxCollider> ().bounds.Intersects (TubePointer.GetComponent<BoxCollider> ().bounds)) {
			TubePointer.SetActive (false);
			IsUpdate = true;
			// Parks the tube 0.6 right of and 0.8 above the pointer while ink drops.
			this.gameObject.transform.position = new Vector3 (TubePointer.transform.position.x + 0.6f, TubePointer.transform.position.y + 0.8f, 0);

			iTween.ScaleTo (TubeEffect, iTween.Hash ("x", 1, "y", 1, "time", 2.9f, "easetype", iTween.EaseType.linear));
			IsDone = true;

			isDragging = true;
			// The 3 second delay outlasts the 2.9 second TubeEffect scale, so the effect finishes
			// first.
			Invoke ("OnComplete", 3f);
		}

	}

	public void OnComplete ()
	{
		IsUpdate = false;

		iTween. ScaleTo (this.gameObject, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", 0.5f, "easetype", iTween.EaseType.linear));
		iTween.RotateTo (this.gameObject, iTween.Hash ("z", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
		this.gameObject.transform.position = new Vector3 (-0.05f, -3.8f, -4.5f);
		StarParticles.SetActive (true);
		Invoke("AllDone",0.2f);
	}

	public void AllDone ()
	{
		NextTool.SetActive (true);
		// Both tweens take one second, so the next tool slides to x -0.6 while the tube leaves to
		// x -8.
		iTween.MoveTo (NextTool, iTween.Hash ("x", -0.6f, "time", 1, "easetype", iTween.EaseType.linear));
		iTween.MoveTo (this.gameObject, iTween.Hash ("x", -8f, "time", 1, "easetype", iTween.EaseType.linear));
	}

}
