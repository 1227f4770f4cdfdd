/*
 * Declares an empty settings component and a render class that keeps a settings field and takes a
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class AchievmentsRenderSettings : MonoBehaviour
    {
    }

    public class AchievmentsRender
    {
	    private AchievmentsRenderSettings settings;
	    public AchievmentsRender(GameObject prefab)
	    {
	    }
    }
}
