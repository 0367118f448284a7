/*
 * Moves a dropped item toward the player's hero along a curved path once the hero comes within
 * range, and hands it to LootManager when it touches that hero. Initialization resets the state
 * and starts movement. After any delay, Update finds the hero and picks a bent control point. From
 * then on, each frame steps along a quadratic Bezier curve in the x-z plane whose end point
 * follows the hero.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class Loot : MonoBehaviour
{
	/// <summary>
	/// 物体本身的追踪目标.
	/// </summary>
	[HideInInspector]
	public Actor target;
	/// <summary>
	/// 物体本身,用于检查碰撞.
	/// </summary>
	[SerializeField]private GameObject root;
	[HideInInspector]
	public GameObject parentObject;


	private float speed = 1f;
	/// <summary>
	/// Pickup radius; Initialization sets it to 14, and RapidRecovery raises it to int.MaxValue so
	/// that any distance qualifies.
	/// </summary>
	private float distance = 7f;
	public ItemData itemData;
	private float delayTime;

	// 表示当前标记点所移动的距离的比例,ScrollValue=0时表示为第一个控制点,ScrollValue=1时为第三个控制点  
	private float scrollvalue;
	private Vector3 p0;
	private Vector3 p1;
	/// <summary>
	/// Set once the hero is touched, so later trigger enter and stay calls do nothing.
	/// </summary>
	private bool isTrigger;
	private bool startMove;
	[HideInInspector]
	public bool canRecycle = false;

	#region 游戏生命和周期方法

	public void Initialization (Vector3 initPos, ItemData data, float time)
	{
		target = null;
		itemData = data;
		delayTime = time;
		transform.position = initPos;
		// Activation turns the collider straight back on; Move also stops once TouchOff turns it
		// off.
		GetComponent<Collider> ().enabled = false;
		isTrigger = false;
		startMove = false;
		canRecycle = false;
		scrollvalue = 0;
		
		distance = 14f;
		
		Activation ();
	}

	private void Activation ()
	{
		GetComponent<Collider> ().enabled = true;
		startMove = true;
	}

	void TouchOff (Collider other)
	{
		if (isTrigger) {
			return;
		}
		if (target != null && other.transform.gameObject == target.gameObject) {
			TeldatiaModuleManager.audioMoule.PlaySE("se_drop_item");

			// Hides the parent object before the item is handed to LootManager.
			parentObject.SetActive (false);

			GetComponent<Collider> ().enabled = false;
			LootManager.instance.AfterLootTouchOff (this);

			isTrigger = true;
			startMove = false;
		}
	}

	void Update ()
	{
		if (startMove) {
			Move ();
		}
	}
	public void RapidRecovery ()
	{		//给技能提供
		distance = 2147483647;
	}

	void Move ()
	{

		if (delayTime > 0) {
			delayTime -= Time.deltaTime;
			return;
		}

		if (!GetComponent<Collider> ().enabled) {
			return;
		}

		Hero user = ActorManager.instance.GetUseHero();


		if (target == null) {		//查找target

			float _d = Vector3.Distance (this.transform.position, user.transform.position);

			if (_d <= distance) {
				target = user;
				p0 = this.transform.position;
				Vector3 _f = target.transform.position - p0;
				// Control point p1 sits 70% of the way toward the hero, pushed 5 to 12 units to a
				// random side, perpendicular to that path; from (0,0,0) to a hero at (10,0,0),
				// _left is (7,0,0), and an offset of 8 gives p1 at (7,0,-8) or (7,0,8).
				Vector3 _left = _f * 0.7f + p0;
				Vector3 _direction = Quaternion.AngleAxis (90, Vector3.up) * (_left - p0);
				int _rand = UnityEngine.Random.Range (0, 2);
				float _range = UnityEngine.Random.Range (5f, 12f);
				float _value;
				if (_rand == 0) {
					_value = _range;
				} else {
					_value = _range * -1;
				}
				p1 = _left + _direction.normalized * _value;
			}

		} else { //追踪
			if (target != user) {
				target = user;
			}
			// MoveTowards steps up to speed units per frame, but only its y survives, because the
			// curve then replaces x and z.
			this.transform.position = Vector3.MoveTowards (this.transform.position, target.transform.position, speed);
			//记录总移动量,用于平滑移动
			scrollvalue += Time.deltaTime * speed;
			if (scrollvalue >= 1) {
				scrollvalue = 1;
			}
			float _x = Bx (scrollvalue);
			float _z = Bz (scrollvalue);
			this.transform.position = new Vector3 (_x, this.transform.position.y, _z);	
		}
	}

	//t为0到1之间的数  
	float BezierFunc (float t,float[] points)
	{
		float p0 = points[0];
		float p1 = points[1];
		float p2 = points[2];
		// Quadratic Bezier: at t = 0.5 this gives 0.25*p0 + 0.5*p1 + 0.25*p2.
		return ((1 - t) * (1 - t) * p0 + 2 * t * (1 - t) * p1 + t * t * p2);
	}

	float Bx (float t)
	{
		// The end point is read live each frame, so the curve bends toward the hero as the hero
		// moves.
		float[] points = new float [3] {p0.x, p1.x, target.transform.position.x};
		return BezierFunc (t, points);
	}

	float Bz (float t)
	{
		float[] points = new float[3]{p0.z, p1.z, target.transform.position.z};
		return BezierFunc (t, points);
	}

	#endregion
	#region 碰撞方法

	void OnTriggerEnter (Collider other)
	{
		TouchOff (other);
	}

	void OnTriggerStay (Collider other)
	{
		TouchOff (other);
	}
	#endregion
}
