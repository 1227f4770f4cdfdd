/*
 * Test harness driven by OnGUI buttons. Start builds a side tip render, a tutorial render and a
 * ship builder panel. The buttons then step through listSteps, show side tips and run the ship
 * building tutorial.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Battleships;
using UISystem;
using Battleships.Ships;

namespace Battleships
{
	//Класс для тестирования будущего функционала для обучения и подсказок
	public class TestFightTutorial : MonoBehaviour
	{
		public TutorialTipSettings tipObj;
		public FightTutorialRenderSettings settingsPrefab;

		public GameObject modelPanelShipBuilder;

		public List<string> listSteps = new List<string>();

		FightTipRender render;
		FightTutorialRender render2;

		ShipsBuilderRender renderShipBuilder;

		/// <summary>
		/// Index of the next key in listSteps; once it passes the end, the next Start or Next press
		/// throws.
		/// </summary>
		int numStep;	
		public void Start()
		{
			 render = new FightTipRender(tipObj.gameObject);
			 render2 = new FightTutorialRender(settingsPrefab.gameObject);

			modelPanelShipBuilder.SetActive(true);
			renderShipBuilder = new ShipsBuilderRender(modelPanelShipBuilder, new Bounds(Vector3.back, Vector3.one));

			renderShipBuilder.AddSlot("shun", 100);
			renderShipBuilder.Show();
		}

		public void OnGUI()
		{
			if(GUILayout.Button("Start"))
			{
				render2.CreateTip(listSteps[numStep]);
				numStep++;
			}

			if (GUILayout.Button("Next"))
			{
				// Next creates the following step only after the current tip closes, about two
				// seconds, or at once when no tip is current.
				render2.DestroyTip(()=> {
					render2.CreateTip(listSteps[numStep]);
					numStep++;
				});
			}

			if (GUILayout.Button("Test Tip1"))
			{
				render.ShowSideTip("Test1");
			}

			if (GUILayout.Button("Test Tip2"))
			{
				render.ShowSideTip("Test2");
			}


			if (GUILayout.Button("Show Building Ship"))
			{
				renderShipBuilder.RunTutorialBuildingShip();
			}
		}



	}
}
