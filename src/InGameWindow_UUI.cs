/*
 * Runs the aiming and launching phase of a round. On enable it resets the player and level,
 * subscribes to score and speed events and places the aim arrow behind a target body part. Before
 * launch, clicking the player aims the arrow and clicking elsewhere drags the camera. A ping-pong
 * gauge value is captured when play starts. During play the shown score eases toward the real
 * score. The round ends once speed stays low long enough, which saves the best score and opens the
 * game-over window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class InGameWindow_UUI : IWindow
{
	public static Action OnStartGame = () => { };

	public Image Fill;

    public Text ScoreText;
	public Text SpeedText;

	public ERagdollPart TargetRagdoll = ERagdollPart.TORS;
	public GameObject PlayButton;
	public GameObject RestartButton;

	public float CurrentScore;

	public float TimeToEnd;
	public float DeltaTimeToEnd;

	public float MinimumMagnitude;
	public float TimeToWaitMagnitude;
	public float DeltaTimeToWaitMagnitude;
	public int IsCanUseTarget;

	Vector3 StartMouse;
	public float DiscardDistance;

	public CameraController CamController;

	public void OnEnable()
	{
		Debug.Log("In GameEnable");
		// Returning early also skips the event subscriptions, while OnDisable still removes them;
		// removing a handler that was never added does nothing for C# events.
		if (!PlayerData.Instance.IsInitialized)
		{
			return;
		}
		PlayerData.IsPlaying = false;
		WindowsManager_UUI.Instance.CurrentWindow = EWindowType.IN_GAME;
		// These are removed again in OnDisable, so re-enabling the window never leaves two copies
		// of a handler attached.
		PlayerData.OnChangeScore += OnChangeScore;
		RagdollHelper.OnChangeBodyMagnitude += OnChangeMagnitude;

		Player.Instance.DeactivateRagdoll();
		Player.Instance.Prepare();
		Level.Instance.Refresh();

		OnStartGame();

		CameraController.Instance.SetCameraWithParameters(45, true);

		WindowsManager_UUI.Instance.ArrowObject.SetActive(true);
		WindowsManager_UUI.Instance.RefreshArrow(new Ray(Camera.main.transform.position, Camera.main.transform.forward));
		// IsCanUseTarget is 1 while aiming at the player, -1 while dragging the camera, and 0
		// before any click.
		IsCanUseTarget = 0;

		PlayButton.SetActive(true);
		RestartButton.SetActive(false);
		CameraController.CanUse = true;

		var targetChild = RagdollHelper.GetHelper(TargetRagdoll);
		if (targetChild != null)
		{
			Debug.Log("Spine found");
			// The arrow is parented to the player and placed 0.2 units behind the target part
			// along the player's forward. It is then swung about the part on world up by minus
			// DeltaAngle.y and finally faced along the player's forward.
			WindowsManager_UUI.Instance.ArrowObject.transform.parent = Player.CachedTransform;
			WindowsManager_UUI.Instance.ArrowObject.transform.position = Player.CachedTransform.rotation * new Vector3(0, 0, -0.2f) + targetChild.transform.position;
			WindowsManager_UUI.Instance.ArrowObject.transform.position = targetChild.transform.position - Player.CachedTransform.forward * 0.2f;
			WindowsManager_UUI.Instance.ArrowObject.transform.localEulerAngles = Vector3.zero;
			WindowsManager_UUI.Instance.ArrowObject.transform.RotateAround(targetChild.transform.position, Vector3.up, -Player.Instance.DeltaAngle.y);
			WindowsManager_UUI.Instance.ArrowObject.transform.forward = Player.CachedTransform.forward;
			// StartGame later passes this body to ActivateRagdoll as the launch target.
			WindowsManager_UUI.Instance.TargetRigidbody = targetChild.Body;
		}
		else
		{
			WindowsManager_UUI.Instance.RefreshArrow(new Ray(Camera.main.transform.position, Camera.main.transform.forward));
		}
	}

	public void OnDisable()
	{
		PlayerData.OnChangeScore -= OnChangeScore;
		RagdollHelper.OnChangeBodyMagnitude -= OnChangeMagnitude;

		if (WindowsManager_UUI.Instance.ArrowObject != null)
		{
			WindowsManager_UUI.Instance.ArrowObject.SetActive(false);
		}

		IsCanUseTarget = -1;
	}

	public void StartGame()
	{
		// The same button acts as a restart during play: it resets the round and shows Play again
		// instead of launching.
		if (PlayerData.IsPlaying)
		{
			PlayerData.IsPlaying = false;
			Player.Instance.DeactivateRagdoll();
			Player.Instance.Prepare();
			Level.Instance.Refresh();

			WindowsManager_UUI.Instance.ArrowObject.SetActive(true);

			if (WindowsManager_UUI.Instance.ScreenSprite != null)
			{
				WindowsManager_UUI.Instance.ScreenSprite.color = new Color(1, 1, 1, 0);
			}

			PlayButton.SetActive(true);
			RestartButton.SetActive(false);
		}
		else
		{
			PlayerData.IsPlaying = true;
			CameraController.CanUse = true;

			CurrentScore = 0;

			PlayButton.SetActive(false);
			RestartButton.SetActive(true);

			if (WindowsManager_UUI.Instance.ScreenSprite != null)
			{
				WindowsManager_UUI.Instance.ScreenSprite.color = new Color(1, 1, 1, 0);
			}
			WindowsManager_UUI.Instance.ArrowObject.SetActive(false);
			// The gauge value at the moment of the press is passed along with the target body and
			// the arrow's transform.
			Player.Instance.ActivateRagdoll(WindowsManager_UUI.Instance.TargetRigidbody, WindowsManager_UUI.Instance.ArrowObject.transform, Fill.fillAmount);
		}
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
        {
			ToMenu();
		}

		if (!PlayerData.IsPlaying)
		{
			// Sweeps 0 to 1 and back each two seconds; at Time.time 1.3 the fill is 0.7.
			Fill.fillAmount = Mathf.PingPong(Time.time, 1);

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit rayHit;
			// The hit flag is ignored; when nothing is hit, rayHit.collider stays null, and the
			// checks below rely on that.
			Physics.Raycast(ray, out rayHit);

			if (Input.GetMouseButtonDown(0) && rayHit.collider != null)
			{
				CamController.StartDrag();

				// A click on the player locks the camera and starts aiming; any other hit frees
				// the camera.
				if (rayHit.collider.gameObject.tag == "Player")
				{
					IsCanUseTarget = 1;
					CameraController.CanUse = false;
					WindowsManager_UUI.Instance.RefreshArrow(ray);
				}
				else
				{
					IsCanUseTarget = -1;
					CameraController.CanUse = true;
				}
			}
			if (Input.GetMouseButton(0))
			{
				CamController.Drag();

				if (IsCanUseTarget == 1)
				{
					// The arrow only follows the pointer while it stays over the player, so
					// dragging off the body leaves the last aim.
					if (rayHit.collider != null && rayHit.collider.gameObject.tag == "Player")
					{
						WindowsManager_UUI.Instance.RefreshArrow(ray);
					}
				}
			}

			if (Input.GetMouseButtonUp(0))
			{
				CameraController.CanUse = true;
				CamController.StopDrag();
			}
		}
		else
		{
			// During play the camera is always free to drag.
			CameraController.CanUse = true;
			if (Input.GetMouseButton(0))
			{
				CamController.Drag();
			}
			else if (Input.GetMouseButtonUp(0))
            {
				CamController.StopDrag();
			}
		}

		// DeltaTimeToEnd counts up to TimeToEnd after each score change and is clamped there,
		// giving SmoothStep an interpolant from 0 to 1.
		if (DeltaTimeToEnd < TimeToEnd)
		{
			DeltaTimeToEnd += Time.deltaTime;
			if (DeltaTimeToEnd >= TimeToEnd)
			{
				DeltaTimeToEnd = TimeToEnd;
			}
		}
		// The interpolant grows each frame while CurrentScore is fed back in, so the shown score
		// eases onto the real score within TimeToEnd seconds.
		CurrentScore = Mathf.SmoothStep(CurrentScore, PlayerData.Instance.Score, DeltaTimeToEnd / TimeToEnd);
		// The cast truncates, so 49.8 shows as 49.
		ScoreText.text = "Score: " + ((int)CurrentScore).ToString();
    }

	void OnChangeScore(int _score)
	{
		// Restarts the easing so each new score is approached from the currently shown value.
		DeltaTimeToEnd = 0;
	}

	void OnChangeMagnitude(float _magnitude)
	{
		// Speed is shown even before launch; only the end-of-round check needs play to be running.
		SpeedText.text = "Speed:\n" + _magnitude.ToString("f1");
		if (!PlayerData.IsPlaying)
		{
			return;
		}
		if (PlayerData.IsPauseMagnitude)
			return;
		// The low-speed time adds Time.deltaTime once per event received, and any reading at or
		// above MinimumMagnitude resets it. The round therefore ends only after a continuous slow
		// stretch of TimeToWaitMagnitude.
		if (_magnitude < MinimumMagnitude)
		{
			DeltaTimeToWaitMagnitude += Time.deltaTime;
			if(DeltaTimeToWaitMagnitude >= TimeToWaitMagnitude)
			{
				PlayerData.IsPlaying = false;
				Player.Instance.StopMoving();

				DeltaTimeToWaitMagnitude = 0;
				// The best score is stored before the window change, so the game-over window that
				// reads it sees the new value.
				PlayerData.Instance.SetBestScore(Level.Instance.Name);
				WindowsManager_UUI.Instance.ChangeWindow(EWindowType.GAME_OVER);

				Debug.Log("End");
			}
		}
		else
		{
			DeltaTimeToWaitMagnitude = 0;
		}
	}

	public void ToMenu()
	{
		// The player is not re-prepared here; the next enable of this window calls Prepare itself.
		PlayerData.IsPlaying = false;
		Player.Instance.DeactivateRagdoll();
		Level.Instance.Refresh();
		WindowsManager_UUI.Instance.ChangeWindow(EWindowType.MAIN);
	}
}
