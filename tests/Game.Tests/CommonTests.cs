/*
 * Checks the shared helpers of the common area with fixed inputs: DataStr lookups, the
 * PrideRo.Utils time formats, a CountDown writing to a UILabel, and CommonList's pool of item
 * objects. The constructor resets the engine before each test, and test collections run one at a
 * time, as they share that engine state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/** The shared rules of the area `common`: strings, time formats, count-downs, lists. */
	public class CommonTests
	{
		public CommonTests()
		{
			Engine.Reset();
		}

		[Fact]
		public void DataStrLooksUpNestedKeysAndFallsBack()
		{
			DataStr.initData(new Dictionary<string, object>
			{
				{ "common", new Dictionary<string, object> { { "ok", "OK" }, { "hello", "Hi {0} and {1}" }, { "num", 3 } } },
			});
			Assert.True(DataStr.IsInitialized());
			Assert.Equal("OK", DataStr.getString("Common.OK"));
			Assert.Equal("OK:", DataStr.getStringWithSymbol("common.ok"));
			// The key's trailing space and its case are expected to be ignored, and the two
			// arguments fill {0} and {1}.
			Assert.Equal("Hi Ann and Bob", DataStr.getString("common.hello ", "Ann", "Bob"));
			// A missing key, or one whose value is not a string like the number 3, gives "@_" and
			// the key; any arguments follow it in brackets.
			Assert.Equal("@_common.missing", DataStr.getString("common.missing"));
			Assert.Equal("@_common.num", DataStr.getString("common.num"));
			Assert.Equal("@_nothing.here (1, 2)", DataStr.getString("nothing.here", 1, 2));
			Assert.Equal("a null b", DataStr.formatString("a {0} b", new object[] { null }));
		}

		[Fact]
		public void TimeFormats()
		{
			// 3725 s is 1 h 2 min 5 s, 30 s is expected to show as 01m, and 93780 is 86400 + 7200
			// + 180, so 1d 2h 3m.
			Assert.Equal("1:02:05", PrideRo.Utils.ts2HMS(3725));
			Assert.Equal("1h 02m", PrideRo.Utils.ts2HM(3725));
			Assert.Equal("0h 01m", PrideRo.Utils.ts2HM(30));
			Assert.Equal("1d 2h 3m", PrideRo.Utils.ts2DHM(93780));
		}

		[Fact]
		public void CountDownShowsTheTimeLeftAndCallsBackAtTheEnd()
		{
			GameObject go = new GameObject("countdown");
			UILabel label = go.AddComponent<UILabel>();
			CountDown countDown = go.AddComponent<CountDown>();
			countDown.timeFormat = CountDown.TimeFormat.HOUR_MINUTE_SECOND;
			GameObject ended = null;
			countDown.SetCountDown(3725, g => ended = g).SetString("[", "]");
			// A 0.1 s step already shows one second less, wrapped in the "[" and "]" given to
			// SetString.
			Engine.Step(0.1f);
			Assert.Equal("[1:02:04]", label.text);
			Engine.Run(3725f, 1f);
			Assert.False(countDown.enabled);
			countDown.CountDownSecond = 0;
			Assert.Same(go, ended);
			// a count-down set with no time left calls its own callback at once
			GameObject atOnce = null;
			countDown.SetCountDown(0, g => atOnce = g);
			Assert.Same(go, atOnce);
		}

		[Fact]
		public void CommonListShowsOneItemEachAndHidesTheRest()
		{
			GameObject prefab = new GameObject("item");
			prefab.AddComponent<CommonListItem>();
			GameObject listObject = new GameObject("list");
			listObject.SetActive(false);
			// The list is built inactive so ItemPrefab and defaultPoolSize are set before it
			// wakes; on waking it makes two children.
			CommonList list = listObject.AddComponent<CommonList>();
			list.ItemPrefab = prefab;
			list.defaultPoolSize = 2;
			listObject.SetActive(true);
			Assert.Equal(2, listObject.transform.childCount);

			list.SetContent(new object[] { "a", "b", "c" });
			Assert.Equal(3, listObject.transform.childCount);
			// Fewer items keep the extra children but deactivate them, so the count stays 3.
			list.SetContent(new object[] { "a" });
			Assert.True(listObject.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(listObject.transform.GetChild(1).gameObject.activeSelf);
			Assert.False(listObject.transform.GetChild(2).gameObject.activeSelf);
		}
	}
}
