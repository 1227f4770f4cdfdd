/*
 * Hands out sound entities and keeps one copy of each audio controller under a master object. An
 * entity's Init passes its GameObject to AddController, and its Destroy calls back into
 * OnEntityDestroy. Controllers are keyed by GameObject name. Two methods also create or remove
 * instances on every SoundSource in the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Helpers;

namespace SoundSystem
{
    public class SoundEntity
    {
        public Action<GameObject> Initialize;
        public Action<SoundEntity> Remove;
        public string ControllerName { get; private set; }
        /// <summary>
        /// Sets ControllerName before raising Initialize, so later name comparisons see it. Both
        /// delegates are wired only by GetSoundEntity.
        /// </summary>
        public void Init(GameObject ac)
        {
            ControllerName = ac.name;
            Initialize(ac);
        }

        public void Destroy()
        {
            Remove(this);
        }
    }

    public class SoundManager
    {
        private Dictionary<string, AudioController> controllers;
        private List<SoundEntity> entities;
        private GameObject master;

        public SoundManager()
        {
            controllers = new Dictionary<string, AudioController>();
            entities = new List<SoundEntity>();
            // Parent of every controller copy, so destroying it in Destroy also removes them.
            master = new GameObject("MasterAudioControllers", typeof(AntiUnloader));
        }

        public void Destroy()
        {
            controllers.Clear();
            entities.Clear();
            GameObject.Destroy(master);
        }

        public SoundEntity GetSoundEntity()
        {
            var e = new SoundEntity();
            entities.Add(e);
            e.Initialize += OnEntityInitialize;
            e.Remove += OnEntityDestroy;
            return e;
        }

        public void EnableAllSoundsSource()
        {
            foreach (var source in GameObject.FindObjectsOfType<SoundSource>())
            {
                source.CreateInstance();
            }
        }

        public void DisableAllSoundSource()
        {
            foreach (var source in GameObject.FindObjectsOfType<SoundSource>())
            {
                source.ReamoveInstance();
            }
        }

        private void OnEntityInitialize(GameObject soundController)
        {
            AddController(soundController);
        }

        private void OnEntityDestroy(SoundEntity entity)
        {
            // The count includes the entity itself, since it is still in the list. Two entities on
            // one controller give 2, which removes the dictionary entry; a lone entity gives 1 and
            // leaves it.
            int sameControllerCount = 0;

            foreach (var e in entities)
            {
                if (entity.ControllerName == e.ControllerName)
                {
                    sameControllerCount++;
                }
            }

            if (sameControllerCount > 1)
            {
                controllers.Remove(entity.ControllerName);
            }

            entities.Remove(entity);
        }

        private void AddController(GameObject go)
        {
            // Skips names already stored, so each controller name is copied once.
            if (AudioController.DoesInstanceExist() != null || !go.GetComponent<AudioController>().isAdditionalAudioController)
            {
                if (controllers.ContainsKey(go.name))
                    return;

                var ins = GameObject.Instantiate(go) as GameObject;
                controllers.Add(go.name, go.GetComponent<AudioController>());

                ins.transform.parent = master.transform;
            }
        }
    }

    
}
