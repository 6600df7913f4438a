// Stand-in for the promise library (namespace Promises, not its code): a deferred resolves its
// promise once, running every Done callback; Done on a resolved promise runs at once.
using System;
using System.Collections.Generic;

namespace Promises
{
	public class Promise
	{
		bool resolved;
		readonly List<Action> callbacks = new List<Action>();

		public Promise Done(Action callback)
		{
			if (resolved) callback();
			else callbacks.Add(callback);
			return this;
		}

		protected void Settle()
		{
			resolved = true;
			foreach (var callback in callbacks.ToArray()) callback();
			callbacks.Clear();
		}
	}

	public class Deferred : Promise
	{
		public Promise Promise() { return this; }
		public void Resolve() { Settle(); }
	}

	public class Promise<T>
	{
		bool resolved;
		T value;
		readonly List<Action<T>> callbacks = new List<Action<T>>();

		public Promise<T> Done(Action<T> callback)
		{
			if (resolved) callback(value);
			else callbacks.Add(callback);
			return this;
		}

		protected void Settle(T result)
		{
			resolved = true;
			value = result;
			foreach (var callback in callbacks.ToArray()) callback(result);
			callbacks.Clear();
		}
	}

	public class Deferred<T> : Promise<T>
	{
		public Promise<T> Promise() { return this; }
		public void Resolve(T result) { Settle(result); }
	}
}
