using UnityEngine;

public class TattooMachine : MonoBehaviour {
	/// <summary>
	/// Star particle for tou can use
	/// </summary>
	public GameObject StarPart;

	/// <summary>
	/// Ink bottle on hand bottle
	/// </summary>
	public GameObject TubeOnhand;

	/// <summary>
	/// Ink dropping effect
	/// </summary>
	public GameObject Tubeeffect;

	/// <summary>
	/// Next tool maching object
	/// </summary>
	public GameObject Nexttool;

	/// <summary>
	/// Mask wound mask
	/// </summary>
	public GameObject DepthMask;

	/// <summary>
	/// You should draw on this mask collidr objects
	/// </summary>
	public GameObject MaskCollider;

	/// <summary>
	/// Maching pointer for knowing where user should work
	/// </summary>
	public GameObject MachinePointer;

	/// <summary>
	/// Camera
	/// </summary>
	public GameObject CameraButton;

	/// <summary>
	/// When wounding mask finish this mask enable
	/// </summary>
	public GameObject[] Mask;

	/// <summary>
	/// Collider for when user drag maching this will onn 
	/// </summary>
	public GameObject[] EndCollider;

	/// <summary>
	/// Star clonw effect here
	/// </summary>
	public GameObject Clone;

	/// <summary>
	/// Progress bar here
	/// </summary>
	public GameObject PBar;
	private Vector3 ScreenPoint;
	private Vector3 Offset;
	private bool IsUpdate;
	private bool Isdone;
	public int count;
	bool isDragging = false;

	bool IsDone = false;

	// Use this for initialization
	void Start ()
	{
		DepthMask.SetActive (true);
		Tubeeffect.SetActive (true);
		// The fill child starts at zero height; each end collider crossed adds 0.2, so five
		// crossings fill it to 1.
		PBar.transform.GetChild (0).gameObject.transform.localScale = new Vector3 (1, 0, 1);
		// Tags are looked up once here, so masks or colliders activated later are never checked.
		Mask = GameObject.FindGameObjectsWithTag ("Mask");
		EndCollider = GameObject.FindGameObjectsWithTag ("Collider");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (IsUpdate == true) {
			// Alpha drops 0.005 per frame with no floor, so at 60 frames per second the bottle is
			// fully faded in about 3.3 seconds.
			TubeOnhand.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, TubeOnhand.GetComponent<tk2dSprite> ().color.a - 0.005f);

		}
	
	}

	void OnMouseDown ()
	{
		if (Isdone == false) {
			this.gameObject.transform.localScale = new Vector3 (1, 1, 1);
			this.gameObject.GetComponent<ScaleTo> ().enabled = false;
			this.gameObject.GetComponent<AudioSource> ().enabled = true;

			ScreenPoint = Camera.main.WorldToScreenPoint (this.gameObject.transform.position);
			// Offset keeps the grab point under the cursor instead of snapping the pivot to it.
			Offset = this.gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
		}
	}

	void OnMouseUp ()
	{
		if (Isdone == false) {
			this.gameObject.GetComponent<ScaleTo> ().enabled = true;

			// Releasing always sends the machine back to its rest spot, so progress only counts
			// while the button is held.
			this.gameObject.transform.position = new Vector3 (-0.6f, -4.06f, -0.439f);
			this.gameObject.GetComponent<AudioSource> ().enabled = false;
		}
	}

	void OnMouseDrag ()
	{
		if (isDragging == true) {
			return;
		}
		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + Offset;

		transform.position = curPosition;

		for (var i = 0; i < Mask.Length; i++) {
			// The probe is the first child's collider; a mask counts only while its own collider
			// is enabled.
			if (this.gameObject.transform.GetChild (0).GetComponent<BoxCollider> ().bounds.Intersects (Mask [i].gameObject.GetComponent<BoxCollider> ().bounds) && Mask[i].gameObject.GetComponent<BoxCollider> ().enabled == true) {
				MachinePointer.SetActive (false);
				Mask [i].gameObject.SetActive (false);
				IsUpdate = true;
			} 
		}
		for (var i = 0; i < EndCollider.Length; i++) {
			if (this.gameObject.transform.GetChild (0).GetComponent<BoxCollider> ().bounds.Intersects (EndCollider [i].gameObject.GetComponent<BoxCollider> ().bounds) && EndCollider [i].gameObject.GetComponent<BoxCollider> ().enabled == true) {
				// Disabling the collider right after counting makes each end collider add to the
				// progress only once.
				count++;
				EndCollider [i].gameObject.GetComponent<BoxCollider> ().enabled = false;
				Debug.Log (count);
				PBar.transform.GetChild (0).transform.localScale = new Vector3 (1, PBar.transform.GetChild (0).transform.localScale.y + 0.2f, 1);
				// Completion is measured against MaskCollider's child count, not
				// EndCollider.Length, so the two must match.
				if (count == MaskCollider.transform.childCount) {
					PBar.SetActive (false);
					IsUpdate = false;
					OpenCamera ();
					count = 0;
				}
			}

		}
	}

	public void OpenCamera ()
	{
		TubeOnhand.SetActive (false);
		DepthMask.SetActive (false);
		this.gameObject.GetComponent<ScaleTo> ().enabled = false;
		// Setting both flags stops further drags and makes mouse down and up do nothing.
		isDragging = true;
		Isdone = true;
		this.gameObject.transform.position = new Vector3 (-0.6f, -4.06f, -0.439f);
		this.gameObject.GetComponent<AudioSource> ().enabled = false;
		// Turning the star off first restarts it if it was already active.
		StarPart.SetActive (false);
		StarPart.SetActive (true);

		// The short delay lets the star effect show before the tools slide.
		Invoke("AllDone",0.2f);
	}

	public void AllDone ()
	{
		Nexttool.SetActive (true);
		iTween.MoveTo (Nexttool, iTween.Hash ("x", -0.6f, "time", 1, "easetype", iTween.EaseType.linear));
		iTween.MoveTo (this.gameObject, iTween.Hash ("x", -8f, "time", 1, "easetype", iTween.EaseType.linear));
	}
}
