/*
 * Animates a pool of UI rays with DOTween. Start resets every ray to y 0 and scale 0.2, launches
 * three shows at once, and starts a spawner that launches another show after each random interval.
 * Each show borrows an inactive ray and quits if there is none, so the list size caps how many
 * rays are visible at once. A show grows its ray to a random scale, shrinks it back to 0.2 and
 * then deactivates it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Battleships.Baza
{
public class EffectGodRay2D : MonoBehaviour
{
    public float minIntervalSpawn;
    public float maxIntervalSpawn;
    
    public float minPosX;
    public float maxPosX;
    
    public float minTransp;
    public float maxTransp;

    public float minScaleY;
    public float maxScaleY;
    
    public float minScaleX;
    public float maxScaleX;
    
    public float minTimeShow;
    public float maxTimeShow;

    public List<RectTransform> rays = new List<RectTransform>();

    List<Tweener> tweeners = new List<Tweener>();
    
    void Start()
    {
        rays.ForEach(r => Reset(r));
        StartCoroutine(Spawn());
        StartCoroutine(Spawn());
        StartCoroutine(Spawn());
        StartCoroutine(Spawner());
    }

    void OnDestroy()
    {
        tweeners?.ForEach(x => x.Kill());
        tweeners?.Clear();
    }
    
    IEnumerator Spawner()
    {
        while(true)
        {
            float interval = UnityEngine.Random.Range(minIntervalSpawn, maxIntervalSpawn);
            
            yield return new WaitForSeconds(interval);
            
            StartCoroutine(Spawn());
        }
    }


    IEnumerator Spawn()
    {
        float duration = UnityEngine.Random.Range(minTimeShow, maxTimeShow);
        
        RectTransform ray = rays.FirstOrDefault(r => r.gameObject.activeSelf == false);
        if(ray == null) yield break;

        ray.gameObject.SetActive(true);
        
        // The value drawn from minPosX to maxPosX becomes the anchored y; the x coordinate is
        // kept.
        ray.anchoredPosition = new Vector2(ray.anchoredPosition.x, UnityEngine.Random.Range(minPosX, maxPosX));

        float durationShow = duration * 0.5f;
        tweeners.Add(ray.DOScaleX(UnityEngine.Random.Range(minScaleX, maxScaleX), durationShow));
        tweeners.Add(ray.DOScaleY(UnityEngine.Random.Range(minScaleY, maxScaleY), durationShow));
            
        // Waiting 0.51 of the duration lets each half-duration tween finish before the next
        // starts, and the RemoveAll that follows prunes completed tweens so the list stays short.
        // For a duration of 4, each tween runs 2 s, each wait is 2.04 s, and the ray is visible
        // for about 4.08 s.
        yield return new WaitForSeconds(duration * 0.51f);
        
        tweeners.RemoveAll(s => s.IsComplete());
        
        tweeners.Add(ray.DOScaleX(0.2f, durationShow));
        tweeners.Add(ray.DOScaleY(0.2f, durationShow));

        yield return new WaitForSeconds(duration * 0.51f);
        
        tweeners.RemoveAll(s => s.IsComplete());
        
        ray.gameObject.SetActive(false);
    }
    
    void Reset(RectTransform ray)
    {
        ray.anchoredPosition = new Vector2(ray.anchoredPosition.x, 0);
        
        // The scale 0.2 matches the shrink target, so a reset ray and a hidden ray start from the
        // same size.
        ray.localScale = new Vector3(0.2f, 0.2f, ray.localScale.z);
    }
}
}
