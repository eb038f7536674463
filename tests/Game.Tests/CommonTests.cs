using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/** The shared rules of the area `common`. */
	public class CommonTests
	{
		public CommonTests()
		{
			Engine.Reset();
		}

		[Fact]
		public void CommonListShowsOneItemEachAndHidesTheRest()
		{
			GameObject prefab = new GameObject("item");
			prefab.AddComponent<CommonListItem>();
			GameObject listObject = new GameObject("list");
			listObject.SetActive(false);
			CommonList list = listObject.AddComponent<CommonList>();
			list.ItemPrefab = prefab;
			list.defaultPoolSize = 2;
			listObject.SetActive(true);
			Assert.Equal(2, listObject.transform.childCount);

			list.SetContent(new object[] { "a", "b", "c" });
			Assert.Equal(3, listObject.transform.childCount);
			list.SetContent(new object[] { "a" });
			Assert.True(listObject.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(listObject.transform.GetChild(1).gameObject.activeSelf);
			Assert.False(listObject.transform.GetChild(2).gameObject.activeSelf);
		}

		[Fact]
		public void TimeStampMeasuresSpansOfGameTime()
		{
			TimeStamp stamp = new TimeStamp();
			Engine.Run(2f, 0.5f);
			Assert.Equal(2, stamp.GetTimeSpan(true));
			Engine.Run(1f, 0.5f);
			Assert.Equal(1, stamp.GetTimeSpan());
			Assert.Equal(3, MathHelper.CeillingDivision(7, 3));
			Assert.Equal(2, MathHelper.CeillingDivision(6, 3));
		}
	}
}
