/*
 * Snaps a horizontally scrolling grid to the nearest cell and enlarges the centred cell. Pointer
 * down (touchDown) pauses the snap and pointer up (touchUp) computes targetPos. Update eases
 * localPosition toward that target whenever the parent ScrollRect moves slower than 800, then
 * scales each child toward 1.5 or 1.
 */
using UnityEngine;

public class gridsnap : MonoBehaviour {

	UnityEngine.UI.GridLayoutGroup grid;
	RectTransform rect;
	UnityEngine.UI.ScrollRect scrollRect;
	Vector2 targetPos;
	bool done;
	float t;

	// Use this for initialization
	void Start () {
		//getting components attached to gameObject
		grid = GetComponent<UnityEngine.UI.GridLayoutGroup> ();
		rect = GetComponent<RectTransform> ();

		//might be null for default or smooth scroll, so save it once
		scrollRect = GetComponentInParent<UnityEngine.UI.ScrollRect> ();


		//fixes the first element being off screen
		//based off of number of children the rect contains and the size of it's grid
		rect.sizeDelta = new Vector2((transform.childCount + 2) * grid.cellSize.x + (transform.childCount - 1) * grid.spacing.x,rect.sizeDelta.y);

	}

	//Lerp to current cell if velocity is low enough
	public void Update(){
		
		// Frame-rate-scaled easing factor, e.g. about 0.25 per frame at 60 fps; clamped to 1 so a
		// long frame lands on the target.
		t = Time.deltaTime * 15f;

		if (t > 1) {
			t = 1;
		}

		//when velocity is above a certain point
		//immediately update them
		if (Mathf.Abs (scrollRect.velocity.x) > 800 && !done) {
			// While flicking fast, the target is recomputed every frame, so the snap starts from
			// the latest nearest cell once the scroll slows.
			touchUp ();
		}

		//if the scrollViewRect is below the velocity
		//used to snap to the grid
		if (!done) {
			
			if (Mathf.Abs (scrollRect.velocity.x) < 800) {

				rect.localPosition = Vector2.Lerp (rect.localPosition, targetPos, t);

				//Not by transform.position, not worried differences here.
				if (Vector3.Distance (rect.localPosition, targetPos) < 0.001f) {

					rect.localPosition = targetPos;
					// Stops easing until the next touchUp.
					done = true;
				}
			}

		}
			//calculating the pos for scale indicator
			Vector2 cellPos = new Vector2 (Mathf.Round (rect.localPosition.x / (grid.cellSize.x + grid.spacing.x)) * (grid.cellSize.x + grid.spacing.x) * -1, 0);

			//moving through the hierarchy, scaling them up when they are
			//in the correct position
			for (int i = 0; i < transform.childCount; i++) {

				// A child counts as centred only if its x exactly equals the negated nearest-cell
				// offset, so the scale-up depends on exact float equality.
				Transform elementTransform = transform.GetChild (i);

				//checks to see if the child transform's pos is = to the calculated pos
				if (elementTransform.localPosition.x == cellPos.x) {

					//scale up
					elementTransform.localScale = Vector3.Lerp (elementTransform.localScale, new Vector3 (1.5f, 1.5f, 1), t);
				} else {
					//scale down
					elementTransform.localScale = Vector3.Lerp (elementTransform.localScale, new Vector3 (1f, 1f, 1), t);
				}
			}
	}


	//called from the touch trigger component, as pointer down
	public void touchDown(){

		// Halts the easing so the finger drags freely.
		done = true;
	}

	//same as above, as pointer up
	public void touchUp(){

		//calculates the nearest cell in units
		float targetX = (Mathf.Round(rect.localPosition.x / (grid.cellSize.x + grid.spacing.x)) * (grid.cellSize.x + grid.spacing.x));

		//mininum of the calcualted cell pos or how far off the grid you can stray
		//to the either extreme ends.
		targetX = Mathf.Sign(targetX) * Mathf.Min(Mathf.Abs(targetX), (rect.rect.width - scrollRect.GetComponent<RectTransform>().rect.width) / 2);

		//use vector2 as I am using units here, not pixels. finally setting the calculated pos
		targetPos = new Vector2 (targetX,0);
		// E.g. pitch 110 and x = -240 round to -220; with 740-wide content in a 300-wide view the
		// limit is 220, so targetPos.x = -220. Clearing done restarts the easing.
		done = false;
	}
}
