// Stand-in for two DOTween namespaces that game files import and use nothing from (a namespace needs one type to exist).
namespace DG.Tweening.Core.Enums
{
	public enum UpdateNotice { None, RewindStep }
}

namespace DG.Tweening.Plugins.Options
{
	public struct NoOptions { }
}
