/*
 * Drives a new AnimatedUVs in each test as the engine would, with two materials, material index 1
 * and a half-second frame, and checks its speed and texture offset after notifications posted
 * through the shared NotificationCenter. The constructor calls Start and Dispose calls OnDestroy,
 * so each test's instance stops listening before the next test posts to the same defaultCenter.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AnimatedUVsTests : IDisposable
{
	private AnimatedUVs uvs = new AnimatedUVs();

	public AnimatedUVsTests()
	{
		uvs.renderer = new Renderer { materials = new Material[] { new Material(), new Material() } };
		uvs.materialIndex = 1;
		// With a 0.5 s step, the normal speed of -0.4 moves the offset by -0.2 each frame.
		Time.deltaTime = 0.5f;
		call("Start");
	}

	public void Dispose()
	{
		call("OnDestroy");
	}

	private void call(string name)
	{
		typeof(AnimatedUVs).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(uvs, null);
	}

	private void update(int frames)
	{
		for(int i = 0; i < frames; i++)
		{
			call("Update");
		}
	}

	private static void post(NotificationType type)
	{
		NotificationCenter.defaultCenter.postNotification(new Notification(type));
	}

	private static void touch(bool held)
	{
		NotificationCenter.defaultCenter.postNotification(new BoolNotification(NotificationType.OnTouchedScreenAccel, held));
	}

	private float offsetY()
	{
		return uvs.renderer.materials[1].GetTextureOffset(uvs.textureName).y;
	}

	[Fact]
	public void ScrollsAlongVAndKeepsGoingWhileHidden()
	{
		update(1);
		Assert.Equal(-0.2f, offsetY(), 4);
		Assert.Equal(0.0f, uvs.renderer.materials[1].GetTextureOffset(uvs.textureName).x);
		// Only material 1, the chosen index, is scrolled; material 0 keeps no offset.
		Assert.Equal(0.0f, uvs.renderer.materials[0].GetTextureOffset(uvs.textureName).y);
		uvs.renderer.enabled = false;
		update(1);
		Assert.Equal(-0.2f, offsetY(), 4);
		uvs.renderer.enabled = true;
		update(1);
		// The expected -0.6 is two steps of -0.2 past the last shown value, counting the hidden
		// frame.
		Assert.Equal(-0.6f, offsetY(), 4);
	}

	[Fact]
	public void SpeedUpMakesEverySpeedFaster()
	{
		post(NotificationType.OnSpeedUp);
		update(1);
		// Speed-up adds -0.2 both to normal speed, from -0.4 to -0.6, and to touch speed, from
		// -1.2 to -1.4.
		Assert.Equal(-0.6f, uvs.InitialSpeed, 4);
		touch(true);
		update(1);
		Assert.Equal(-1.4f, uvs.InitialSpeed, 4);
	}

	[Fact]
	public void HeldScreenScrollsAtTouchSpeedUntilReleased()
	{
		touch(true);
		update(1);
		Assert.Equal(-1.2f, uvs.InitialSpeed, 4);
		touch(false);
		update(1);
		Assert.Equal(-0.4f, uvs.InitialSpeed, 4);
	}

	[Fact]
	public void BackHitEasesTowardBackHitSpeedForOneSecondThenBack()
	{
		post(NotificationType.OnPlayerHitFromBack);
		update(1);
		// One half-second frame after a back hit, the speed has eased partway from -0.4 to -0.325.
		Assert.Equal(-0.325f, uvs.InitialSpeed, 4);
		update(101);
		Assert.Equal(-0.4f, uvs.InitialSpeed, 4);
	}

	[Fact]
	public void SideHitDropsAtOnceUnlessScreenHeld()
	{
		post(NotificationType.OnPlayerHitFromSide);
		// The side hit takes effect at once, without an Update in between.
		Assert.Equal(-0.25f, uvs.InitialSpeed, 4);
		update(100);
		Assert.Equal(-0.4f, uvs.InitialSpeed, 4);
		touch(true);
		update(1);
		post(NotificationType.OnPlayerHitFromSide);
		// While the screen is held, a side hit leaves touch speed at -1.2.
		Assert.Equal(-1.2f, uvs.InitialSpeed, 4);
	}

	[Fact]
	public void PlayerDestroyedEasesToAStop()
	{
		post(NotificationType.OnPlayerDestroyed);
		update(1);
		Assert.InRange(uvs.InitialSpeed, -0.4f, -0.39f);
		update(200);
		// 200 frames of 0.5 s bring the speed to 0 within four decimals.
		Assert.Equal(0.0f, uvs.InitialSpeed, 4);
	}

	[Fact]
	public void PlayAgainEasesBackToNormalAfterAStop()
	{
		post(NotificationType.OnPlayerDestroyed);
		update(200);
		post(NotificationType.OnPressedPlayAgain);
		update(1);
		// One frame after play again, the speed has left 0 but not yet reached normal speed.
		Assert.InRange(uvs.InitialSpeed, -0.35f, -0.0001f);
		update(100);
		Assert.Equal(-0.4f, uvs.InitialSpeed, 4);
	}

	[Fact]
	public void StopsListeningOnDestroy()
	{
		call("OnDestroy");
		post(NotificationType.OnSpeedUp);
		post(NotificationType.OnPlayerDestroyed);
		update(1);
		Assert.Equal(-0.4f, uvs.InitialSpeed, 4);
	}
}
