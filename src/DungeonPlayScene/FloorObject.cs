/*
 * Base for objects placed on dungeon grid squares. It turns raw press, release and long-press
 * messages into OnTouch, OnTap, OnLongPressStart and OnLongPressRelease hooks that subclasses
 * override. It also exposes the visibility, collider and readiness state that FloorObjectManager
 * queries. The manager writes col and row whenever it places or moves the object.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class FloorObject : MonoBehaviour
	{
		Collider[] _colliders;

		bool _longPressed = false;
		protected bool _ready = true;

		public int col { get; set; }
		public int row { get; set; }

		#region Unity Method
		protected virtual void Awake() {

			// The long-press component reports back by method name, so these strings must match
			// the private callbacks below; it uses a 0.25 s hold time and a 10-unit drag margin.
			Evlalin.LongPress longPress = gameObject.AddComponent<Evlalin.LongPress>();
			longPress._pressTimeActionSecond = 0.25f;
			longPress._dragMargin = 10.0f;
			longPress._messageSendObject = gameObject;
			longPress._methodNameLongPress = "OnLongPressCallback";
			longPress._methodNameRelease = "OnLongPressReleaseCallback";

			// Cached once, including inactive children, so SetEnable also reaches colliders that
			// were hidden at Awake.
			_colliders = GetComponentsInChildren<Collider>( true );
		}

		protected virtual void Start() {
		}

		protected virtual void Update() {
		}
		#endregion

		#region Public Method
		public virtual void Initialize() {
		}

		public virtual void SetVisible( bool visible ) {
			gameObject.SetActive( visible );
		}

		public bool IsVisible() {
			return ( gameObject.activeSelf );
		}

		public void SetEnable( bool enable ) {
			foreach( Collider collider in _colliders ) {
				collider.enabled = enable;
			}
		}

		/// <summary>
		/// Returns true if any collider is enabled, and false when none are, including when there
		/// are no colliders at all.
		/// </summary>
		public bool IsEnable() {
			foreach( Collider collider in _colliders ) {
				if ( collider.enabled ) {
					return true;
				}
			}
			return false;
		}

		public virtual bool IsReady() {
			return _ready;
		}

		public virtual bool IsAppeared() {
			return IsVisible();
		}

		public virtual bool CanTarget() {
			return IsAppeared();
		}

		public virtual void Reset() {
		}

		public virtual void OnRemove() {
		}
		#endregion

		#region Private Log
		void OnPress( bool down ) {
			// Press-down clears _longPressed and fires OnTouch. On release, OnTap fires only if
			// OnLongPressCallback did not set the flag in between, so holding past 0.25 s gives
			// OnLongPressStart and OnLongPressRelease instead of a tap.
			if ( down ) {
				// プレスダウン
				_longPressed = false;
				OnTouch();
			}
			else {
				// タップ解除してブレイク
				if ( !_longPressed ) {
					OnTap();
				}
			}
		}

		void OnLongPressCallback() {
			_longPressed = true;
			OnLongPressStart();
		}

		void OnLongPressReleaseCallback() {
			OnLongPressRelease();
		}
		#endregion

		#region FloorObject Method
		protected virtual void OnTouch() {
		}

		protected virtual void OnTap() {
		}

		protected virtual void OnLongPressStart() {
		}

		protected virtual void OnLongPressRelease() {
		}
		#endregion
	}
}
