/*
 * Instantiates a panel with two buttons under the given root and forwards their clicks to
 * onGoogleGame and onFacebook. Each click reads the field when it fires, so callers can assign or
 * replace the actions at any time. Show and Hide toggle the panel's active state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class EntersSocialRenderSettings : MonoBehaviour
    {
        public Button googlegame;
        public Button facebook;
    }
    public class EntersSocialRender
    {
	    private EntersSocialRenderSettings settings;
	    public Action onGoogleGame;
	    public Action onFacebook;
	    public EntersSocialRender(GameObject prefab, Transform root)
	    {
		    settings = GameObject.Instantiate(prefab).GetComponent<EntersSocialRenderSettings>();
		    settings.gameObject.GetComponent<RectTransform>().SetParent(root, false);
		    settings.googlegame.onClick.AddListener(
			    () =>
			    {
				    onGoogleGame?.Invoke();
			    });
		    settings.facebook.onClick.AddListener(
			    () =>
			    {
				    onFacebook?.Invoke();
			    });
	    }

	    public void Show()
	    {
		    settings.gameObject.SetActive(true);
	    }

	    public void Hide()
	    {
		    settings.gameObject.SetActive(false);
	    }
    }
}
