/*
 * Spawns pooled UI resource icons at random points around a RectTransform. The constructor sets up
 * a circular spawn area and an ObjectPool whose factory builds ResourceRender2D objects from the
 * prefab on this object's SourceGoldRenderSetings, parented to the source's transform. Spawn takes
 * one pooled object, places it at the source's anchored position plus one random local point, and
 * shows it. It returns null when the pool gives nothing.
 */
using System;
using EntityRenderSystem;
using Gamemaker.Patterns.Pool;
using Helpers;
using SpawnSystem;
using UnityEngine;

namespace Battleships.Resources
{
    public class SourceResource
    {
        [Serializable]
        public class SourceResourceData : SourceSpawnData
        {            
            public bool poolingResource;                        
            public SpawnAreaCircle.SpawnAreaCircleData spawnAreaCircle;
        }

        public RectTransform Transform { get; private set; }
        private SourceResourceData data;
        private SpawnAreaCircle spawnArea;
        private ObjectPool<ResourceRender2D> pool;
        
        public SourceResource(GameObject gameObject, SourceResourceData data, string tag)
        {
            Transform = gameObject.GetComponent<RectTransform>();
            this.data = data;            
            spawnArea = new SpawnAreaCircle(1, this.data.spawnAreaCircle, gameObject.transform);
            
            this.pool = new ObjectPool<ResourceRender2D>(() =>
            {
                // The settings component is looked up each time the pool builds a new icon, so it
                // must be on the object whenever the pool grows.
                var model = new ResourceRender2D(gameObject.GetComponent<SourceGoldRenderSetings>().prefabGold, tag);
                model.Transform.SetParent(Transform);
                return model;
            }, 30);
        }

        /// <summary>
        /// Clears the pool and destroys the model of each pooled icon.
        /// </summary>
        public void Destroy() { this.pool.Clear(x => x.Destroy()); }
        
        public ResourceRender2D Spawn()
        {                        
            var localPoints = spawnArea.GetLocalPoints(1);
            
            var model = this.pool.GetObject();
            if (model != null)
            {
                model.Transform.anchoredPosition = Transform.anchoredPosition;
                // Only x and y of the spawn point are used, as the offset is applied to a 2D
                // anchored position.
                model.Transform.anchoredPosition += new Vector2(localPoints[0].x, localPoints[0].y);                                                                
                
                model.Show();
                return model;
            }
            else return null;
        }
    }
}
