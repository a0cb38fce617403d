/*
 * Binds an observable to a TextMeshProUGUI, writing each value, via ToString for the generic form,
 * to its text until disposed.
 */
using System;
using TMPro;

namespace UniRx
{
	public static class UnityUIExtensions
	{
		public static IDisposable SubscribeToText(this IObservable<string> source, TextMeshProUGUI text)
		{
			return source.SubscribeWithState(text, (x, t) => t.text = x);
		}

		public static IDisposable SubscribeToText<T>(this IObservable<T> source, TextMeshProUGUI text)
		{
			return source.SubscribeWithState(text, (x, t) => t.text = x.ToString());
		}
	}
}
