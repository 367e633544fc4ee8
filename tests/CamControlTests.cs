/*
 * Runs the camera control through the example host. Each test gets a fresh Host, whose constructor
 * resets the static input, collider and ad state, and then one idle frame. Drag and Idle turn
 * gestures into host frames. The checks read the target, the main camera, and the labels and
 * textures that the last OnGUI drew.
 */
using UnityEngine;
using Xunit;

// Each test runs the camera control in the example host's scene, as the program does.
public class CamControlTests
{
	private Host Game = new Host();
	private Transform Cam { get { return Camera.main.transform; } }
	private Vector3 TargetPos { get { return Game.Target.transform.position; } }

	public CamControlTests()
	{
		Game.Frame("-");
	}

	// The finger comes down at X0, Y0, stays at X1, Y1 for Frames frames, then lifts.
	private void Drag(int X0, int Y0, int X1, int Y1, int Frames = 1)
	{
		Game.Frame(X0 + " " + Y0);
		for (int i = 0; i < Frames; i++) Game.Frame(X1 + " " + Y1);
		Game.Frame("-");
	}

	private void Idle(int Frames)
	{
		for (int i = 0; i < Frames; i++) Game.Frame("-");
	}

	[Fact]
	public void StartSetsUpAdsAndTheTargetEasesAfterTheGpsMarker()
	{
		Assert.Equal("YOUR_PUBLISHER_KEY", AdBuddizBinding.PublisherKey);
		Assert.True(AdBuddizBinding.AdsCached);
		Game.Frame("gps 600 0");
		// One frame moves the target 10 of the 600 units toward the marker, a sixtieth, the same
		// as the host's frame time of 1/60 s.
		Assert.Equal(10, TargetPos.x, 2);
		Idle(600);
		Assert.Equal(600, TargetPos.x, 0);
	}

	[Fact]
	public void PanMovesTheTargetAcrossTheViewAndFarEnoughStopsFollowing()
	{
		Vector3 Before = TargetPos;
		Drag(140, 400, 240, 400);
		Vector3 Moved = TargetPos - Before;
		Assert.Equal(100, Moved.magnitude, 2);
		// The product leaves out y, so a zero here means the move is at right angles to the
		// camera's facing on the ground plane.
		Assert.Equal(0, Moved.x * Cam.forward.x + Moved.z * Cam.forward.z, 2);

		// A 640 px drag pans the target far from the marker, and after that the target stays put
		// when the marker moves.
		Drag(240, 150, 240, 790);
		Vector3 Far = TargetPos;
		Game.Frame("gps 0 300");
		Idle(10);
		Assert.Equal(Far, TargetPos);
	}

	[Fact]
	public void RotateCirclesTheCameraAroundTheTarget()
	{
		Vector3 Before = Cam.position;
		float Distance = (Before - TargetPos).magnitude;
		Drag(150, 50, 350, 50);
		Assert.Equal(Distance, (Cam.position - TargetPos).magnitude, 2);
		// 200 px turn the heading by 1 rad around a circle of radius 500·cos 45°.
		Assert.Equal(2 * 500 * Mathf.Cos(Mathf.PI / 4) * Mathf.Sin(0.5f), (Cam.position - Before).magnitude, 1);
	}

	[Fact]
	public void TiltFollowsTheDragWithinItsLimits()
	{
		Drag(40, 100, 40, 150);
		Assert.Equal(55, Game.Control.AngleVert, 3);
		Drag(40, 50, 40, 750);
		Assert.Equal(Game.Control.AngleVertMax, Game.Control.AngleVert);
	}

	[Fact]
	public void ZoomFollowsTheDragWithinItsLimits()
	{
		Drag(440, 700, 440, 650);
		Assert.Equal(550, Game.Control.Zoom, 2);
		// A held finger keeps the zoom where the drag put it, however long the drag.
		Drag(440, 750, 440, 50, 30);
		Assert.Equal(1320, Game.Control.Zoom, 1);
		for (int i = 0; i < 3; i++) Drag(440, 750, 440, 50);
		Assert.Equal(Game.Control.ZoomMax, Game.Control.Zoom);
		Drag(440, 50, 440, 750, 2);
		Assert.Equal(Game.Control.ZoomMin, Game.Control.Zoom);
	}

	[Fact]
	public void CenterMakesTheTargetFollowAgainAndAsksForAnAd()
	{
		Drag(240, 150, 240, 790);
		// ToString lists the button labels drawn this frame, so the label shows whether the target
		// follows.
		Assert.Contains("Center False", Game.ToString());
		int Ads = AdBuddizBinding.AdsShown;
		float Distance = (TargetPos - Game.GPS.transform.position).magnitude;

		// The stub button measures Y from the top, so 766 from the bottom is 34 from the top, in
		// the top row of buttons.
		Drag(422, 766, 422, 766);
		Idle(10);
		Assert.Contains("Center True", Game.ToString());
		Assert.Equal(Ads + 1, AdBuddizBinding.AdsShown);
		Assert.True((TargetPos - Game.GPS.transform.position).magnitude < Distance);
		Idle(600);
		Assert.Equal(0, TargetPos.x, 0);
		Assert.Equal(0, TargetPos.z, 0);
	}

	[Fact]
	public void NorthTurnsTheCameraToLookNorthFromEitherSide()
	{
		foreach (int EndX in new[] { 350, 50 })
		{
			Drag(200, 50, EndX, 50);
			Drag(316, 766, 316, 766);
			Idle(120);
			Assert.Equal(TargetPos.x, Cam.position.x, 2);
			Assert.True(Cam.position.z < TargetPos.z);
		}
	}

	[Fact]
	public void ExitEndsTheRun()
	{
		Game.Frame("57 766");
		Assert.True(Game.Quit);
	}

	[Fact]
	public void AreaBoundsHoldOnlyTheAxesThatHaveOne()
	{
		// A zero component counts as no bound: x stops at 50 while z still grows past 0.
		Game.Control.AreaMaximum = new Vector3(50, 0, 0);
		Drag(240, 400, 140, 400);
		Assert.Equal(50, TargetPos.x);
		Assert.True(TargetPos.z > 0);
	}

	[Fact]
	public void CameraStandsBackByZoomAboveTheGroundAndLooksAtTheTarget()
	{
		Assert.Equal(500, (Cam.position - TargetPos).magnitude, 2);
		Host.AddGround(new Vector3(0, 2500, 0), new Vector3(100000, 1000, 100000));
		Game.Frame("-");
		Assert.Equal(3800, Cam.position.y, 2);
		Vector3 ToTarget = TargetPos - Cam.position;
		// Forward is a unit vector, so the dot product equals the distance only when forward
		// points straight at the target.
		Assert.Equal(ToTarget.magnitude, ToTarget.x * Cam.forward.x + ToTarget.y * Cam.forward.y + ToTarget.z * Cam.forward.z, 2);
	}

	[Fact]
	public void HelpShowsForTwoSecondsAfterATouch()
	{
		Game.Frame("240 400");
		Assert.Contains("help 5", Game.ToString());
		Idle(110);
		Assert.Contains("help 5", Game.ToString());
		// 110 idle frames are about 1.83 s, and 15 more make about 2.08 s, by which time the five
		// help textures are no longer drawn.
		Idle(15);
		Assert.Contains("help 0", Game.ToString());
	}

	[Fact]
	public void OnlyTheFirstTouchAsksForAnAd()
	{
		Drag(240, 400, 250, 400);
		Drag(240, 400, 250, 400);
		// The Host constructor set the count to 0, so a count of 1 means the second touch asked
		// for no ad.
		Assert.Equal(1, AdBuddizBinding.AdsShown);
	}

	[Theory]
	[InlineData(1, 1, 0.25f)]
	[InlineData(-1, 1, 0.75f)]
	[InlineData(-1, -1, 1.25f)]
	[InlineData(1, -1, 1.75f)]
	[InlineData(1, 0, 0)]
	[InlineData(0, 1, 0.5f)]
	[InlineData(-1, 0, 1)]
	[InlineData(0, -1, 1.5f)]
	[InlineData(0, 0, 1)]
	public void GetAngleGivesTheHeadingFromP1ToP2(float X, float Z, float Turns)
	{
		Vector3 P1 = new Vector3(3, 0, 2);
		// The heading is in radians from +x toward +z, y is ignored (P2's y is 5), and equal
		// points give π.
		Assert.Equal(Turns * Mathf.PI, Game.Control.GetAngle(P1, new Vector3(P1.x + X, 5, P1.z + Z)), 5);
	}
}
