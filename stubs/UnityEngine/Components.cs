// Stand-in for the Unity engine: animation, navigation, layout and UI components.
namespace UnityEngine {

	public class Animator : Behaviour {

		public string state;

		// Keeps the state to play.
		public void Play ( string stateName ) {
			state = stateName;
		}
	}

	/// <summary>
	/// Moves straight toward its destination at its speed while not stopped.
	/// </summary>
	public class NavMeshAgent : Behaviour {

		public Vector3 destination;
		public float speed = 3.5f;

		bool stopped;

		public void Stop () {
			stopped = true;
		}

		public void Resume () {
			stopped = false;
		}

		void Awake () {
			destination = transform.position;
		}

		void Update () {
			if ( stopped ) {
				return;
			}
			Vector3 way = destination - transform.position;
			float step = Mathf.Clamp( speed * Time.deltaTime, 0, Vector3.Magnitude( way ) );
			way.Normalize();
			transform.position += way * step;
		}
	}

	public class RectTransform : Component {

		public enum Axis { Horizontal, Vertical }

		public float width, height;

		public void SetSizeWithCurrentAnchors ( Axis axis, float size ) {
			if ( axis == Axis.Horizontal ) {
				width = size;
			}
			else {
				height = size;
			}
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {

		public string text = "";
	}

	// Shown when enabled.
	public class RawImage : Behaviour {
	}

	// Shown when enabled.
	public class Image : Behaviour {
	}

	/// <summary>
	/// A button whose click handler, wired by the host, runs only while it is interactable.
	/// </summary>
	public class Button : Behaviour {

		public bool interactable = true;
		public System.Action onClick;

		public void Click () {
			if ( interactable && onClick != null ) {
				onClick();
			}
		}
	}
}
