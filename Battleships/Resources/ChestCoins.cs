/*
 * Spawns a burst of coins from a SourceResource and passes each coin to onSpawn. Spawn starts the
 * SpawnCoins coroutine as a TaskManager task. The coroutine runs four waves of random size scaled
 * by limitCurrentObjectSpawn, with pauses of 0.2 s and 0.3 s between them, and then one final
 * single coin. Destroy stops the running task and destroys the source along with its pooled coins.
 */
using System;
using System.Collections;
using SpawnSystem;
using TaskManager;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battleships.Resources
{
    public class ChestCoins
    {        
        [Serializable]
        public class ChestCoinsData
        {            
            public SourceResource.SourceResourceData sourceData;
        }        

        public Action<ResourceRender2D> onSpawn;
        private SourceResource source;        
        private Task task;
        private ChestCoinsData data;
        
        public void Destroy()
        {
            this.task?.Stop();
            this.task = null;
            this.source.Destroy();
        }

        public ChestCoins(GameObject model, ChestCoinsData data, string tag)
        {
            this.data = data;
            this.source = new SourceResource(model, data.sourceData, tag);
        }

        public void Spawn()
        {
            // Each call starts a new burst and stores only the newest task.
            this.task = new Task(SpawnCoins());
        }

        private IEnumerator SpawnCoins()
        {
            // The bound is drawn again on every check, and the int Random.Range excludes its
            // maximum: with limitCurrentObjectSpawn 20 the bound is Random.Range(1, 10), a value
            // from 1 to 9 redrawn each loop, so the wave ends the first time i is not below the
            // new draw.
            for (int i = 0; i < Random.Range(1, (int)(this.data.sourceData.limitCurrentObjectSpawn * .5f)); i++)
            {
                // SourceResource.Spawn returns null when its pool yields nothing, and that null is
                // still passed to onSpawn.
                var coin = source.Spawn();
                onSpawn?.Invoke(coin);
            }

            yield return new WaitForSeconds(.2f);
            
            for (int i = 0; i < Random.Range(1, (int)(this.data.sourceData.limitCurrentObjectSpawn * .3f)); i++)
            {
                var coin = source.Spawn();
                onSpawn?.Invoke(coin);
            }

            yield return new WaitForSeconds(.3f);
            
            for (int i = 0; i < Random.Range(1, (int)(this.data.sourceData.limitCurrentObjectSpawn * .3f)); i++)
            {
                var coin = source.Spawn();
                onSpawn?.Invoke(coin);
            }

            yield return new WaitForSeconds(.3f);
            
            for (int i = 0; i < Random.Range(1, (int)(this.data.sourceData.limitCurrentObjectSpawn * .5f)); i++)
            {
                var coin = source.Spawn();
                onSpawn?.Invoke(coin);
            }

            yield return new WaitForSeconds(.3f);
            
            {
                var coin = source.Spawn();
                onSpawn?.Invoke(coin);
            }
            
            yield break;
        }
    }
}
