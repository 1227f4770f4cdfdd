// Stand-in for the UniRx.Operators namespace, which a game file imports and uses nothing from (a namespace needs one type to exist).
namespace UniRx.Operators
{
	public abstract class OperatorObservableBase<T> { }
}
