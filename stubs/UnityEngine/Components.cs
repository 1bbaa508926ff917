// Stand-in for the Unity engine: renderers, meshes, sound, animation, cameras, colliders and textures.
// Nothing is drawn or heard; each keeps what the scripts set, for the host to show.
using System.Collections.Generic;

namespace UnityEngine {

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class Material : Object {
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string propertyName, float value) {
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName) {
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0;
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	// Its arrays are copied in and out, so a change shows only once it is assigned back.
	public class Mesh : Object {
		Vector3[] meshNormals = new Vector3[0];
		Vector2[] meshUV = new Vector2[0];

		public Vector3[] normals {
			get { return (Vector3[])meshNormals.Clone(); }
			set { meshNormals = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv {
			get { return (Vector2[])meshUV.Clone(); }
			set { meshUV = (Vector2[])value.Clone(); }
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) {
			Engine.sounds.Add(clip == null ? "(no clip)" : clip.name);
		}
	}

	public class AnimationState {
		public float speed = 1;
		public float normalizedTime;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationState this[string name] {
			get {
				AnimationState state;
				if (!states.TryGetValue(name, out state))
					states[name] = state = new AnimationState();
				return state;
			}
		}

		public void CrossFade(string animation) {
			playing = animation;
		}

		public void CrossFade(string animation, float fadeLength) {
			playing = animation;
		}

		public bool IsPlaying(string name) {
			return playing == name;
		}
	}

	public class Camera : Behaviour {
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	// A box around the transform's position, scaled with it and aligned with the world axes.
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal Vector3 min { get { return Middle() - Half(); } }
		internal Vector3 max { get { return Middle() + Half(); } }

		Vector3 Middle() {
			return transform.position + Vector3.Scale(transform.lossyScale, center);
		}

		Vector3 Half() {
			Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			return new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
		}
	}

	public class Texture2D : Object {
		public Texture2D(int width, int height) {
		}
	}
}
