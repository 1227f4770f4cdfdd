/*
 * A static wrapper over AudioController that plays, stops and queries sounds by id, and reads or
 * sets delays and volumes. Most members first check that the AudioController singleton exists; if
 * it does not, they do nothing or return null, false, 0 or 0.5. The play and stop-by-id methods
 * resolve the id through CheckAudioItem first. The play methods return null for ids that have no
 * audio item. The music volume is stored on the menu_music item and applied by stopping and
 * replaying that item.
 */
using RTS;
using UnityEngine;
namespace SoundSystem
{
	public class SoundPlayer
	{
		/// <summary>
		/// Starts the sound only when no instance of it is already playing, so repeated calls don't
		/// stack copies. The IsPlaying check uses the raw id, but PlaySound resolves the id first.
		/// </summary>
		public static void PlayOneNumberSound(string sound, Transform transform){
			if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == null) {
				return;
			}
			if (AudioController.IsPlaying (sound)==false) {
				PlaySound (sound, transform);
			}
		}

		public static AudioObject PlaySound (string sound, Transform transform) 	{
			// The lowercased id is passed as the fallback. An id that matches nothing therefore
			// becomes its lowercase form and is then rejected by the GetAudioItem check below.
			sound = CheckAudioItem(sound,sound.ToLower());
			if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () != null) {
				if (AudioController.GetAudioItem (sound) == null) {
					return null;
				}
				return AudioController.Play (sound, transform);
			} else {
				return null;
			}
		}
		
		public static AudioObject PlaySound(string sound, Vector3 position) 	{
			sound = CheckAudioItem(sound,sound.ToLower());
			if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist ()!=null) {
				if (AudioController.GetAudioItem (sound) == null) {
					return null;
				}
				return AudioController.Play (sound, position, null);
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// Воспроизвести конкретный звук
		/// </summary>
		/// <param name="sound">ID звука</param>
		public static AudioObject PlaySound(string sound) 	{
			sound = CheckAudioItem(sound,sound.ToLower());
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () != null) {
                if (AudioController.GetAudioItem (sound) == null) {
					return null;
				}

				return AudioController.Play(sound);
			}else{
				return null;
			}
		}
		
		/// <summary>
		/// Воспроизвести звук с задержкой
		/// </summary>
		/// <param name="sound">ID звука</param>
		/// <param name="delay">Задержка</param>
		public static AudioObject PlaySound (string sound, float delay) 	{
			sound = CheckAudioItem(sound,sound.ToLower());
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () != null) {
                // The item is fetched only to reject unknown ids.
                AudioItem item = AudioController.GetAudioItem (sound);
				if (item == null) {
					return null;
				}
                // Only the delay differs from a normal play, which the item's volume scales.
                return AudioController.Play(sound, 1f, delay, 0);
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// Остановить конкретный звук
		/// </summary>
		/// <param name="sound">ID звука</param>
		public static void StopSound (string sound) 	{
			// The id is resolved the same way as in PlaySound, so a stop matches what a play with
			// the same string started.
			sound = CheckAudioItem(sound,sound.ToLower());
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () != null) {
                AudioController.Stop(sound);
			}
		}
		
		/// <summary>
		/// Остановить конкретный звук
		/// </summary>
		/// <param name="obj">Аудио объект</param>
		public static void StopSound (AudioObject obj) 	{
            // When the controller exists, obj must not be null, because it is dereferenced
            // directly.
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () != null) {
                obj.Stop ();
			}
		}

        /// <summary>
        /// Остановить все звуки
        /// </summary>
        public static void StopAll() {
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () != null) {
                AudioController.StopAll();
            }
        }

		/// <summary>
		/// Возвращает воспроизводится ли звук
		/// </summary>
		/// <returns><c>true</c>, если звук воспроизводится, <c>false</c> в противном случае.</returns>
		public static bool IsSoundPlaying(string sound) 	{
            // Unlike the play and stop-by-id methods, this passes the id through without
            // CheckAudioItem resolution.
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () != null) {
                return AudioController.IsPlaying(sound);
			}else{
				return false;
			}
		}
		
		/// <summary>
		/// Returns id if an item is registered under it, otherwise its lowercase form if that is
		/// registered, otherwise alternative. For example, with only "boom" registered, "Boom"
		/// gives "boom".
		/// </summary>
		public static string CheckAudioItem(string id, string alternative){
			if (AudioController.GetAudioItem (id) != null) {
				return id;
			} else if (AudioController.GetAudioItem(id.ToLower()) != null)
				return id.ToLower();
			return alternative;
		}
		
		/// <summary>
		/// Установить задержку для всего объекта.
		/// </summary>
		/// <param name="item">Название объекта</param>
		/// <param name="delay">Новая задержка</param>
		public static void SetDelayToItem(string item, float delay = 0){
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == null) {
				return;
			}
			// The item must be registered, because the lookup result is dereferenced without a
			// null check. This delay is on the item as a whole, separate from the per-sub-item
			// delays set below.
			AudioController.GetAudioItem(item).Delay = delay;
		}
		
		public static void SetDelayToSubItems (string item, float delay = 0) 	{
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == null) {
				return;
			}
			// Gives every sub-item of the item the same delay; the item must exist.
			foreach (AudioSubItem s in AudioController.GetAudioItem(item).subItems) {
				s.Delay = delay;
			}
		}
		
		public static float GetDelayToItem(string item)	{
            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == null) {
				return 0;
			}
			// Reads the item-level delay only; sub-item delays are not included.
			return AudioController.GetAudioItem(item).Delay;
		}
		
		/// <summary>
		/// This is the controller's global volume. Without a controller, reads return 0.5 and
		/// writes are ignored.
		/// </summary>
		public static float SoundsVolume{
			get{
                if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == null) {
					return 0.5f;
				}
				return AudioController.GetGlobalVolume();
			} set{
                if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == null) {
					return;
				}
				AudioController.SetGlobalVolume(value);
			}
		}

		public static float MusicVolume{
			get{
				if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist()==null){
					return 0.5f;
				}
				// The music volume is the Volume of the menu_music item, which must be registered.
				return AudioController.GetAudioItem("menu_music").Volume;
			}set{
				if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist()==null){
					return;
				}
				AudioController.GetAudioItem("menu_music").Volume=value;
				// After the volume changes, the music is stopped and played again, so a fresh
				// instance starts. It also starts if it was not playing before.
				StopSound ("menu_music");
				PlaySound ("menu_music");
			}
		}
		
		public static void CheckListeners(){
			AudioListener[] list=GameObject.FindObjectsOfType<AudioListener>();
			AudioListener main=null;
			bool exist=false;
			foreach(AudioListener a in list){
				
				if (a!=main&&a.enabled==true)
					exist=true;
			}
			if ((main)){
				if (exist==false)
					main.enabled=true;
				else
					main.enabled=false;
			}
		}
	}
}
