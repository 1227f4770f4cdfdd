/*
 * Inspector holder for the models, effects and sprites that BuildingRender reads; the two sprites
 * are public but hidden in the Inspector.
 */
using UnityEngine;
using EffectSystem;

namespace Battleships.Baza
{
	public class BuildingRenderSettings : MonoBehaviour
	{
		public GameObject normalBuildingModel;
		public GameObject previewBuildingModel;

		public EffectCompoundSettings side1Captured;
		public EffectCompoundSettings side2Captured;
		public EffectCompoundSettings destructionBuilding;
		
		public GameObject modelDesaterSoldierSide1;
		public GameObject modelDesaterSoldierSide2;
		
		[HideInInspector]
		public Sprite renderImageSide1;
		[HideInInspector]
		public Sprite renderImageSide2;
	}
}
