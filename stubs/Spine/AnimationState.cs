// Stand-in for the Spine runtime (spine-csharp, namespace Spine): AnimationState with its tracks,
// TrackEntry, Animation, Event/EventData, Skeleton and SkeletonData. There is no skeleton data:
// every animation lasts Animation.DefaultDuration seconds (the empty animation lasts 0), so an entry
// fires Complete when that time has passed on its track (at the end of each loop for a looping
// entry). Events come only from AnimationEventTable, a stand-in-only table that is empty unless a
// start or a test fills it. The skeleton components in Spine.Unity advance their state each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

		public event TrackEntryDelegate Complete;

		public event TrackEntryEventDelegate Event;

		// The skeleton component this state belongs to (stand-in only).
		internal object owner;

		private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

		/// <summary>Plays the named animation on the track now, replacing what it held.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = NewEntry(trackIndex, Animation.Named(animationName), loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		/// <summary>
		/// Queues the named animation after the track's last entry. It starts delay seconds after
		/// that entry started or, when delay is 0 or less, when that entry completes plus delay.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var entry = NewEntry(trackIndex, Animation.Named(animationName), loop);
			var last = GetCurrent(trackIndex);
			if (last == null)
			{
				SetCurrent(trackIndex, entry);
				entry.delay = Math.Max(0, delay);
				return entry;
			}
			while (last.next != null)
				last = last.next;
			last.next = entry;
			if (delay <= 0)
			{
				float duration = last.animation.duration;
				if (duration != 0)
				{
					if (last.loop)
						delay += duration * (1 + (int)(Math.Max(0, last.trackTime) / duration));
					else
						delay += Math.Max(duration, last.trackTime);
				}
				else
				{
					delay = last.trackTime;
				}
			}
			entry.delay = delay;
			return entry;
		}

		/// <summary>Plays the empty animation; the track is cleared after mixDuration.</summary>
		public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
		{
			var entry = NewEntry(trackIndex, Animation.Empty, false);
			entry.mixDuration = mixDuration;
			entry.trackEnd = mixDuration;
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex >= 0 && trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex >= 0 && trackIndex < _tracks.Count)
				_tracks[trackIndex] = null;
		}

		/// <summary>Advances every track by delta seconds, firing Event and Complete as times are passed.</summary>
		public void Update(float delta)
		{
			for (int i = 0; i < _tracks.Count; i++)
			{
				var current = _tracks[i];
				if (current == null)
					continue;
				float d = delta * current.timeScale;
				if (current.delay > 0)
				{
					current.delay -= d;
					if (current.delay > 0)
						continue;
					d = -current.delay;
					current.delay = 0;
				}
				float last = current.started ? current.trackTime : -1;
				current.trackTime += d;
				current.started = true;
				Fire(current, last, current.trackTime);
				if (i >= _tracks.Count || _tracks[i] != current)
					continue;
				var next = current.next;
				if (next != null)
				{
					float nextTime = current.trackTime - next.delay;
					if (nextTime >= 0)
					{
						next.delay = 0;
						_tracks[i] = next;
						next.trackTime = nextTime;
						next.started = true;
						Fire(next, -1, nextTime);
					}
				}
				else if (current.trackTime >= current.trackEnd)
				{
					_tracks[i] = null;
				}
			}
		}

		private TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
		{
			return new TrackEntry
			{
				animation = animation,
				trackIndex = trackIndex,
				loop = loop,
				trackEnd = float.MaxValue
			};
		}

		private void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (_tracks.Count <= trackIndex)
				_tracks.Add(null);
			_tracks[trackIndex] = entry;
		}

		/// <summary>Fires the events and completions of entry's animation time going from (from, to].</summary>
		private void Fire(TrackEntry entry, float from, float to)
		{
			if (to < 0)
				to = 0;
			float duration = entry.animation.duration;
			var events = AnimationEventTable.For(entry.animation.name);
			if (!entry.loop || duration <= 0)
			{
				FireEvents(entry, events, from, Math.Min(to, duration));
				if (from < duration && to >= duration && IsCurrent(entry))
					Notify(Complete, entry);
				return;
			}
			float cycleStart = from < 0 ? 0 : (float)Math.Floor(from / duration) * duration;
			float localFrom = from < 0 ? -1 : from - cycleStart;
			while (IsCurrent(entry))
			{
				float cycleEnd = cycleStart + duration;
				FireEvents(entry, events, localFrom, Math.Min(to, cycleEnd) - cycleStart);
				if (to < cycleEnd || !IsCurrent(entry))
					break;
				Notify(Complete, entry);
				cycleStart = cycleEnd;
				localFrom = -1;
			}
		}

		private void FireEvents(TrackEntry entry, List<Event> events, float from, float to)
		{
			if (events == null)
				return;
			foreach (var e in events.ToArray())
			{
				if (e.time > from && e.time <= to && IsCurrent(entry) && Event != null)
				{
					try
					{
						Event(entry, e);
					}
					catch (Exception ex)
					{
						EngineLoop.Report(ex);
					}
				}
			}
		}

		private bool IsCurrent(TrackEntry entry)
		{
			return GetCurrent(entry.trackIndex) == entry;
		}

		private static void Notify(TrackEntryDelegate handler, TrackEntry entry)
		{
			if (handler == null)
				return;
			try
			{
				handler(entry);
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
			}
		}
	}

	public class TrackEntry
	{
		public Animation animation;
		public int trackIndex;
		public bool loop;
		public float delay;
		public float trackTime;
		public float trackEnd;
		public float timeScale = 1f;
		public float mixDuration;
		public TrackEntry next;
		internal bool started;

		public Animation Animation { get { return animation; } }
		public int TrackIndex { get { return trackIndex; } }
		public bool Loop { get { return loop; } set { loop = value; } }
		public float Delay { get { return delay; } set { delay = value; } }
		public float TrackTime { get { return trackTime; } set { trackTime = value; } }
		public float TimeScale { get { return timeScale; } set { timeScale = value; } }
		public float MixDuration { get { return mixDuration; } set { mixDuration = value; } }
		public TrackEntry Next { get { return next; } }

		/// <summary>True once the animation has played to its end at least once.</summary>
		public bool IsComplete { get { return trackTime >= animation.duration; } }

		public override string ToString()
		{
			return animation == null ? "<none>" : animation.name;
		}
	}

	public class Animation
	{
		/// <summary>Stand-in only: how long every named animation lasts, there being no skeleton data.</summary>
		public const float DefaultDuration = 1f;

		private static readonly Dictionary<string, Animation> _byName = new Dictionary<string, Animation>();

		internal static readonly Animation Empty = new Animation("<empty>", 0);

		public string name;
		public float duration;

		public Animation(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}

		public string Name { get { return name; } }
		public float Duration { get { return duration; } set { duration = value; } }

		internal static Animation Named(string name)
		{
			Animation animation;
			if (!_byName.TryGetValue(name ?? string.Empty, out animation))
			{
				animation = new Animation(name, DefaultDuration);
				_byName[name ?? string.Empty] = animation;
			}
			return animation;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class Event
	{
		internal readonly EventData data;
		internal readonly float time;

		public Event(float time, EventData data)
		{
			this.time = time;
			this.data = data;
		}

		public EventData Data { get { return data; } }
		public float Time { get { return time; } }

		public override string ToString()
		{
			return data.Name;
		}
	}

	public class EventData
	{
		internal readonly string name;

		public EventData(string name)
		{
			this.name = name;
		}

		public string Name { get { return name; } }

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// Stand-in only. Spine events live in the skeleton data, which is absent; this table names the
	/// events an animation fires and when (seconds from its start, 0..Animation.DefaultDuration).
	/// Any AnimationState playing that animation fires them through AnimationState.Event, on each
	/// loop of a looping entry. Empty until a start or a test adds to it.
	/// </summary>
	public static class AnimationEventTable
	{
		private static readonly Dictionary<string, List<Event>> _events = new Dictionary<string, List<Event>>();

		public static void Add(string animationName, string eventName, float time)
		{
			List<Event> list;
			if (!_events.TryGetValue(animationName ?? string.Empty, out list))
			{
				list = new List<Event>();
				_events[animationName ?? string.Empty] = list;
			}
			list.Add(new Event(Math.Max(0, Math.Min(Animation.DefaultDuration, time)), new EventData(eventName)));
		}

		public static void Clear()
		{
			_events.Clear();
		}

		internal static List<Event> For(string animationName)
		{
			List<Event> list;
			return _events.TryGetValue(animationName ?? string.Empty, out list) ? list : null;
		}
	}

	public class Skeleton
	{
		public SkeletonData data;

		public Skeleton(SkeletonData data)
		{
			this.data = data;
		}

		public SkeletonData Data { get { return data; } }
	}

	/// <summary>Without skeleton files the data holds no animations.</summary>
	public class SkeletonData
	{
		public List<Animation> animations = new List<Animation>();

		public List<Animation> Animations { get { return animations; } }
	}
}
