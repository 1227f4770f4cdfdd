/*
 * While enabled, plays a random clip from anims, waits for it to finish, then waits a random delay
 * between delayMinMax.x and delayMinMax.y before the next clip; disabling stops the loop.
 */
using System.Collections;
using TaskManager;
using UnityEngine;

namespace Battleships.Effects
{
    [RequireComponent(typeof(Animation))]
    public class RandomAnimation : MonoBehaviour
    {
        public Vector2  delayMinMax;
        public string[] anims;
        
        private Animation anim;
        private Task      random;
        
        

        private void Start()
        {
            anim = GetComponent<Animation>();
        }

        private void OnEnable()
        {
            random = new Task(RandomChoice(), true);
        }

        private void OnDisable()
        {
            random?.Stop();
        }

        private IEnumerator RandomChoice()
        {
            // The seed is the session time in tenths of a millisecond, so each enable gets its
            // own sequence.
            Random.InitState((int)(Time.realtimeSinceStartup * 10000f));
            while (true)
            {
                // OnEnable runs before Start, so the first frame is skipped so that Start has set
                // anim before it is used.
                yield return null;
                // The int Range excludes its upper bound, so the index is always in
                // 0..anims.Length-1.
                anim.Play(anims[Random.Range(0, anims.Length)]);
                yield return new WaitWhile(() => anim.isPlaying);
                yield return new WaitForSeconds(Random.Range(delayMinMax.x, delayMinMax.y));
            }
        }
    }
}
