// Stand-in for spine-unity (namespace Spine.Unity): the SkeletonRenderer, SkeletonAnimation and
// SkeletonGraphic components, the SkeletonDataAsset and the [SpineAnimation]/[SpineEvent]
// attributes. Nothing is drawn. Each component's AnimationState advances on the engine stand-in's
// frame clock (UnityEngine.EngineLoop.OnFrame, scaled Time.deltaTime) while the component is enabled
// and its GameObject active; a destroyed component's state stops for good.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineEvent : Attribute
	{
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;

		internal SkeletonInstance instance;

		/// <summary>True once Initialize has built this component's skeleton (not one copied from another).</summary>
		public bool valid
		{
			get { return instance != null && ReferenceEquals(instance.owner, this); }
		}

		public Skeleton Skeleton
		{
			get
			{
				Initialize(false);
				return instance.skeleton;
			}
		}

		public virtual void Awake()
		{
			Initialize(false);
		}

		/// <summary>Builds the skeleton; with overwrite it is rebuilt even if it exists.</summary>
		public virtual void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
				return;
			if (instance != null)
				SkeletonClock.Remove(instance.state);
			instance = new SkeletonInstance(this);
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		[SerializeField]
		[SpineAnimation]
		private string _animationName;

		public bool loop;

		/// <summary>The animation state; Initialize(true) replaces it (dropping its subscribers), as in Spine.</summary>
		public Spine.AnimationState state
		{
			get
			{
				Initialize(false);
				return instance.state;
			}
		}

		public Spine.AnimationState AnimationState
		{
			get { return state; }
		}

		/// <summary>The animation on track 0; setting it plays it (with loop) or clears the track.</summary>
		public string AnimationName
		{
			get
			{
				if (!valid)
					return _animationName;
				var entry = instance.state.GetCurrent(0);
				return entry == null ? null : entry.Animation.Name;
			}
			set
			{
				_animationName = value;
				if (!valid)
					return;
				if (string.IsNullOrEmpty(value))
					instance.state.ClearTrack(0);
				else
					instance.state.SetAnimation(0, value, loop);
			}
		}

		public override void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
				return;
			base.Initialize(overwrite);
			instance.state = SkeletonClock.NewState(this);
			if (!string.IsNullOrEmpty(_animationName))
				instance.state.SetAnimation(0, _animationName, loop);
		}
	}

	/// <summary>A skeleton drawn in UI; its color is the Graphic's.</summary>
	public class SkeletonGraphic : MaskableGraphic
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;

		internal SkeletonInstance instance;

		private bool IsValid
		{
			get { return instance != null && ReferenceEquals(instance.owner, this); }
		}

		public Spine.AnimationState AnimationState
		{
			get
			{
				Initialize(false);
				return instance.state;
			}
		}

		public void Initialize(bool overwrite)
		{
			if (IsValid && !overwrite)
				return;
			if (instance != null)
				SkeletonClock.Remove(instance.state);
			instance = new SkeletonInstance(this);
			instance.state = SkeletonClock.NewState(this);
		}
	}

	/// <summary>What Initialize builds for one component (stand-in only).</summary>
	internal sealed class SkeletonInstance
	{
		internal readonly object owner;
		internal readonly Skeleton skeleton = new Skeleton(new SkeletonData());
		internal Spine.AnimationState state;

		internal SkeletonInstance(object owner)
		{
			this.owner = owner;
		}
	}

	/// <summary>Advances the skeleton components' animation states each frame (stand-in only).</summary>
	internal static class SkeletonClock
	{
		private static readonly List<Spine.AnimationState> _states = new List<Spine.AnimationState>();

		internal static Spine.AnimationState NewState(Behaviour owner)
		{
			var state = new Spine.AnimationState();
			state.owner = owner;
			_states.Add(state);
			// Re-subscribing keeps exactly one subscription, even after the loop was reset.
			EngineLoop.OnFrame -= Tick;
			EngineLoop.OnFrame += Tick;
			return state;
		}

		internal static void Remove(Spine.AnimationState state)
		{
			if (state != null)
				_states.Remove(state);
		}

		private static void Tick()
		{
			float delta = Time.deltaTime;
			foreach (var state in _states.ToArray())
			{
				var owner = (Behaviour)state.owner;
				if (owner == null)
				{
					_states.Remove(state);
					continue;
				}
				if (owner.enabled && owner.gameObject.activeInHierarchy)
					state.Update(delta);
			}
		}
	}
}
