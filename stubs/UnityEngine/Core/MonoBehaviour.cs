// Stand-in for Unity's UnityEngine.MonoBehaviour: a script component whose magic methods and coroutines the frame driver (EngineLoop) runs.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{

		// Runs the routine at once up to its first yield; the frame driver resumes it afterwards.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new System.NullReferenceException("routine is null");
			if (owner == null || !owner.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "") + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			EngineLoop.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (var co in EngineLoop.coroutines.ToArray()) if (co.owner == this) co.Stop(); }

	}
}
