/*
 * Test component that, at Start, builds a ColorZones map from its settings, fills the initial
 * split and hands over the two ship arrays as side transforms. It then runs the endless repainting
 * coroutine on this behaviour, which stops when the GameObject is deactivated or the component
 * destroyed. Colony lists stay empty here.
 */
using UnityEngine;
using Battleships.ColorZones;
using System.Linq;

namespace Battleships.ColorZones
{
	public class TestColorZones : MonoBehaviour
	{
		private ColorZones colorZones;
		public ColorZonesSettings settings;

        public GameObject[] shipSide1;
		public GameObject[] shipSide2;

		public void Start()
		{
			colorZones = new ColorZones(settings);
			colorZones.Create();

            colorZones.sideShip1 = shipSide1.ToList().ConvertAll(x => x.GetComponent<Transform>());
            colorZones.sideShip2 = shipSide2.ToList().ConvertAll(x => x.GetComponent<Transform>());
            StartCoroutine(colorZones.CalcZoneElementsAsync());
        }

        public void Update()
        {
          
        }
		
	}
}
