/*
 * Drives a nickname popup. The constructor instantiates the prefab under the canvas and makes the
 * close button call Close. Open shows the old name, plays the open animation and rebinds the
 * confirm and input listeners. Close plays the close animation. Confirm stays disabled until the
 * trimmed input reaches five characters.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class ChangeNicknameSettings : MonoBehaviour
    {
	    public Button confirm;
	    public Button  close;
        public UISystem.TextExtended oldName;
        public InputField input;
    }
    public class ChangeNicknameRender
    {
	    private ChangeNicknameSettings settings;
	    private Animator animator;
	    public ChangeNicknameRender(GameObject prefab)
	    {
		    settings = UISystem.Form.Create(prefab, "Canvas").GetComponent<ChangeNicknameSettings>();
		    animator = settings.gameObject.GetComponent<Animator>();
		    settings.close.onClick.AddListener(Close);
        }
	    
	    public void Destroy()
	    {
		    if(settings != null)
				UnityEngine.Object.Destroy(settings.gameObject);
	    }

		/// <summary>
		/// Each call replaces the confirm and value-changed listeners added by earlier calls,
		/// so only the latest onConfirm fires.
		/// </summary>
		public void Open(string oldNickname, Action<string> onConfirm)
	    {
		   
		    settings.input.Select();
		    settings.confirm.interactable = false;

		    settings.oldName.AddValue(oldNickname);
		    
		    animator.SetTrigger("Open");
		   
		    settings.confirm.onClick.RemoveAllListeners();
		    settings.input.onValueChanged.RemoveAllListeners();
		    settings.confirm.onClick.AddListener(()=>
		    {
			    // Trims only space characters at both ends, so "  abc " submits "abc"; tabs and
			    // other whitespace are kept.
			    settings.input.text = settings.input.text.TrimStart(' ').TrimEnd(' ');
			    onConfirm?.Invoke(settings.input.text);
		    });

		    settings.input.onValueChanged.AddListener(x =>
		    {
			    settings.input.text = settings.input.text.TrimStart(' ').TrimEnd(' ');
				// The length check runs on the trimmed text: " abcde " counts 5 and enables
				// confirm, while "abcd " counts 4 and keeps it disabled.
				if (string.IsNullOrEmpty(settings.input.text) || settings.input.text.Length < 5)
					settings.confirm.interactable = false;
				else
					settings.confirm.interactable = true;
		    });
	    }

	    public void Close()
	    {
		    animator.SetTrigger("Close");
	    }
    }
}
