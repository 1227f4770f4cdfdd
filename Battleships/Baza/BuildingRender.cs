/*
 * Shows a building through its settings object: a normal sprite model coloured by side, and a
 * preview model for a building that has no side yet. The constructor picks the sprite and which
 * model is on. Show and Hide toggle the model that fits a side, and ChangeSide plays the capture
 * sound and recolours. Destruction plays a sound, creates the destruction effect on first use and
 * reuses it later, places it at the building and hides both models.
 */
using System;
using UnityEngine;
using Battleships.Modes;
using EffectSystem;
using SoundSystem;

namespace Battleships.Baza
{
	public class BuildingRender
	{
		BuildingRenderSettings settings;

		IEffect capturedSide1Effect;
		IEffect capturedSide2Effect;
		IEffect destructionBuildingEffect;
			
		public Transform Transform { get; private set; }
		
		public BuildingRender(BuildingRenderSettings settings, Side side)
		{
			this.settings = settings;
			Transform = this.settings.gameObject.GetComponent<Transform>();
			
			Recolor(side);
			
			this.settings.normalBuildingModel.SetActive(true);
			this.settings.previewBuildingModel.SetActive(false);
			
			// Side.None reverses the two SetActive calls above, so only the preview shows, and it
			// uses the first side's image.
			if(side == Side.None)
			{
				this.settings.normalBuildingModel.SetActive(false);
				this.settings.previewBuildingModel.SetActive(true);
				this.settings.previewBuildingModel.GetComponent<SpriteRenderer>().sprite = this.settings.renderImageSide1;
			}
		}
		
		public void Destroy()
		{
			destructionBuildingEffect?.Destroy();
			destructionBuildingEffect = null;

			capturedSide1Effect?.Destroy();
			capturedSide2Effect?.Destroy();

			capturedSide1Effect = null;
			capturedSide2Effect = null;
		}
		
		private void Recolor(Side side)
		{
			SpriteRenderer s = settings.normalBuildingModel.GetComponent<SpriteRenderer>();
			
			// Any side other than First or Second leaves the current sprite unchanged.
			if(side == Side.First)  s.sprite = settings.renderImageSide1;
			if(side == Side.Second) s.sprite = settings.renderImageSide2;
		}

		public void Show(Side side)
		{
			if(side == Side.First || side == Side.Second) settings.normalBuildingModel.SetActive(true);
			if(side == Side.None) settings.previewBuildingModel.SetActive(true);
		}

		public void Hide(Side side)
		{
			if(side == Side.First || side == Side.Second) settings.normalBuildingModel.SetActive(false);
			if(side == Side.None) settings.previewBuildingModel.SetActive(false);
		}

		public void ChangeSide(Side side)
		{
			SoundPlayer.PlaySound("captured_building");
			Recolor(side);
		}
		
		public void Destruction()
		{
			if(settings == null) return;
			
			SoundPlayer.PlaySound("colony_destroy");
			
			if(destructionBuildingEffect == null) 
			{
				// The effect object is instantiated only once; later calls reuse it through the
				// stored field.
				GameObject effect = UnityEngine.Object.Instantiate(settings.destructionBuilding.gameObject);
				destructionBuildingEffect = effect.GetComponent<EffectSystem.EffectCompoundSettings>().CreateEffect();
			}
				
			destructionBuildingEffect.Execute();
			destructionBuildingEffect.Root.position = Transform.position;
			
			settings.normalBuildingModel.SetActive(false);
			settings.previewBuildingModel.SetActive(false);
		}
	}
}
