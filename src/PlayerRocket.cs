/*
 * A homing rocket. On each frame without a target, it asks EnemyPool for the nearest spawned
 * object and locks onto it. It turns toward the target at up to 80 degrees per second and always
 * moves along its local up axis. Beyond the configured X/Y range it despawns into BulletPool.
 * OnEnable clears the trail and resets its flags, so a pooled rocket starts fresh.
 */
using Sydelio.Common;
using UnityEngine;

public class PlayerRocket : MonoBehaviour
{
	public bool IsLive;

	private Transform _transform;
	[SerializeField] private float _moveSpeed = 5;
	[SerializeField] private float _moveSpeedX = 2;
	[SerializeField] private float _moveSpeedXTime = 0.3f;
	[SerializeField] private TrailRenderer _trail;

	[SerializeField] private bool _isFollowTarget;
	[SerializeField] private Transform _target;
	private bool _out = false;

	private void Awake()
	{
		_transform = transform;
	}

	private void OnEnable()
	{
		_trail.Clear();
		_isFollowTarget = false;
		_out = false;
		IsLive = true;
	}

	public void Init()
	{
		_isFollowTarget = false;

		_trail.Clear();
	}

	private void Update()
	{
		if (_target == null)
		{
			var closest = Singleton<EnemyPool>.Instance.FindClosest(_transform.position);

			if (closest != null)
			{
				_isFollowTarget = true;
				// Non-boss targets are aimed at through their first child; bosses supply whichever
				// of their transforms is closest via BossBase.
				if (!closest.CompareTag(GameTag.BossTag))
					_target = closest.transform.GetChild(0);
				else
				{
					var boss = closest.GetComponent<BossBase>();
					_target = boss.GetClosestTran(_transform.position);
				}
			}
		}

		MoveFollowTarget();

		if (_transform.position.x > GameConfig.Instance.BulletMoveRangX ||
		    _transform.position.x < -GameConfig.Instance.BulletMoveRangX ||
		    _transform.position.y > GameConfig.Instance.BulletMoveRangY ||
		    _transform.position.y < -GameConfig.Instance.BulletMoveRangY)
		{
			Singleton<BulletPool>.Instance.Pool.Despawn(_transform);
		}
	}

	private void MoveFollowTarget()
	{
		// A target that went inactive in the hierarchy is dropped, so the next Update searches
		// again; without one the rocket keeps its heading.
		if (_target != null && _target.gameObject.activeInHierarchy)
			transform.eulerAngles = new Vector3(0,
				0,
				Mathf.MoveTowardsAngle(_transform.eulerAngles.z, GameHelper.GetAngle(_target.position - _transform.position) - 90,
					Time.deltaTime * 80));
		else _target = null;
		_transform.Translate(Vector3.up * Time.deltaTime * _moveSpeed);
	}

	private void OnDie()
	{
		IsLive = false;
	}
}
