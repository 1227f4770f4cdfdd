/*
 * Instantiates ten copies of modelRoot, waits one second, destroys them and drops the list, then
 * starts a task that unloads unused assets and forces a garbage collection, logging when done.
 * TestComplexyBattle is a serializable record of a name, a use flag and deep-copied spawn data.
 */
using Battleships.Baza;
using Helpers;
using Platforms;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Modes.Tests
{
    public class TestMemGarbage : MonoBehaviour
    {
        public GameObject modelRoot;
        List<GameObject> instance = new List<GameObject>();

        public IEnumerator Start()
        {
            for (int i = 0; i < 10; i++)
            {
                instance.Add(GameObject.Instantiate(modelRoot));
            }
            yield return new WaitForSeconds(1f);
            foreach (var ints in instance)
            {
                Destroy(ints);
            }
            instance = null;
            var task = new TaskManager.Task(Clear());
            task.Finished += (x) => Debug.Log("Done");
        }

        public IEnumerator Clear()
        {

            var s = UnityEngine.Resources.UnloadUnusedAssets();
            // UnloadUnusedAssets runs asynchronously, so polling isDone each frame makes
            // GC.Collect run only after unloading ends.
            while (!s.isDone)
            {
                yield return null;
            }
            System.GC.Collect();
        }
    }

    [Serializable]
    public class TestComplexyBattle
    {
        public string name;
        public bool use;
        [CopyDeep]
        public Baza.BazaSpawnData spawnData;
    }
}
