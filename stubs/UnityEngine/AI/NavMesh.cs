// Stand-in for Unity's UnityEngine.AI namespace (imported by the project's files, nothing from it used yet).
namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
}
