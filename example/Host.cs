// Example host: it does the Unity engine's part for Android_CamControl. It builds the scene, sets
// the fields as the inspector would, calls Start once, then for each line of standard input feeds
// one frame of touch and time, calls Update, LateUpdate and OnGUI and prints what the frame left.
//   X Y       the finger is on the screen at pixel X, Y (Y counts from the bottom)
//   -         no finger
//   gps X Z   the GPS marker moves to X, Z
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
	public Android_CamControl Control;
	public GameObject Target = new GameObject(), GPS = new GameObject();
	public bool Quit;
	private int Frames;

	public Host()
	{
		Screen.width = 480;
		Screen.height = 800;
		Input.touching = false;
		Physics.colliders.Clear();
		Application.quitting = () => Quit = true;
		AdBuddizBinding.PublisherKey = null;
		AdBuddizBinding.AdsCached = false;
		AdBuddizBinding.AdsShown = 0;
		AddGround(new Vector3(0, -50, 0), new Vector3(100000, 100, 100000));

		GameObject Cam = new GameObject();
		Camera.main = Cam.AddComponent<Camera>();
		Control = Cam.AddComponent<Android_CamControl>();
		Control.TargetObject = Target;
		Control.GPS_Object = GPS;
		Control.TexturaZones = Control.TexturaRotateVert = Control.TexturaRotateHoriz =
			Control.TexturaMove = Control.TexturaZoom = new Texture { width = 64, height = 64 };
		Call("Start");
	}

	public static void AddGround(Vector3 Center, Vector3 Size)
	{
		GameObject Ground = new GameObject();
		Ground.transform.position = Center;
		Ground.AddComponent<BoxCollider>().size = Size;
	}

	public void Frame(string Line)
	{
		string[] Words = Line.Split(' ');
		bool Held = Input.touching;
		if (Words[0] == "gps")
			GPS.transform.position = new Vector3(float.Parse(Words[1]), 0, float.Parse(Words[2]));
		else
		{
			Held = Words[0] != "-";
			if (Held) Input.mousePosition = new Vector3(float.Parse(Words[0]), float.Parse(Words[1]), 0);
		}
		Input.touchBegan = Held && !Input.touching;
		Input.touching = Held;
		Time.deltaTime = 1 / 60.0f;
		Time.fixedTime = ++Frames / 60.0f;
		GUI.drawn.Clear();
		Call("Update");
		Call("LateUpdate");
		Call("OnGUI");
	}

	private void Call(string Name)
	{
		typeof(Android_CamControl).GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Control, null);
	}

	public override string ToString()
	{
		Transform Cam = Camera.main.transform;
		return "target " + Target.transform.position + " camera " + Cam.position + " facing " + Cam.forward
			+ " zoom " + Control.Zoom + " angle " + Control.AngleVert + " buttons " + string.Join(",", GUI.drawn.OfType<string>())
			+ " help " + GUI.drawn.OfType<Texture>().Count() + " ads " + AdBuddizBinding.AdsShown;
	}

	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host Game = new Host();
		string Line;
		while (!Game.Quit && (Line = Console.ReadLine()) != null)
		{
			Game.Frame(Line);
			Console.WriteLine(Game.Quit ? "Exit pressed: the program ends" : Game.ToString());
		}
	}
}
