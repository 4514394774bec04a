/*
 * Returns random result text for a race. The static constructor fills a pass list and a fail list
 * with four lines each, and both getters draw from their list through GetRandomDesc.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
	public class RandomStrings
	{
		public static List<string> passDescList;
		public static List<string> failDescList;

		public static string GetPassDesc()
		{
			return GetRandomDesc(passDescList);
		}

		public static string GetFailDesc()
		{
			return GetRandomDesc(failDescList);
		}

		private static string GetRandomDesc(List<string> list)
		{
			// An empty list logs an error and returns a fixed fallback line instead of indexing
			// into the list.
			if (list.Count <= 0)
			{
				Debug.LogError("desc error");
				return "等级越高的赛车过弯越容易！";
			}

			var maxRandomValue = list.Count;

			// Unity's integer Random.Range excludes the upper bound, so with four entries the
			// index runs from 0 to 3.
			var index = Random.Range(0, maxRandomValue);

			return list[index];
		}

		static RandomStrings()
		{
			passDescList = new List<string>();
			passDescList.Add(
				"The better the car is, the easier to operate！");
			passDescList.Add(
				"Master waiting for me~");
			passDescList.Add(
				"Are you the god of racing?");
			passDescList.Add(
				"The next level will be much harder!");
            failDescList = new List<string>();
			failDescList.Add(
				"Not that your driving skills are\n poor,must be  the level of the car is\n not high enough!");
			failDescList.Add(
				"Just win a little bit, try a premium car~");
			failDescList.Add(
				"Lost again? Your car needs to be upgraded!");
			failDescList.Add(
				"The better the car is, the easier to operate！");
        }
	}
}
