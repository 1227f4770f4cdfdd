/*
 * RTS entity data that adds a stream battle mode configuration and god-view camera settings to
 * EntityDataRts.
 */
using Battleships.Camera;
using Battleships.Modes;
using RTS;

namespace Battleships.DB
{
	public class SteamBattleRts : EntityDataRts
	{
		public StreamBattleModeData steamBattleModeData;

		public CameraGodViewSettings cameraSettings;
	}
}
