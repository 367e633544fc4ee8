// Stand-in for the Unity engine: only the members that Android_CamControl calls, plus the few
// that the example host sets. Nothing is rendered; the host feeds screen, input and time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Any index other than 0 or 1 gives z in this stub, unlike Unity, which throws for an index
	/// outside 0 to 2.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 up = new Vector3(0, 1, 0);

		public Vector3(float X, float Y, float Z)
		{
			x = X;
			y = Y;
			z = Z;
		}

		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float X, float Y, float Width, float Height)
		{
			x = X;
			y = Y;
			width = Width;
			height = Height;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 forward;

		public void LookAt(Transform target)
		{
			Vector3 Dir = target.position - position;
			float Length = Dir.magnitude;
			forward = new Vector3(Dir.x / Length, Dir.y / Length, Dir.z / Length);
		}
	}

	public class Component
	{
		public Transform transform;
	}

	public class MonoBehaviour : Component
	{
	}

	public class Camera : Component
	{
		public static Camera main;
	}

	public class BoxCollider : Component
	{
		public Vector3 size;
	}

	public class Texture
	{
		public int width, height;
	}

	public class GameObject
	{
		public Transform transform = new Transform();

		public T AddComponent<T>() where T : Component, new()
		{
			T Added = new T { transform = transform };
			if (Added is BoxCollider Box) Physics.colliders.Add(Box);
			return Added;
		}
	}

	public static class Screen
	{
		public static int width, height;
	}

	public static class Time
	{
		public static float deltaTime, fixedTime;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool touching, touchBegan;		// set by the host every frame

		public static bool GetMouseButtonDown(int button) { return button == 0 && touchBegan; }
		public static bool GetMouseButton(int button) { return button == 0 && touching; }
	}

	public static class GUI
	{
		public static List<object> drawn = new List<object>();		// labels and textures of this frame

		public static bool Button(Rect position, string text)
		{
			drawn.Add(text);
			float X = Input.mousePosition.x, Y = Screen.height - Input.mousePosition.y;
			// This stub reports the press on the frame the touch begins; Unity's GUI.Button
			// returns true when the mouse is released over the button.
			return Input.touchBegan && X >= position.x && X < position.x + position.width
				&& Y >= position.y && Y < position.y + position.height;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add(image);
		}
	}

	public static class Application
	{
		public static Action quitting;

		public static void Quit()
		{
			quitting?.Invoke();
		}
	}

	public static class Physics
	{
		public static List<BoxCollider> colliders = new List<BoxCollider>();

		// Nearest hit of the ray on the boxes of the scene, within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool Hit = false;
			foreach (BoxCollider Box in colliders)
			{
				// Near starts at 0, so a ray that starts inside a box hits it at the ray's origin,
				// unlike Unity, where a ray that starts inside a collider does not hit it.
				float Near = 0, Far = maxDistance;
				for (int i = 0; i < 3; i++)
				{
					float Low = Box.transform.position[i] - Box.size[i] / 2 - ray.origin[i];
					float High = Low + Box.size[i];
					if (ray.direction[i] == 0)
					{
						if (Low > 0 || High < 0) Far = -1;
						continue;
					}
					Near = Math.Max(Near, Math.Min(Low / ray.direction[i], High / ray.direction[i]));
					Far = Math.Min(Far, Math.Max(Low / ray.direction[i], High / ray.direction[i]));
				}
				if (Near > Far) continue;
				Hit = true;
				maxDistance = Near;
				hitInfo.point = new Vector3(ray.origin.x + ray.direction.x * Near,
					ray.origin.y + ray.direction.y * Near, ray.origin.z + ray.direction.z * Near);
			}
			return Hit;
		}
	}
}
