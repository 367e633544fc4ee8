/*
 * Drives an Android map camera that orbits a target object, from single-pointer input and three
 * on-screen buttons. Update sorts each touch by where it lands into pan, orbit, tilt or zoom and
 * applies the drag against values saved at touch-down. It then eases the target toward the GPS
 * object and the heading toward north, and clamps the target to the area box. LateUpdate places
 * the main camera from AngleHoriz, AngleVert and Zoom, keeps it above the ground and aims it at
 * the target. OnGUI draws the buttons and the help overlay, whose visibility is timed by the other
 * two methods.
 */
using UnityEngine;

public class Android_CamControl : MonoBehaviour {
	public GameObject TargetObject;			// Target
	public GameObject GPS_Object;
	
	public float Zoom = 500.0f;				// Zoom lenght
	public float ZoomMin = 500.0f;
	public float ZoomMax = 10000.0f;
	
	public float AngleVert = 45.0f;			// Angle between camera and ground
	public float AngleVertMin = 15.0f;
	public float AngleVertMax = 89.9f;
	
	public Texture TexturaZones;
	public Texture TexturaRotateVert;
	public Texture TexturaRotateHoriz;
	public Texture TexturaMove;
	public Texture TexturaZoom;
	
	/// <summary>
	/// A component left at zero switches off that bound; Update tests each component on its own.
	/// </summary>
	public Vector3 AreaMinimum;				//Zone camera can go
	public Vector3 AreaMaximum;
	
	//PRIVATE
	private byte VisibleHelp;
	private float LastVisibleHelp;

	/// <summary>
	/// Gesture picked at touch-down: 0 pan, 1 orbit, 2 tilt, 3 zoom; it stays fixed until the next
	/// touch.
	/// </summary>
	private int CurrType;
	private Vector2 MousePointDown;
	private Vector3 TargetPosMouseDown;
	/// <summary>
	/// In radians, in the XZ plane, measured from +X toward +Z, matching GetAngle.
	/// </summary>
	private float AngleHoriz = 1.7f; 			// Angle between camera and I axe
	private float AngleHorizMouseDown;
	private float AngleVertMouseDown;
	private float ZoomMouseDown;
	private bool FollowGPS;
	private bool FollowNorth;
	/// <summary>
	/// Target's offset from the GPS object, kept so following keeps a panned view in place.
	/// </summary>
	private Vector2 FollowOffset;
	private bool AdShown;
	
	void Start()
	{
		AdBuddizBinding.SetAndroidPublisherKey("YOUR_PUBLISHER_KEY");
		FollowGPS = true;
		AdBuddizBinding.CacheAds();
	}

	void    Update () {
		Vector3 Pos;
		
		if (Input.GetMouseButtonDown(0))
		{
			// Both are screen fractions; PY is counted from the top because mousePosition starts
			// at the bottom.
			float PX = Input.mousePosition.x / Screen.width;
			float PY = (Screen.height - Input.mousePosition.y) / Screen.height;
			
			// The side strips are checked first, so a touch in a bottom corner tilts or zooms
			// rather than orbiting.
			if (PX < 0.17f) 		CurrType = 2;	//VertCam
			else
			if (PX > 0.83f) 		CurrType = 3;	//Zoom
			else
			if (PY > 0.83f)			CurrType = 1;	//HorisCam
			else					CurrType = 0;	//Move
			
			MousePointDown.x = Input.mousePosition.x;
			MousePointDown.y = Input.mousePosition.y;
			TargetPosMouseDown = TargetObject.transform.position;
			
			// Re-reading the heading from the actual camera keeps the saved angle in step with
			// where the camera really is.
			AngleHoriz = GetAngle(transform.position, TargetObject.transform.position);
			AngleHorizMouseDown = AngleHoriz;
			AngleVertMouseDown = AngleVert;
			ZoomMouseDown = Zoom;
			
			VisibleHelp = 255;
			LastVisibleHelp = Time.fixedTime;
			FollowNorth = false;
		}
		
		if (Input.GetMouseButton(0))
		{
			// AdShown is never reset, so this drag ad shows once per run.
			if (!AdShown) {
				AdShown = true;
				AdBuddizBinding.ShowAd ();
			}
			//MOVE
			if (CurrType == 0) 
			{
				Vector2 V1 = new Vector2();
				Vector2 V2 = new Vector2();
				
				float KX, SX;
				KX = Mathf.Cos(AngleHoriz);
				SX = Mathf.Sin(AngleHoriz);
				
				// The drag is scaled by Zoom/500 so panning keeps pace with the view at any
				// height, then rotated by the heading. With Zoom 1000, AngleHoriz 0 and a 50 px
				// upward drag, V1 is (100, 0), V2 is the same, and the target x moves 100 below
				// its touch-down x.
				V1.x = (Input.mousePosition.y - MousePointDown.y) * Zoom / 500.0f;
				V1.y = (Input.mousePosition.x - MousePointDown.x) * Zoom / 500.0f * (-1.0f);
				
				V2.x = V1.x * KX - V1.y * SX;
				V2.y = V1.y * KX + V1.x * SX;
				
				Pos = TargetObject.transform.position;
				Pos.x = TargetPosMouseDown.x - V2.x;
				Pos.z = TargetPosMouseDown.z - V2.y;
				TargetObject.transform.position = Pos;
				
				FollowOffset.x = TargetObject.transform.position.x - GPS_Object.transform.position.x;
				FollowOffset.y = TargetObject.transform.position.z - GPS_Object.transform.position.z;
				
				// Dragging farther than Zoom away from the GPS object ends following; the Center
				// button turns it back on.
				if (Mathf.Sqrt(Mathf.Pow(FollowOffset.x, 2) + Mathf.Pow(FollowOffset.y, 2)) > Zoom) FollowGPS = false;
			}
			
			//ROTATE
			if (CurrType == 1)
			{
				// 200 px of horizontal drag turns the heading by one radian.
				AngleHoriz = AngleHorizMouseDown - (Input.mousePosition.x - MousePointDown.x) / 200.0f;
			}
			
			//CAM VERTICAL ANGLE
			if (CurrType == 2)
			{
				// 5 px of vertical drag tilts by one degree.
				AngleVert = AngleVertMouseDown + (Input.mousePosition.y - MousePointDown.y) / 5.0f;
				if (AngleVert < AngleVertMin) AngleVert = AngleVertMin;
				if (AngleVert > AngleVertMax) AngleVert = AngleVertMax;
			}
			
			//CAM ZOOM
			if (CurrType == 3)
			{
				// The scale uses the Zoom at touch-down, so zooming speeds up as you zoom out. With
				// Zoom 5000 and ZoomMax 10000, a 10 px drag upward takes 100 off ZoomMouseDown.
				Zoom = ZoomMouseDown - (Input.mousePosition.y - MousePointDown.y) * (ZoomMouseDown / ZoomMax) * 20f;
				if (Zoom < ZoomMin) Zoom = ZoomMin;
				if (Zoom > ZoomMax) Zoom = ZoomMax;
			}
		}
		
		if (FollowGPS == true)
		{
			Pos = TargetObject.transform.position;
			// Lerp with Time.deltaTime closes about that fraction of the gap each frame, so the
			// target eases toward the GPS object plus the offset.
			Pos.x = Mathf.Lerp(TargetObject.transform.position.x, GPS_Object.transform.position.x + FollowOffset.x, Time.deltaTime);
			Pos.z = Mathf.Lerp(TargetObject.transform.position.z, GPS_Object.transform.position.z + FollowOffset.y, Time.deltaTime);
			TargetObject.transform.position = Pos;
		}
		
		if (FollowNorth == true)
		{
			float AngleHorizDegree;
			// Heading converted to degrees away from 90°, which is the north-facing value this
			// block eases toward.
			AngleHorizDegree = AngleHoriz * 180 / Mathf.PI - 90;
					
			while (AngleHorizDegree < 0) AngleHorizDegree += 360;
		
			if ((AngleHorizDegree >= 0.5f) && (AngleHorizDegree <= 359.5))
			{
				// Each frame shrinks the gap by the factor (1 - 10·deltaTime), going the short way
				// round. At 90° and deltaTime 0.02 it becomes 72°; above 180° the gap to 360 is
				// shrunk instead.
				if (AngleHorizDegree < 180)
						AngleHorizDegree *= (1 - 10 * Time.deltaTime);
					else
						AngleHorizDegree = 360 - (360 - AngleHorizDegree) * (1 - 10 * Time.deltaTime);
			
				AngleHoriz = (AngleHorizDegree + 90) * Mathf.PI / 180;
			}
			else
			{
				// Within half a degree it snaps to π/2 and stops easing.
				FollowNorth = false;
				AngleHoriz = Mathf.PI / 2;
			}
		}
		
	
		if (AreaMinimum.x != 0)
		if (TargetObject.transform.position.x < AreaMinimum.x)
		{
			Pos = TargetObject.transform.position;
			Pos.x = AreaMinimum.x;
			TargetObject.transform.position = Pos;
		}
		
		if (AreaMinimum.y != 0)
		if (TargetObject.transform.position.y < AreaMinimum.y)
		{
			Pos = TargetObject.transform.position;
			Pos.y = AreaMinimum.y;
			TargetObject.transform.position = Pos;
		}
		
		if (AreaMinimum.z != 0)
		if (TargetObject.transform.position.z < AreaMinimum.z)
		{
			Pos = TargetObject.transform.position;
			Pos.z = AreaMinimum.z;
			TargetObject.transform.position = Pos;
		}
			
		
		if (AreaMaximum.x != 0)
		if (TargetObject.transform.position.x > AreaMaximum.x)
		{
			Pos = TargetObject.transform.position;
			Pos.x = AreaMaximum.x;
			TargetObject.transform.position = Pos;
		}
		
		if (AreaMaximum.y != 0)
		if (TargetObject.transform.position.y > AreaMaximum.y)
		{
			Pos = TargetObject.transform.position;
			Pos.y = AreaMaximum.y;
			TargetObject.transform.position = Pos;
		}
		
		if (AreaMaximum.z != 0)
		if (TargetObject.transform.position.z > AreaMaximum.z)
		{
			Pos = TargetObject.transform.position;
			Pos.z = AreaMaximum.z;
			TargetObject.transform.position = Pos;
		}
	}
	
	
	void LateUpdate ()
	{
		//Visible time 2sec
		if (VisibleHelp>0)
	    if ( (Time.fixedTime - LastVisibleHelp) > 2)
			VisibleHelp = 0;
			
		
		Ray GroundRay;
		RaycastHit GroundHit;
		
		float CamY;
		Vector3 Pos;
		
		GroundRay = new Ray();
		GroundHit = new RaycastHit();
		
		CamY = 0.0f;
		
		// Target height is forced to 2000, so the camera height below is measured from that level.
		GroundRay.origin = new Vector3(TargetObject.transform.position.x, 10000, TargetObject.transform.position.z);
		GroundRay.direction = -Vector3.up;
		
		Pos = TargetObject.transform.position;
		Pos.y = 2000;
		TargetObject.transform.position = Pos;
		
		Pos = Camera.main.transform.position;
		// Orbit position: Zoom·cos(tilt) back along the heading and Zoom·sin(tilt) above the
		// target. With Zoom 1000 and tilt 45°, both are about 707.
		Pos.x = TargetObject.transform.position.x - Mathf.Cos(AngleHoriz) * Zoom * Mathf.Cos(AngleVert * Mathf.PI / 180);
        Pos.z = TargetObject.transform.position.z - Mathf.Sin(AngleHoriz) * Zoom * Mathf.Cos(AngleVert * Mathf.PI / 180);
		Camera.main.transform.position = Pos;
        CamY = TargetObject.transform.position.y + Mathf.Sin(AngleVert * Mathf.PI / 180) * Zoom;
	
        // A ray cast straight down from 10000 under the camera finds the terrain; the camera is
        // then lifted to at least 800 above the hit point.
        GroundRay.origin = new Vector3(Camera.main.transform.position.x, 10000, Camera.main.transform.position.z);
		GroundRay.direction = -Vector3.up;
		
		if (Physics.Raycast(GroundRay, out GroundHit, 10000))
			if (CamY < GroundHit.point.y + 800) CamY = GroundHit.point.y + 800;
		
		Pos = Camera.main.transform.position;
		Pos.y = CamY;
		Camera.main.transform.position = Pos;
		Camera.main.transform.LookAt(TargetObject.transform);
	}
	
	void OnGUI() {
		// The smaller screen side sizes the buttons, so they scale the same in portrait and
		// landscape.
		float ButtonCore = Screen.width;
		if (Screen.height < ButtonCore) ButtonCore = Screen.height;

		if (GUI.Button(new Rect(ButtonCore * 0.02f, ButtonCore * 0.02f, ButtonCore * 0.2f, ButtonCore * 0.1f), "Exit"))
			Application.Quit();
		
		// The label shows whether following is on. Pressing it clears the offset so the target
		// eases back onto the GPS object, and shows an ad.
		if (GUI.Button(new Rect(Screen.width - ButtonCore * 0.22f, ButtonCore * 0.02f, ButtonCore * 0.2f, ButtonCore * 0.1f), "Center " + FollowGPS))
		{
			FollowGPS = true;
			FollowOffset.x = 0;
			FollowOffset.y = 0;		
			AdBuddizBinding.ShowAd();
		}
			
		if (GUI.Button(new Rect(Screen.width - ButtonCore * 0.44f, ButtonCore * 0.02f, ButtonCore * 0.2f, ButtonCore * 0.1f), "North"))
			FollowNorth = true;		
		
		//Draw Help
		if (VisibleHelp>0)
		{
			Vector2 POS = new Vector2();
				
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),TexturaZones);
				
			// Each hint is placed inside the touch zone it describes, using the same 0.17 and 0.83
			// splits as Update.
			POS.x = (Screen.width * 0.17f - TexturaRotateVert.width) * 0.25f;
			POS.y = (Screen.height - TexturaRotateVert.height) / 2;
			GUI.DrawTexture(new Rect(POS.x, POS.y,
									TexturaRotateVert.width, TexturaRotateVert.height),
									TexturaRotateVert);
				
			POS.x = Screen.width * 0.83f - TexturaMove.width;
			POS.y = Screen.height * 0.83f - TexturaMove.height;
			GUI.DrawTexture(new Rect(POS.x, POS.y,
									TexturaMove.width, TexturaMove.height),
									TexturaMove);
									
			POS.x = Screen.width * 0.83f + (Screen.width * 0.17f - TexturaZoom.width)*0.75f;
			POS.y = (Screen.height - TexturaZoom.height) / 2;
			GUI.DrawTexture(new Rect(POS.x, POS.y,
									TexturaZoom.width, TexturaZoom.height),
									TexturaZoom);
			
			POS.x = Screen.width * 0.17f + (Screen.width * 0.66f - TexturaRotateHoriz.width) / 2.0f;
			POS.y = Screen.height * 0.83f + (Screen.height * 0.17f - TexturaRotateHoriz.height)*0.75f;
			GUI.DrawTexture(new Rect(POS.x, POS.y,
									TexturaRotateHoriz.width, TexturaRotateHoriz.height),
									TexturaRotateHoriz);
		}
}
	
	/// <summary>
	/// Returns the direction from P1 to P2 in the XZ plane as an angle in [0, 2π), from +X toward
	/// +Z. The axis-aligned cases avoid dividing by zero. Otherwise atan of |dz|/|dx| is put in the
	/// right quadrant: for a step of (1, 1) it returns π/4, and for (-1, -1) it returns 5π/4. Equal
	/// points return π.
	/// </summary>
	public float GetAngle(Vector3 P1, Vector3 P2)
	{
		float Result;

		if (P1.z == P2.z)
        {
            if (P1.x < P2.x) Result = 0;
                else
                Result = Mathf.PI;
			
			return Result;
        }

        if (P1.x == P2.x)
        {
            if (P1.z < P2.z) Result = Mathf.PI / 2;
                else
                Result = 3 * Mathf.PI / 2;
			
			return Result;
        }

        Result = Mathf.Atan(Mathf.Abs(P2.z - P1.z) /
                             Mathf.Abs(P2.x - P1.x));

        if (P1.x < P2.x)
        {
            if (P1.z > P2.z)
                Result = 2 * Mathf.PI - Result;
        }
        else
            if (P1.z < P2.z)
                Result = Mathf.PI - Result;
            else
                Result = Mathf.PI + Result;
        return Result;

	}
}
