/*
 * Keeps a list of partial state settings and builds the effective settings for a flag combination.
 * It starts from defaults and combines, in array order, every entry whose flags are all contained
 * in the requested flags, so later entries override earlier ones for the same fields.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace GameData.DomainObjects.StateSettings
{
	public class StateSettingsController<SettingsType,StateFlagsType>  where SettingsType : StateSettings<StateFlagsType>,new()
	{
		SettingsType actualSettings;
		SettingsType[] allSettings;
		
		public StateSettingsController(SettingsType[] allSettings)
		{
			this.allSettings = allSettings;
			actualSettings = CombineSettings(0);
		}
		
		public SettingsType ActualSettings
		{
			get{return actualSettings;}
		}
		
		
		public int CompareStateSettingByFlags(SettingsType a, SettingsType b)
		{
			return Comparer.Default.Compare(a.StateFlags, b.StateFlags);
		}
		
		public void SetState(StateFlagsType flags)
		{
			// Each call builds a new settings object; GetSettings does the same without replacing
			// the actual settings.
			actualSettings = CombineSettings(Convert.ToUInt32(flags));
		}
		
		public SettingsType GetSettings(StateFlagsType flags)
		{
			return CombineSettings(Convert.ToUInt32(flags));
		}
		
		SettingsType CombineSettings(uint intFlags)
		{
			var result = new SettingsType();
			foreach(var aset in allSettings)
			{
				var curFlags = Convert.ToUInt32(aset.StateFlags);
				// Example with requested flags 0b0110: entries with 0b0010 and 0 match, but 0b0011
				// does not; the constructor's 0 therefore picks only entries with no flags.
				if((intFlags & curFlags) == curFlags)
				{
					result.Combine(aset);
				}
			}
			return result;
		}
	}
}
