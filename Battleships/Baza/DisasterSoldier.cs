/*
 * Pooled soldier that walks from a disaster landing point to a building, plays an attack effect
 * there, and then becomes free again. DisasterSoldier holds the Active flag that ColonyHealth
 * checks to pick a free soldier, and it drives the move with a DOTween tween.
 * DisasterSoldierRender owns the model's transform, its sprite and the attack effect. The flag
 * stays true from Activate until the effect's release calls Deactivate.
 */
using System;
using DG.Tweening;
using EffectSystem;
using Gamemaker;
using Helpers;
using UnityEngine;

namespace Battleships.Baza
{
    public class DisasterSoldier
    {
        [Serializable]
        public class DisasterSoldierData
        {
            public float speedMove;
        }

        private DisasterSoldierRender render;
        private DisasterSoldierData data;
        /// <summary>
        /// Read by the pool lookup; it is true from Activate until the attack effect finishes.
        /// </summary>
        public bool Active;
        private Tween move;
    
        public DisasterSoldier(GameObject model, DisasterSoldierData data)
        {
            this.data = data;
            render = new DisasterSoldierRender(model);
        }

        public void Destroy()
        {
            render?.Destroy();
        }

        public void Activate()
        {
            Active = true;
            render.Show();
        }

        public void Deactivate()
        {
            Active = false;
            render?.Hide();
            move?.Kill();
        }

        public void Move(Vector3 landing, Vector3 target, Action onAttack)
        {
            render.transform.position = landing;
            render.transform.LookAt(target);
        
            // The duration scales with distance, so speedMove works as seconds per unit: 10 units
            // at 0.2 gives 2 seconds.
            move = render.transform.DOMove(target, (landing - target).magnitude * data.speedMove).OnComplete(() =>
            {
                Attack(target);
                // The capture callback runs as soon as the move completes, while the attack effect
                // is starting.
                onAttack?.Invoke();
            });
        }

        public void Attack(Vector3 target)
        {
            render.Attack(target, () => Deactivate());
        }
    }
    
    public class DisasterSoldierRender
    {
        public Transform transform;
        /// <summary>
        /// Created on the first attack and reused after that.
        /// </summary>
        private IEffect effectAttack;
        private SpriteRenderer sprite;

        public DisasterSoldierRender(GameObject model)
        {
            transform = model.GetComponent<Transform>();
            sprite = model.GetComponentInChildren<SpriteRenderer>();
        }
    
        public void Destroy()
        {
            if (transform != null)
            {
                UnityEngine.Object.Destroy(transform.gameObject);
            }
        }

        public void Attack(Vector3 target, Action onFinish)
        {
            // The sprite stays hidden while the effect plays, and Show turns it back on.
            sprite.enabled = false;
            if (effectAttack == null)
            {
                effectAttack = transform.gameObject.GetComponent<EffectCompoundSettings>().CreateEffect();
            }

            // onFinish runs when the effect is released, and that deactivates the soldier.
            effectAttack.onReleased += (IEffect effect) =>
            {
                onFinish?.Invoke();
            };
            effectAttack.Root.position = target;
            effectAttack.Execute();
        }

        public void Show()
        {
            transform.gameObject.SetActive(true);
            sprite.enabled = true;
        }

        public void Hide()
        {
            // Guarded so that hiding after the model has been destroyed does nothing.
            if (transform != null)
            {
                transform.gameObject.SetActive(false);
                sprite.enabled = false;
            }
        }
    }
    
}
