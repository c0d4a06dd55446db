// Tests of the in-house framework (src/Sydelio/Common): object pool, event dispatcher, singletons,
// Yielders and JsonHelper, through the real classes on the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using Sydelio.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, not in parallel, which these need
/// because they share static state such as the dispatcher's listeners and the singleton instances.
/// </summary>
[Collection("Engine")]
public class FrameworkTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance of this class for each test, so Reset runs before every test and
	/// again in Dispose after it.
	/// </summary>
	public FrameworkTests()
	{
		EngineLoop.Reset();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
	}

	public struct TestEvent
	{
		public int value;
	}

	public class TestService : Service<TestService>
	{
		/// <summary>
		/// Static, and no test here sets it back, so the check for exactly one construction counts
		/// every construction during the whole test run.
		/// </summary>
		public static int Constructed;
		public int AwakeCount;

		/// <summary>
		/// Private, so test code can't make one with new; the only instances the tests see come
		/// through Instance.
		/// </summary>
		private TestService()
		{
			Constructed++;
		}

		public override void OnAwake()
		{
			AwakeCount++;
		}
	}

	public class TestMonoService : MonoService<TestMonoService>
	{
		public int AwakeCount;

		public override void OnAwake()
		{
			AwakeCount++;
		}
	}

	public class TestSceneService : MonoServiceDestroyOnLoad<TestSceneService>
	{
	}

	public class TestSingleton : Singleton<TestSingleton>
	{
	}

	[Serializable]
	public class SavedItem
	{
		public int Level;
		public string Name;
	}

	/// <summary>
	/// Each test gets its own pool and keeps its root transform, so it can check what the pool
	/// parents there.
	/// </summary>
	private static Pools NewPool(out Transform poolTransform)
	{
		poolTransform = new GameObject("Pool").transform;
		return new Pools(poolTransform);
	}

	[Fact]
	public void PoolReusesADespawnedObject()
	{
		Transform poolTransform;
		Pools pool = NewPool(out poolTransform);
		GameObject prefab = new GameObject("Bullet");

		// The test expects the despawned object to be kept inactive and handed out again, active,
		// by the next Spawn of the same prefab, and expects it to be a copy rather than the prefab
		// itself.
		GameObject first = pool.Spawn(prefab);
		pool.Despawn(first);
		GameObject second = pool.Spawn(prefab);

		Assert.Same(first, second);
		Assert.True(second.activeSelf);
		Assert.NotSame(prefab, first);
	}

	[Fact]
	public void PoolInstantiatesWhileEveryObjectIsSpawned()
	{
		Transform poolTransform;
		Pools pool = NewPool(out poolTransform);
		GameObject prefab = new GameObject("Bullet");

		GameObject first = pool.Spawn(prefab);
		GameObject second = pool.Spawn(prefab);

		Assert.NotSame(first, second);
		// With no despawned object to reuse, the second Spawn must make a new one, so the prefab's
		// container lists two spawned objects.
		Assert.Equal(2, pool.GetPoolContainer(prefab).GetSpawnedEnumerable().Count());
	}

	[Fact]
	public void DespawnDeactivatesUnderThePoolTransform()
	{
		Transform poolTransform;
		Pools pool = NewPool(out poolTransform);
		GameObject prefab = new GameObject("Effect");
		Transform elsewhere = new GameObject("Elsewhere").transform;

		// A parent given to Spawn takes the place of the pool transform; Despawn must then
		// deactivate the object and move it back under the pool transform.
		GameObject effect = pool.Spawn(prefab, elsewhere);
		Assert.Same(elsewhere, effect.transform.parent);

		pool.Despawn(effect.transform);

		Assert.False(effect.activeSelf);
		Assert.Same(poolTransform, effect.transform.parent);
		Assert.Empty(pool.GetPoolContainer(prefab).GetSpawnedEnumerable());
	}

	[Fact]
	public void SpawnPlacesAtTheGivenPositionAndParent()
	{
		Transform poolTransform;
		Pools pool = NewPool(out poolTransform);
		GameObject prefab = new GameObject("Effect");
		Transform player = new GameObject("Player").transform;

		GameObject atPosition = pool.Spawn(prefab, new Vector3(1f, 2f, 0f));
		// The cast picks the overload that takes a parent; an explicit null parent is expected to
		// leave the object at the scene root, while Spawn without a parent puts it under the pool
		// transform.
		GameObject atRoot = pool.Spawn(prefab, (Transform)null);
		GameObject onPlayer = pool.Spawn(prefab, new Vector3(3f, 4f, 0f), Quaternion.identity, player);

		// Assert.Equal compares through Vector3.Equals, which wants exact components, not the
		// tolerant ==, so the position must come back exactly as given.
		Assert.Equal(new Vector3(1f, 2f, 0f), atPosition.transform.position);
		Assert.Same(poolTransform, atPosition.transform.parent);
		Assert.Null(atRoot.transform.parent);
		Assert.Same(player, onPlayer.transform.parent);
		Assert.Equal(new Vector3(3f, 4f, 0f), onPlayer.transform.position);
	}

	[Fact]
	public void DespawnAllEmptiesEveryContainer()
	{
		Transform poolTransform;
		Pools pool = NewPool(out poolTransform);
		GameObject bullet = new GameObject("Bullet");
		GameObject rocket = new GameObject("Rocket");
		List<GameObject> spawned = new List<GameObject> { pool.Spawn(bullet), pool.Spawn(bullet), pool.Spawn(rocket) };

		pool.DespawnAll();

		Assert.All(spawned, o => Assert.False(o.activeSelf));
		Assert.All(pool.GetContainer().Values, c => Assert.Empty(c.GetSpawnedEnumerable()));
		// Bullet and Rocket give one container each; DespawnAll is expected to keep both
		// containers and only empty their spawned lists.
		Assert.Equal(2, pool.GetContainer().Count);
	}

	[Fact]
	public void PoolBehaviourDespawnReturnsItToItsContainer()
	{
		Transform poolTransform;
		Pools pool = NewPool(out poolTransform);
		GameObject prefab = new GameObject("Item");

		GameObject item = pool.Spawn(prefab);
		// The prefab is a bare GameObject, so the PoolBehaviour found here must have been added by
		// the pool; its Despawn is expected to return the object to the container it came from.
		item.GetComponent<PoolBehaviour>().Despawn();

		Assert.False(item.activeSelf);
		Assert.Same(item, pool.Spawn(prefab));
	}

	[Fact]
	public void EnsureCapacityPreparesInactiveObjectsThatSpawnReuses()
	{
		Transform poolTransform;
		Pools pool = NewPool(out poolTransform);
		GameObject prefab = new GameObject("Bullet");
		PoolContainer container = pool.GetPoolContainer(prefab);

		// Makes three inactive instances ahead of time; the following Spawn must take one of them,
		// so the pool transform still has three children rather than four.
		container.EnsureCapacity(3);
		Assert.Equal(3, poolTransform.childCount);
		Assert.False(poolTransform.GetChild(0).gameObject.activeSelf);

		container.Spawn();
		Assert.Equal(3, poolTransform.childCount);
		Assert.Single(container.GetSpawnedEnumerable());
	}

	[Fact]
	public void DispatchReachesListenersUntilTheyAreRemoved()
	{
		List<int> received = new List<int>();
		Action<TestEvent> listener = e => received.Add(e.value);

		EventDispatcher.AddListener(listener);
		EventDispatcher.Dispatch(new TestEvent { value = 7 });
		EventDispatcher.RemoveListener(listener);
		// The listener is gone before this dispatch, so received holds only 7, whatever the extra
		// true argument does.
		EventDispatcher.Dispatch(new TestEvent { value = 8 }, true);

		Assert.Equal(new[] { 7 }, received);
	}

	[Fact]
	public void DispatchOfATypeReachesListenersWithoutParameter()
	{
		int calls = 0;
		Action listener = () => calls++;

		EventDispatcher.AddListener<GameEvent.OnEndWave>(listener);
		EventDispatcher.Dispatch<GameEvent.OnEndWave>();
		EventDispatcher.Dispatch<GameEvent.OnStopGame>();
		EventDispatcher.RemoveListener<GameEvent.OnEndWave>(listener);
		// The listener is tied to OnEndWave only: the OnStopGame dispatch does not reach it, nor
		// does the dispatch after removal, which leaves one call.
		EventDispatcher.Dispatch<GameEvent.OnEndWave>(false);

		Assert.Equal(1, calls);
	}

	[Fact]
	public void ServiceIsCreatedOnceWithOnAwake()
	{
		TestService first = Service<TestService>.Instance;
		// TestService.Instance is the static member inherited from Service<TestService>, so both
		// lines read the same instance; one construction and one OnAwake show it is made and woken
		// only once.
		TestService second = TestService.Instance;

		Assert.Same(first, second);
		Assert.Equal(1, TestService.Constructed);
		Assert.Equal(1, first.AwakeCount);
	}

	[Fact]
	public void MonoServiceKeepsTheFirstAndDestroysACopy()
	{
		TestMonoService first = new GameObject("First").AddComponent<TestMonoService>();
		GameObject copy = new GameObject("Copy");
		copy.AddComponent<TestMonoService>();
		// Both components exist before the step; the test expects the first one added to become
		// the instance and the second one's GameObject to be destroyed.
		EngineLoop.Step();

		Assert.Same(first, MonoService<TestMonoService>.Instance);
		Assert.Equal(1, first.AwakeCount);
		// A destroyed object is still a live reference, and only UnityEngine.Object's == reports
		// it as null, hence == null rather than Assert.Null.
		Assert.True(copy == null);
	}

	[Fact]
	public void MonoServiceIsNullWithoutOne()
	{
		// Unlike MonoServiceDestroyOnLoad below, MonoService is expected to create nothing on
		// first use, so with no such component in the scene Instance is null.
		Assert.True(MonoService<TestMonoService>.Instance == null);
	}

	[Fact]
	public void MonoServiceDestroyOnLoadIsCreatedOnFirstUse()
	{
		TestSceneService service = MonoServiceDestroyOnLoad<TestSceneService>.Instance;

		Assert.NotNull(service);
		// The object created on first use is expected to be named after the service type.
		Assert.Equal("TestSceneService", service.gameObject.name);
		Assert.Same(service, MonoServiceDestroyOnLoad<TestSceneService>.Instance);
	}

	[Fact]
	public void SingletonIsTheSceneObjectUntilDestroyed()
	{
		TestSingleton singleton = new GameObject("Singleton").AddComponent<TestSingleton>();
		Assert.Same(singleton, Singleton<TestSingleton>.Instance);

		// DestroyImmediate destroys at once, without a loop step, so the next line can already
		// expect Instance to be null.
		UnityEngine.Object.DestroyImmediate(singleton.gameObject);
		Assert.True(Singleton<TestSingleton>.Instance == null);
	}

	[Fact]
	public void YieldersSharesOneWaitPerDuration()
	{
		// Get is expected to hand back one shared wait object per duration and another object for
		// another duration.
		Assert.Same(Yielders.Get(0.5f), Yielders.Get(0.5f));
		Assert.NotSame(Yielders.Get(0.5f), Yielders.Get(1f));
	}

	[Fact]
	public void JsonHelperRoundTripsAList()
	{
		// A negative level and two names check that signs and strings survive writing and reading
		// back a whole list.
		List<SavedItem> items = new List<SavedItem> { new SavedItem { Level = 2, Name = "a" }, new SavedItem { Level = -1, Name = "b" } };

		List<SavedItem> loaded = JsonHelper.FromJson<SavedItem>(JsonHelper.ToJson(items));

		Assert.Equal(2, loaded.Count);
		Assert.Equal(2, loaded[0].Level);
		Assert.Equal("b", loaded[1].Name);
		Assert.Equal(-1, loaded[1].Level);
	}
}
