/*
 * A component that starts the named audio item on its own transform and keeps the returned object
 * so it can destroy it later.
 */
using UnityEngine;

namespace SoundSystem
{
  public class SoundSource : MonoBehaviour
  {
    public string nameAudioItem;
    AudioObject instanceSource;

    public void CreateInstance()
    {
      instanceSource = AudioController.Play(nameAudioItem, transform);
    }

    public void ReamoveInstance()
    {
      if (instanceSource)
        instanceSource.DestroyAudioObject();
    }
  }
}
