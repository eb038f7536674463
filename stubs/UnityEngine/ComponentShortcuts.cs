// Stand-in for the old Unity shortcuts to a GameObject's renderer, collider and animation (Component.collider, gameObject.animation...).
// On a placeholder, a missing collider is a BoxCollider and a missing renderer a MeshRenderer, as NGUI prefabs and scene meshes have.
namespace UnityEngine
{
	public partial class Component
	{
		public Renderer renderer
		{
			get { return gameObject.renderer; }
		}

		public Collider collider
		{
			get { return gameObject.collider; }
		}

		public Animation animation
		{
			get { return gameObject.animation; }
		}

		public Camera camera
		{
			get { return gameObject.camera; }
		}

		public ParticleSystem particleSystem
		{
			get { return gameObject.particleSystem; }
		}
	}

	public sealed partial class GameObject
	{
		public Renderer renderer
		{
			get { return Shortcut<Renderer, MeshRenderer>(); }
		}

		public Collider collider
		{
			get { return Shortcut<Collider, BoxCollider>(); }
		}

		public Animation animation
		{
			get { return Shortcut<Animation, Animation>(); }
		}

		public Camera camera
		{
			get { return Shortcut<Camera, Camera>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return Shortcut<ParticleSystem, ParticleSystem>(); }
		}

		/** The component of type T; a placeholder that has none gets a TAdded. */
		T Shortcut<T, TAdded>() where T : Component where TAdded : T
		{
			T c = GetComponentNoPlaceholder<T>();
			if (c == null && placeholderDepth >= 0 && !destroyed)
			{
				c = AddComponent<TAdded>();
			}
			return c;
		}
	}
}
