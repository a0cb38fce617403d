/*
 * Static helpers for battle code: quadratic and cubic Bezier points in 2D and 3D, a random pick of
 * a SlotDeckBot that passes given conditions, and one-pass max and min scans that return the index
 * and the value, or (-1, default) for null or empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Minevik.Battle
{
	public static class Extension
	{
		public static Vector2 MBezier2(Vector2 Start, Vector2 Control, Vector2 End, float t)
		{
			return (1 - t) * (1 - t) * Start + 2 * t * (1 - t) * Control + t * t * End;
		}
		public static Vector3 MBezier2(Vector3 Start, Vector3 Control, Vector3 End, float t)
		{
			return (1 - t) * (1 - t) * Start + 2 * t * (1 - t) * Control + t * t * End;
		}
		public static Vector2 MBezier3(Vector2 s, Vector2 st, Vector2 et, Vector2 e, float t)
		{
			// Horner form of the cubic Bezier: at t = 0 it returns s, and at t = 1 the
			// coefficients add up to e.
			return (((-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s;
		}
		public static Vector3 MBezier3(Vector3 s, Vector3 st, Vector3 et, Vector3 e, float t)
		{
			return (((-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s;
		}

		/// <summary>
		/// Only tests for no elements; a null container makes Any throw ArgumentNullException
		/// rather than return true.
		/// </summary>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> container)
		{
			return !container.Any();
		}

		public static SlotDeckBot FindWithCondition(IEnumerable<SlotDeckBot> container, params Func<SlotDeckBot, bool>[] conditions)
		{
			var result = container.ToList();
			if (result.Any())
			{
                // Each condition filters the result of the one before, so a bot must pass all of
                // them; with no conditions, every bot stays.
                var filterRes = conditions.Aggregate(result, (current, condition) => current.Where(condition).ToList());
                
                // Bots that match no filtered bot under UltiGenerics.Compare; those with point 15
                // or more join the draw as extras.
                var filterResExcludeSub = container.Where(p => !filterRes.Any(p2 => UltiGenerics.Compare(p2, p))).ToList();
                var randomSubResult = new List<SlotDeckBot>();
                foreach (var subBot in filterResExcludeSub)
                {
	                if (subBot.point >= 15)
	                {
		                randomSubResult.Add(subBot);
	                }
                }
                

				// Extras never win alone: when no bot passes the conditions the result is null, as
				// it is for an empty container.
				return IsNullOrEmpty(filterRes) ? null : UltiGenerics.GetRandomItemInList(UltiGenerics.LumpedTwoList(filterRes.ToList(), randomSubResult.ToList()));
			}

			return default;
		}
		public static (int maxIndex, T maxValue) MaxIndex<T>(this IEnumerable<T> collection) where T : IComparable<T>
		{
			if (collection == null)
				return (-1, default);

			using var enumerator = collection.GetEnumerator();
			if (!enumerator.MoveNext())
				return (-1, default);

			var maxIndex = 0;
			var maxValue = enumerator.Current;

			for (var i = 1; enumerator.MoveNext(); i++)
			{
				// Only a strictly greater element moves the index, so ties keep the first one: {3,
				// 7, 7} gives (1, 7).
				if (enumerator.Current != null && enumerator.Current.CompareTo(maxValue) <= 0)
				{
					continue;
				}

				maxValue = enumerator.Current;
				maxIndex = i;
			}

			return (maxIndex, maxValue);

		}

		public static (int minIndex, T minValue) MinIndex<T>(this IEnumerable<T> sequence) where T : IComparable
		{
			if (sequence == null)
				return (-1, default);

			using var enumerator = sequence.GetEnumerator();
			if (!enumerator.MoveNext())
				return (-1, default);

			var minIndex = 0;
			var minValue = enumerator.Current;

			for (var i = 1; enumerator.MoveNext(); i++)
			{
				// Mirrors MaxIndex with a strictly smaller test, so {4, 2, 2} gives (1, 2).
				if (enumerator.Current != null && enumerator.Current.CompareTo(minValue) >= 0)
				{
					continue;
				}

				minValue = enumerator.Current;
				minIndex = i;
			}

			return (minIndex, minValue);
		}
	}
}
