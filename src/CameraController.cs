/*
 * Orbits the player camera around a target, the ragdoll torso by default, using yaw and pitch
 * angles in _x and _y and a distance. Drag, StartDrag, OnDrag and StopDrag turn one-finger or
 * mouse drags into angle changes and two-finger pinches into distance changes. Update then eases
 * the camera toward the result while the static CanUse flag is true. SetCameraWithParameters
 * instead places the camera at once relative to the player's heading.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviourSingleton<CameraController> {
	public static bool CanUse = false;
	public Transform PlayerCamera;
	public Transform Target;
	public bool IsDrag;
	public bool IsScale;

	public float StartScale;
	public float PercentScale;
	public float ChangeScale;
	public float ActiveScale;
	public float OldScale;

	public float Distance;
	public float StartDistance;
	public float ChangeDistance;
	public float Smooth;

	private Vector3 lastMousePos;
	private Vector3 StartRotation;

	[SerializeField]
	public float _x = 0.0f;

	[SerializeField]
	public float _y = 0.0f;

	public void Update()
	{
		if (Target == null)
			return;

		if (!CanUse)
			return;

		if (IsScale)
		{
			// The distance scales by the ratio of the current to the previous finger spacing. For
			// example, a change from 100 to 120 pixels multiplies Distance by 1.2, and the result
			// is clamped to the range 2 to 10.
			ActiveScale = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
			Distance *= ActiveScale / OldScale;
			Distance = Mathf.Clamp(Distance, 2f, 10f);
			OldScale = ActiveScale;
		}
	
		// Keeps the yaw within -360 to 360 degrees, while pitch is limited to 60 degrees up or
		// down.
		if (_x > 360f)
			_x -= 360f;

		if (_x < -360f)
			_x += 360f;

		_y = Mathf.Clamp(_y, -60f, 60f);

		Quaternion rotation = Quaternion.Euler(new Vector3(-_y , _x, 0f));
		// Each frame moves only a Time.deltaTime * Smooth fraction of the way from the current
		// rotation, so the camera eases toward the angles instead of snapping.
		rotation = Quaternion.Lerp(PlayerCamera.rotation, rotation, Time.deltaTime * Smooth);
		Vector3 targetPosition = rotation * new Vector3(0f, 0f, -Distance) + Target.position;
		// Lifts a camera that would sit at or below y = 0 to exactly 0.2. For example, y = -1.5
		// gives need = 1.5 and a final y of 0.2.
		if (targetPosition.y <= 0f)
		{
			float need = -targetPosition.y;
			targetPosition = rotation * new Vector3(0f, 0f, -Distance) + Target.position + new Vector3(0, need + 0.2f, 0f);
		}
		PlayerCamera.position = targetPosition;
		PlayerCamera.LookAt(Target);
	}

	public void Drag()
	{
		// The first call begins a drag or a pinch. Later calls apply the mouse movement since the
		// last call only while dragging, and StopDrag ends both.
		if (!IsDrag && !IsScale)
		{
			StartDrag();
			return;
		}

		if (IsDrag)
		{

			OnDrag(Input.mousePosition - lastMousePos);
		}
	}

	public void StartDrag()
	{
		// Two touches start pinch scaling and record the starting finger spacing as the first
		// ratio base.
		if (Input.touchCount == 2)
		{
			IsDrag = false;
			IsScale = true;
			ActiveScale = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
			OldScale = ActiveScale;
			return;
		}

		IsDrag = true;
		IsScale = false;
		lastMousePos = Input.mousePosition;

	}

	public void StopDrag()
	{
		IsDrag = false;
		IsScale = false;
	}

	public void OnDrag(Vector2 _delta)
	{
		if (!IsDrag)
			return;

		if (!CanUse)
			return;

		// The pixel delta is added directly, so one pixel of movement changes the angle by one
		// degree.
		_x += _delta.x;
		_y += _delta.y;
		lastMousePos = Input.mousePosition;
	}

	public void OnEnable()
	{
		// Seeds the orbit angles from the camera's current orientation so Update starts from where
		// the camera already points.
		_x = PlayerCamera.localEulerAngles.y;
		_y = -PlayerCamera.localEulerAngles.x;
		PercentScale = 1f;
    }

	public void Start()
	{
		if (Target == null)
		{
			Target = RagdollHelper.GetHelper(ERagdollPart.TORS).transform;
		}
	}
	
	public void SetCameraWithParameters(float AngleX, bool _back = false)
	{
		if (Target == null)
		{
			if (RagdollHelper.GetHelper(ERagdollPart.TORS) == null)
				return;

			Target = RagdollHelper.GetHelper(ERagdollPart.TORS).transform;
		}

		// With _back the yaw is the player's heading minus DeltaAngle.y; otherwise it is turned a
		// further 180 degrees. This does not change _x or _y.
		Quaternion rotation = Quaternion.Euler(new Vector3(AngleX , 
		                                                   _back?Player.CachedTransform.eulerAngles.y - Player.Instance.DeltaAngle.y : Player.CachedTransform.eulerAngles.y - 180f - Player.Instance.DeltaAngle.y, 0 )
		                       );
		Vector3 targetPosition = rotation * new Vector3(0f, 0f, -Distance) + Target.position;
		PlayerCamera.position = targetPosition;
		PlayerCamera.LookAt(Target);
	}
}
