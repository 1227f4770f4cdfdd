/*
 * Component set in the Inspector that holds the fire effect settings and a list of id-tagged model
 * variants, which CannonRender switches between. Dispose drops the effect reference and empties
 * the variant list.
 */
using EffectSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Cannons
{
    public class CannonRenderSettings : MonoBehaviour, IDisposable
    {
        public EffectCompoundSettings effectFire;
        public List<CannonModelData> cannonModels = new List<CannonModelData>();
        public void Dispose()
        {
            effectFire = null;
            cannonModels.Clear();
        }


        #region Declaration
        [Serializable]
        public class CannonModelData
        {
            public string id;
            public GameObject go;
        }
        #endregion
    }
}
