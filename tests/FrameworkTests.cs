// Tests of the project's framework classes: Messenger and [Listen], MonoSingleton, NPoolManager,
// Number, Zipper, the interface lookups and hex of the X helpers, and the XAudioSource fades.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Every handler appends its owner's name and a label to the shared static log, so a test can
	/// read the delivery order across objects; the log must be cleared before each use.
	/// </summary>
	public class ListenProbe : EMonoBehaviour
	{
		public static List<string> log = new List<string>();
		/// <summary>
		/// A named Listen subscribes under "Renamed", not under the method name, so the
		/// "ByAttribute" message sent below must not reach it.
		/// </summary>
		[Listen("Renamed")] void ByAttribute(Message m) { log.Add(name + ":attr:" + m.Get("k")); }
		[Listen] void ByName(Message m) { log.Add(name + ":name:" + (m.Get("k") == null)); }
		/// <summary>
		/// Two overloads share the name ByName, and the expected log holds only the Message
		/// overload's line, never ":overload".
		/// </summary>
		[Listen] void ByName() { log.Add(name + ":overload"); }
		[Listen("Tap")] public void OnTap(Message m) { log.Add(name + ":tap"); }
	}

	public class ListenProbeChild : ListenProbe
	{
		/// <summary>
		/// The child adds its own handler on top of the inherited ones, so only object a hears
		/// "Child".
		/// </summary>
		[Listen] void Child(Message m) { log.Add(name + ":child:" + m.Get<int>("n")); }
	}

	public class PlacedSingleton : MonoSingleton<PlacedSingleton> { }

	public class ClaimingSingleton : MonoSingleton<ClaimingSingleton>
	{
		/// <summary>
		/// Calling OverrideSingletonGrouping in Awake lets a later instance replace an existing
		/// Instance, as the singleton test asserts.
		/// </summary>
		void Awake() { OverrideSingletonGrouping(); }
	}

	public interface IProbe { }

	public class InterfaceProbe : MonoBehaviour, IProbe { }

	public class FrameworkTests
	{
		[Fact]
		public void MessagesReachListenMethodsOnceInOrderUntilUnregisteredOrDead()
		{
			Engine.Reset();
			ListenProbe.log.Clear();
			ListenProbeChild a = new GameObject("a").AddComponent<ListenProbeChild>();
			ListenProbe b = new GameObject("b").AddComponent<ListenProbe>();
			a.RegisterEvents(a);
			// Registering twice must not double delivery: each message still logs a once.
			a.RegisterEvents(a);
			// A hand-made listener for the method Tap is already bound to still yields a single
			// "a:tap".
			a.messenger.RegisterListener(new Listener(a.gameObject, "Tap", a.OnTap));
			b.RegisterEvents(b);
			Messenger messenger = MonoSingleton<Messenger>.Instance;

			messenger.Send("Renamed", "k", 1);
			messenger.Send("ByAttribute");
			messenger.Send(new Message("ByName"));
			messenger.Send("Tap");
			messenger.Send("Child", new Hashtable { { "n", 7 } });
			// For each message a's line comes before b's, following the order of registration.
			Assert.Equal(new[] { "a:attr:1", "b:attr:1", "a:name:True", "b:name:True", "a:tap", "b:tap", "a:child:7" }, ListenProbe.log);

			ListenProbe.log.Clear();
			a.UnregisterEvents(a);
			// b is destroyed without being unregistered, and the empty log shows a dead listener
			// is skipped.
			Object.DestroyImmediate(b.gameObject);
			messenger.Send("Renamed", "k", 2);
			messenger.Send("Tap");
			Assert.Empty(ListenProbe.log);
		}

		[Fact]
		public void MonoSingletonFindsCreatesOverridesAndDropsTheDead()
		{
			Engine.Reset();
			PlacedSingleton placed = new GameObject("placed").AddComponent<PlacedSingleton>();
			Assert.Same(placed, PlacedSingleton.Instance);

			Object.DestroyImmediate(placed.gameObject);
			// With the placed instance gone, Instance has to create a new one and then keep
			// returning it.
			PlacedSingleton made = PlacedSingleton.Instance;
			Assert.NotSame(placed, made);
			Assert.True(made != null);
			Assert.Same(made, PlacedSingleton.Instance);

			ClaimingSingleton first = ClaimingSingleton.Instance;
			ClaimingSingleton second = new GameObject("second").AddComponent<ClaimingSingleton>();
			Assert.NotSame(first, second);
			Assert.Same(second, ClaimingSingleton.Instance);
		}

		[Fact]
		public void PoolSpawnsGrowsDespawnsAndReportsUse()
		{
			Engine.Reset();
			GameObject prefab = new GameObject("Coin");
			prefab.SetActive(false);
			NPoolManager pool = NPoolManager.Instance;
			pool.Add(prefab, 2);
			Assert.False(pool.IsPoolEmpty("Coin"));
			Assert.Equal(0f, pool.GetPoolPercentage("Coin"));

			GameObject a = pool.Spawn("Coin", new Vector3(1, 2, 0), Quaternion.identity);
			Assert.True(a.activeInHierarchy);
			Assert.True(a.transform.position == new Vector3(1, 2, 0));
			// The percentage is spawned over pool size: 1 of 2 gives 0.5, a third spawn grows the
			// pool so 3 of 3 gives 1, and after two despawns 1 of 3 remains.
			Assert.Equal(0.5f, pool.GetPoolPercentage("Coin"));
			GameObject b = pool.Spawn("Coin");
			Assert.True(pool.IsPoolEmpty("Coin"));
			GameObject c = pool.Spawn("Coin");
			Assert.True(c != null && c != a && c != b);
			Assert.Equal(1f, pool.GetPoolPercentage("Coin"));

			pool.Despawn(a);
			Assert.False(a.activeSelf);
			Assert.False(pool.IsPoolEmpty("Coin"));
			// Despawning by name is expected to deactivate b, the older of the two still active.
			pool.Despawn("Coin");
			Assert.False(b.activeSelf);
			Assert.Equal(1f / 3f, pool.GetPoolPercentage("Coin"), 4);
			// The next spawn reuses a, the first object returned to the pool.
			Assert.Same(a, pool.Spawn("Coin"));
		}

		[Fact]
		public void NumbersAreShortenedAndTruncated()
		{
			Engine.Reset();
			Assert.Equal("999", Number.FormatTruncated(999));
			Assert.Equal("1K", Number.FormatTruncated(1000));
			// Values are cut to three significant digits, not rounded: 1239 gives 1.23K, never
			// 1.24K.
			Assert.Equal("1.23K", Number.FormatTruncated(1239));
			Assert.Equal("12.3K", Number.FormatTruncated(12399));
			Assert.Equal("123K", Number.FormatTruncated(123999));
			Assert.Equal("1.99M", Number.FormatTruncated(1999999));
			Assert.Equal("2.14B", Number.FormatTruncated(int.MaxValue));
			// A negative value keeps its sign before the shortened digits.
			Assert.Equal("-1.5K", Number.FormatTruncated(-1500));
		}

		[Fact]
		public void InterfaceLookupsFindEveryMatchAndColoursTurnToHex()
		{
			Engine.Reset();
			GameObject parent = new GameObject("parent"), child = new GameObject("child");
			child.transform.SetParent(parent.transform);
			parent.AddComponent<InterfaceProbe>();
			InterfaceProbe probe = child.AddComponent<InterfaceProbe>();
			Assert.Single(child.GetIComponents<IProbe>());
			Assert.Equal(2, child.GetIComponentsInParent<IProbe>().Length);
			Assert.Equal(2, parent.GetIComponentsInChildren<IProbe>().Length);
			Assert.Same(probe, probe.GetIComponents<IProbe>()[0]);
			Assert.Equal(2, probe.GetIComponentsInParent<IProbe>().Length);
			Assert.Single(probe.GetIComponentsInChildren<IProbe>());
			// Each channel becomes hex without zero padding: 0.2 × 255 = 51 gives "33", and 0
			// gives "0".
			Assert.Equal(new[] { "FF", "33", "0", "FF" }, new Color(1, 0.2f, 0, 1).ToHex());
		}

		[Fact]
		public void UnzipInvertsZip()
		{
			Engine.Reset();
			// Five hundred repeated characters compress well, so the zipped array must be the
			// shorter one.
			byte[] data = Encoding.ASCII.GetBytes("{\"monster\":\"" + new string('x', 500) + "\"}");
			byte[] zipped = Zipper.Zip(data);
			Assert.True(zipped.Length < data.Length);
			Assert.Equal(data, Zipper.Unzip(zipped));
			// An empty input survives the round trip as an empty array.
			Assert.Empty(Zipper.Unzip(Zipper.Zip(new byte[0])));
		}

		[Fact]
		public void AudioFadesTakeTheTimesGiven()
		{
			Engine.Reset();
			GameObject go = new GameObject("audio");
			AudioSource a = go.AddComponent<AudioSource>(), b = go.AddComponent<AudioSource>();
			a.clip = b.clip = new AudioClip();
			a.loop = b.loop = true;
			a.Play();
			// A two-second crossfade leaves both sources at half volume after one second.
			a.CrossFadeTo(b, 2f);
			Engine.Run(1f);
			Assert.Equal(0.5, a.volume, 0.05);
			Assert.Equal(0.5, b.volume, 0.05);

			Engine.Run(1.1f);
			// The asserts fit b fading out over 0.5 s and a then fading in over 2 s: at 0.25 s b
			// is at half volume, and at 1.5 s a is 1 s into its fade-in, at 0.5, with b stopped.
			b.FadeTo(a, 0.5f, 2f);
			Engine.Run(0.25f);
			Assert.Equal(0.5, b.volume, 0.05);
			Engine.Run(1.25f);
			Assert.False(b.isPlaying);
			Assert.Equal(0.5, a.volume, 0.05);

			Engine.Run(2f);
			// With default times, b is expected to be at half volume 1.5 s later.
			a.FadeTo(b);
			Engine.Run(1.5f);
			Assert.Equal(0.5, b.volume, 0.05);

			Engine.Run(1f);
			// Halfway through a two-second fade-to-stop, b is at 0.5 and still playing.
			b.FadeToStop(2f);
			Engine.Run(1f);
			Assert.Equal(0.5, b.volume, 0.05);
			Assert.True(b.isPlaying);
		}
	}
}
