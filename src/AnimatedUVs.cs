/*
 * Scrolls one material's texture offset vertically every frame, with the scroll speed picked by a
 * small state machine. Notification listeners, added in Start and removed in OnDestroy, switch the
 * state and sometimes set speeds directly. Update then eases InitialSpeed toward the current
 * state's target with Mathf.Lerp and adds the resulting rate to the offset. backupSpeed is the
 * cruising speed that the return-to-normal state eases back to.
 */
using UnityEngine;

public class AnimatedUVs : MonoBehaviour
{	
	public int materialIndex;
	public float InitialSpeed = -0.4f;	
	public string textureName = "_MainTex";
	/// <summary>
	/// Scales deltaTime in the destroyed and return-to-normal states, so their lerp progress takes
	/// about 50 seconds to reach 1.
	/// </summary>
	public const float SMOOTH_CHANGE = 0.02f;
	public const float MARGIN_ERROR = 0.05f;

	private Vector2 uvOffset = Vector2.zero;
	private enum eDiferentSpeeds{ kPlayerHitBack, kPlayerHitSide, kTouchedScreen, kReturnToNormal, kPlayerDestroyed, kNoState };
	private eDiferentSpeeds SpeedState;
	private Vector2 uvAnimationRate;
	private float speedIncrement = 0.2f;
	private float backupSpeed;
	/// <summary>
	/// Lerp progress for the timed states; the handlers reset it to zero before entering one so
	/// each ease starts fresh.
	/// </summary>
	private float changeSpeedTime;
	private float backHitSpeed = -0.25f;
	private float sideHitSpeed = -0.25f;
	private float touchScreenSpeed = -1.2f;

	void Start()
	{			
		uvAnimationRate = new Vector2(0.0f, InitialSpeed);
		backupSpeed = InitialSpeed;
		ChangeState(eDiferentSpeeds.kNoState);
		NotificationCenter.defaultCenter.addListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromSide, NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.addListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.addListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener(OnTouchedScreenAccel, NotificationType.OnTouchedScreenAccel);
	}

	void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromSide, NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.removeListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.removeListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener(OnTouchedScreenAccel, NotificationType.OnTouchedScreenAccel);
	}

	void Update()
	{
		if(SpeedState == eDiferentSpeeds.kPlayerDestroyed)
		{
			changeSpeedTime += Time.deltaTime * SMOOTH_CHANGE;
			if(changeSpeedTime < 1.0f)
			{
				// Lerping from the current value with a growing t approaches 0 faster than a
				// linear ramp. Once changeSpeedTime reaches 1 the speed stops changing.
				InitialSpeed = Mathf.Lerp (InitialSpeed, 0.0f, changeSpeedTime);	
			}		
		}
		else if(SpeedState == eDiferentSpeeds.kTouchedScreen)
		{
			InitialSpeed = touchScreenSpeed;
		}
		else if(SpeedState == eDiferentSpeeds.kPlayerHitBack)
		{
			// Unscaled deltaTime, so the back-hit ease lasts about one second before handing over
			// to return-to-normal.
			changeSpeedTime += Time.deltaTime;
			if(changeSpeedTime < 1.0f)
			{
				InitialSpeed = Mathf.Lerp (InitialSpeed, backHitSpeed, changeSpeedTime);
			}
			else
			{
				changeSpeedTime = 0.0f;
				ChangeState(eDiferentSpeeds.kReturnToNormal);
			}
		}
		else if(SpeedState == eDiferentSpeeds.kReturnToNormal)
		{
			changeSpeedTime += Time.deltaTime * SMOOTH_CHANGE;
			if (changeSpeedTime < 1.0f)
			{
				InitialSpeed = Mathf.Lerp (InitialSpeed, backupSpeed, changeSpeedTime);
			}
			
			// Speeds are negative, so this snaps once the speed is within 0.05 of backupSpeed. For
			// example, easing from -0.25 toward -0.4 snaps at -0.35.
			if(InitialSpeed <= (backupSpeed + MARGIN_ERROR))
			{
				InitialSpeed = backupSpeed;
				changeSpeedTime = 0.0f;
				ChangeState(eDiferentSpeeds.kNoState);
			}
		}
		else
		{
			// kNoState holds the cruising speed, so speed-ups take effect on the next frame.
			InitialSpeed = backupSpeed;
		}
		uvAnimationRate.y = InitialSpeed;
		// uvAnimationRate.x stays 0, so only the y offset advances.
		uvOffset += (uvAnimationRate * Time.deltaTime);
		// The offset still accumulates while the renderer is disabled.
		if (renderer.enabled)
		{
			renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}

	#region Notifications
	/// <summary>
	/// Every speed gets 0.2 more negative, so a backupSpeed of -0.4 becomes -0.6.
	/// </summary>
	void OnSpeedUp(Notification note)
	{
		backupSpeed -= speedIncrement;
		backHitSpeed -= speedIncrement;
		sideHitSpeed -= speedIncrement;
		touchScreenSpeed -= speedIncrement;
	}

	void OnTouchedScreenAccel(Notification note)
	{
		BoolNotification newNote = note as BoolNotification;
		if(newNote.varBool)
		{
			ChangeState(eDiferentSpeeds.kTouchedScreen);
		}
		else
		{
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}

	void OnPlayerDestroyed(Notification note)
	{
		changeSpeedTime = 0.0f;
		ChangeState(eDiferentSpeeds.kPlayerDestroyed);
	}

	void OnPlayerHitFromBack(Notification note)
	{
		changeSpeedTime = 0.0f;
		ChangeState(eDiferentSpeeds.kPlayerHitBack);
	}

	void OnPlayerHitFromSide(Notification note)
	{		
		// While the screen is touched a side hit is ignored. Otherwise the speed jumps to
		// sideHitSpeed and then eases back.
		if(SpeedState != eDiferentSpeeds.kTouchedScreen)
		{			
			InitialSpeed = sideHitSpeed;
			changeSpeedTime = 0.0f;
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}

	void OnPressedPlayAgain(Notification note)
	{
		changeSpeedTime = 0.0f;
		ChangeState(eDiferentSpeeds.kReturnToNormal);
	}
	#endregion

	void ChangeState(eDiferentSpeeds _state)
	{
		SpeedState = _state;
	}
}
