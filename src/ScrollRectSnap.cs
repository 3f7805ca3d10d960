/*
 * Snaps a horizontal ScrollRect to evenly spaced pages. Start turns the page count into normalized
 * positions. DragBegin, OnScrolling and DragEnd respond to the scroll view's drag and value-change
 * events and decide when and where to snap. EndScrolling picks the target page and the start and
 * end times, and Update then moves the position there and fires the scroll events. The flags
 * scrolling, LerpH, autoScrolling and scrollStarted record which phase is active, and
 * dragStartNearest carries the drag's starting page into EndScrolling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour {
	
	int target;
	float[] points;
	[Tooltip("how many screens or pages are there within the content (steps)")]public int screens = 1;
	/// <summary>
	/// Used as the snap duration in seconds: EndScrolling sets it and adds it to Time.time to get
	/// endTime.
	/// </summary>
	[Tooltip("How quickly the GUI snaps to each panel")]public float snapSpeed ;
	public float inertiaCutoffMagnitude;
	/// <summary>
	/// The events start as empty lambdas so Invoke works with no listeners. Start passes the
	/// current target, Scrolling the page nearest the current position, and End the page just
	/// snapped to.
	/// </summary>
	public Action<int> StartScrollingEvent = (a)=> {} ;
	public Action<int> ScrollingEvent = (a)=> {} ;
	public Action<int> EndScrollingEvent = (a)=> {} ;
	float stepSize ; 
	ScrollRect scroll;			
	/// <summary>
	/// Ten times this value is also the margin beyond 0 and 1 inside which EndScrolling still
	/// snaps.
	/// </summary>
	static float roundValue = 0.001f ;				//within this value of target , it will snap to the correct position
	bool LerpH ;							//do we laerp h
	float targetH ;							//target Normalized h
	[Tooltip("Snap horizontally")]public bool snapInH= true ;		//snap horizontally at all
	bool dragInit =true;					//drag lock, so it won't be called multiple times 
	int dragStartNearest;
	bool autoScrolling ;					//moving between snap points automatically
	bool scrolling;							//user is scrolling
	bool scrollStarted;						//scroll view has started scrolling
	public float scrollSpeed;				//the speed at which we will start snapping

	float startNormalizedPosition;
	float startTime;
	float endTime;

	/// <summary>
	/// Index of the page last chosen by EndScrolling or SetSelectedID.
	/// </summary>
	public int Target {
		get {
			return target;
		}
	}

	void Start(){
		scroll = gameObject.GetComponent<ScrollRect> ();
		scroll.inertia = true;

		if (screens > 1) {
			// Pages are spread over 0..1; e.g. screens = 5 gives stepSize 0.25 and points 0, 0.25,
			// 0.5, 0.75, 1.
			points = new float[screens];	
			stepSize =  1.0f / (screens - 1);
			for (int i = 0; i < screens; i++) {
				points [i] = i * stepSize;
			}
		} else {
			points = new float[1];
			points [0] = 0;
		}

		// Snaps to the nearest page at start-up, as if a drag had just ended.
		EndScrolling (true);
	}
	void Update(){
		//when scrolling is initiated, while the scrolling is still in progress these events are called to update we are scrolling 
		if (scrollStarted) {
			int id = FindActualIndex(scroll.horizontalNormalizedPosition,points,(int)scroll.velocity.x );
			ScrollingEvent.Invoke(id);
		}

		//if we have let go of the dragable content
		//LerpH is true 
		//the lerp the snaps the scroll in between two pieces of content .
		if (!scrolling && LerpH ) {
			// InverseLerp clamps to 0..1, so once endTime passes the position sits exactly on
			// targetH and the check below ends the snap.
			float interpolate = Mathf.InverseLerp(startTime, endTime, Time.time );
			scroll.horizontalNormalizedPosition = Mathf.Lerp(startNormalizedPosition, targetH, interpolate) ;

			if(Mathf.Abs(scroll.horizontalNormalizedPosition -targetH )< roundValue){
					scroll.velocity = new Vector2(1,1);
					scrollStarted = LerpH = false;
					EndScrollingEvent.Invoke(target);
			}
		}

		//once the lerping process stops all variables are reset 
		if (!scrolling  && !LerpH && !autoScrolling && scrollStarted) {
			DragEnd ();
		}

	}

	/// <summary>
	/// Jumps straight to a page with no animation; target must lie between 0 and screens - 1 or the
	/// array index throws.
	/// </summary>
	public void SetSelectedID(int target){
		this.target = target;
		scroll.velocity = new Vector2 (1, 1);
		scroll.horizontalNormalizedPosition = points [target];
	}

	/// <summary>
	/// Once the user has let go, this starts a velocity-timed snap as soon as inertia drops below
	/// scrollSpeed.
	/// </summary>
	public void OnScrolling(){
		if (!autoScrolling && !LerpH && !scrolling) { //for some reasons velocity.x sometimes doesn't reach at least 1 when drag ends --> multiscreen snap doesn't happen and scrollView stays at the previous item
			if (Mathf.Abs (scroll.velocity.x) < scrollSpeed && scrollStarted) {
				EndScrolling (false);
			}
		}
	}
	
	public void DragBegin(){
		//called once when the scrolling begins 
		//find the neares snap point then
		//scrollstarted = scrolling = true , is set 

		if (dragInit) {
			// Records the page the drag began on; EndScrolling compares against it to turn a fast
			// flick into a one-page move.
			dragStartNearest = FindNearest (scroll.horizontalNormalizedPosition, points, (int)scroll.velocity.x, true);
			dragInit = false;
		}
		StartScrollingEvent.Invoke(target);
		autoScrolling = LerpH = false;
		scrollStarted = scrolling = true;
	}

	/// <summary>
	/// A slow release snaps at once with the fixed 0.1 s duration; a fast one is left to inertia
	/// until OnScrolling sees it slow down.
	/// </summary>
	public void DragEnd(){
		if (Mathf.Abs (scroll.velocity.x) < scrollSpeed) {
			EndScrolling (true);
		} 
		scrolling = false;
	}

	void EndScrolling(bool dragEnd = false){
		
		//sets the varoious values so that the snap can happen
		//and turns lerp h true 
		if (!dragEnd) {
			// Faster flicks get longer durations, capped at 0.1 s: velocity 20 gives 0.05 s, while
			// 200 would give 0.5 and is cut to 0.1.
			snapSpeed = Mathf.Abs (scroll.velocity.x) / 400.0f;
		} else {
			snapSpeed = 0.1f;
		}

		if (snapSpeed > .1f) {
			snapSpeed = 0.1f;
		}

		int curPos = FindNearest(scroll.horizontalNormalizedPosition, points, (int)scroll.velocity.x, dragEnd);

		// A flick that stays nearest the start page still moves one page if the velocity exceeds
		// inertiaCutoffMagnitude. Negative x velocity goes to the next page and positive to the
		// previous, clamped to the ends.
		if (curPos == dragStartNearest) {
			if (scroll.velocity.sqrMagnitude > inertiaCutoffMagnitude * inertiaCutoffMagnitude) {
				if (scroll.velocity.x < 0) {
					curPos = dragStartNearest + 1;
				} else if (scroll.velocity.x > 1) {
					curPos = dragStartNearest - 1;
				}
				curPos = Mathf.Clamp (curPos, 0, points.Length - 1);
			}
		}

		// Only snaps while the position is no more than 0.01 beyond either end.
		if (scroll.horizontal && snapInH && scroll.horizontalNormalizedPosition >  -roundValue*10f &&
			scroll.horizontalNormalizedPosition <1+ roundValue*10f ){
			targetH = points[curPos];
			autoScrolling  =  LerpH = true ;
			scroll.velocity = new Vector2(1,1) ;
			startNormalizedPosition = scroll.horizontalNormalizedPosition;
			target = curPos; // index of content we snapped to 
			startTime = Time.time;
			endTime = Time.time + (snapSpeed );
		}

		// Re-arms DragBegin so the next drag records a fresh start page.
		dragInit = true;
	}

	/// <summary>
	/// Returns the nearest point, but while moving it only counts points on the side the velocity
	/// heads toward, unless this is a drag end or the point is within a quarter step. E.g. f = 0.4,
	/// step 0.25, velocity -50: 0.25 lies behind and 0.15 away, so it is skipped and index 2 (0.5)
	/// wins.
	/// </summary>
	int FindNearest(float f, float[] array,int horizontalDirection,bool isDragEnd=false) {
		float distance = Mathf.Infinity;
		int output = 0;

		for (int index = 0; index < array.Length; index++) {
			// Strict less-than keeps the lower index on ties. The velocity was cast to int, so
			// speeds under 1 count as zero, and Negative treats zero as the positive direction.
			if (Mathf.Abs (array [index] - f) < distance) {
				//not easy to explain... but these if statements are litte wierd, this is what made sense to me 
				if ((Negative(f - array [index]) == Negative(horizontalDirection)) || isDragEnd ||Mathf.Abs (array [index] - f)< stepSize/4f) {
					distance = Mathf.Abs (array [index] - f);
					output = index;
				}
			}
		}

		return output;
	}

	/// <summary>
	/// Plain nearest point by position, used for the per-frame ScrollingEvent.
	/// </summary>
	int FindActualIndex(float f, float[] array,int horizontalDirection) {
		// will return the index of the position on the scrollView
		// dependent not on direction but position
		float distance = Mathf.Infinity;
		int output = 0;
		for (int index = 0; index < array.Length; index++) {
			if (Mathf.Abs (array [index] - f) < distance) {
				distance = Mathf.Abs (array [index] - f);
				output = index;
			}
		}

		return output;
	}

	bool Negative(float n){
		return n < 0 ? true : false;
	}
}
