// Stand-in for Unity's UnityEngine.Animations namespace (imported by the project's files, nothing from it used yet).
namespace UnityEngine.Animations
{
	public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
