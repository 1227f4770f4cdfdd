// Stand-in for UniRx's ReactiveProperty<T>: a value that notifies its subscribers of changes, over System.Reactive's Subject.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
	public class ReactiveProperty<T> : IObservable<T>, IDisposable
	{
		readonly Subject<T> publisher = new Subject<T>();
		readonly IDisposable source;
		T value;
		bool hasValue;

		public ReactiveProperty() : this(default(T)) { }
		public ReactiveProperty(T initialValue) { value = initialValue; hasValue = true; }
		// Takes its values from the source; until the first one it publishes nothing on subscribe.
		public ReactiveProperty(IObservable<T> source) { this.source = source.Subscribe(x => Value = x); }

		// Setting notifies only a changed value (or the first one).
		public T Value
		{
			get { return value; }
			set { if (!hasValue || !EqualityComparer<T>.Default.Equals(this.value, value)) SetValueAndForceNotify(value); }
		}

		public void SetValueAndForceNotify(T value)
		{
			this.value = value;
			hasValue = true;
			publisher.OnNext(value);
		}

		// A subscriber gets the current value at once, then every change.
		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (hasValue) observer.OnNext(value);
			return publisher.Subscribe(observer);
		}

		public void Dispose()
		{
			source?.Dispose();
			publisher.OnCompleted();
		}

		public override string ToString() { return value == null ? "(null)" : value.ToString(); }
	}
}
