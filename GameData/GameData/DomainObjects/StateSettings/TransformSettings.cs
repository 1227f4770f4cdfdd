/*
 * Serializable data for per-state transform motion: springs, offsets, sway, recoil, field of view,
 * bobbing and shake, with Russian editor labels in FieldComment attributes. The fields are public,
 * so StateSettings paths such as "springSettings.damping" can reach them by reflection. Vector3
 * members are structs, so during Combine they are written back through their parent.
 */
using System;
using UnityEngine;
using RTS;

namespace GameData.DomainObjects.StateSettings
{
	/// <summary>
	/// Two values in the 0.01 to 1 range declared by RangeFloat; stiffness starts at that minimum.
	/// </summary>
	[Serializable]
	public class SpringSettings
	{
		[FieldComment(Name="Жесткость")]
		[RangeFloat(0.01f,1)]
		public float stiffness = 0.01f;
		[FieldComment(Name="Амортизация")]
		[RangeFloat(0.01f,1)]
		public float damping = 0.025f;
	}
	
	[Serializable]
	public class TransformPointSettings
	{
		[FieldComment(Name="Смещение")]
		public Vector3 offset;
		[FieldComment(Name="Смещение при приземлении")]
		public Vector3 kneelingOffset;
		[FieldComment(Name="Множитель смещения при движении")]
		public float inputVelocityScale = 1f;
		
		[FieldComment(Name="Эластичность")]
		public SpringSettings springSettings = new SpringSettings();

		/// <summary>
		/// A separate instance from springSettings, so the two can be combined independently by
		/// path.
		/// </summary>
		[FieldComment(Name="Добавочная эластичность")]
		public SpringSettings additionSpringSettings = new SpringSettings();
	}
	
	[Serializable]
	public class TransformPositionSettings : TransformPointSettings
	{
		[FieldComment(Name="Пивот")]
		public Vector3 pivot;
		[FieldComment(Name="Смещение при движении")]
		public Vector3 walkSlide;

		[FieldComment(Name="Эластичность пивота")]
		public SpringSettings pivotSpringSettings = new SpringSettings();
	}

	[Serializable]
	public class TransformRotationSettings : TransformPointSettings
	{
		[FieldComment(Name="Покачивание при повороте")]
		public Vector3 lookSway;
		[FieldComment(Name="Покачивание при падении")]
		public Vector3 fallSway;
		[FieldComment(Name="Покачивание при движении")]
		public Vector3 strafeSway;

		/// <summary>
		/// The only field here without a FieldComment label; its range is 0 to 1.
		/// </summary>
		[RangeFloat(0,1)]
		public float slopeSway;
	}
	
	[Serializable]
	public class TransformRecoilSettings
	{
		[FieldComment(Name="Смещение позиции")]
		public Vector3 positionOffset;
		/// <summary>
		/// Each Vector2 holds a pair within the -20 to 20 bounds declared by MinMaxFloat, and both
		/// default to zero.
		/// </summary>
		[FieldComment(Name="Смещение поворота по вертикали", Comment="Случайное значение отдачи по вертикали")]
		[MinMaxFloat(-20, 20)]
		public Vector2 rotationYawOffset = new Vector2(0, 0);
		[FieldComment(Name="Смещение поворота по горизонтали", Comment="Случайное значение отдачи по горизонтали")]
		[MinMaxFloat(-20, 20)]
		public Vector2 rotationPitchOffset = new Vector2(0, 0);
	}
	
	[Serializable]
	public class TransformRenderingSettings
	{
		[FieldComment(Name="Угол обзора камеры")]
		public float fieldOfView = 60f;
		[FieldComment(Name="Скорость изменения угла обзора")]
		public float fieldOfViewDamping = 0.5f;
	}
	
	[Serializable]
	public class TransformBobSettings
	{
		[FieldComment(Name="Амплитуда поворота", Comment="X - наклон вверх/вниз, Y - поворот влево/вправо, Z - наклон влево/вправо")]
		public Vector3 amplitudeRotation;
		[FieldComment(Name="Интенсивность позиции")]
		public Vector3 ratePosition = new Vector3(0.45f, 0.9f, 0f);
		[FieldComment(Name="Амплитуда позиции", Comment="X - влево/вправо, Y - вверх/вниз, Z - вперед/назад")]
		public Vector3 amplitudePosition = new Vector3(0.3f, 0.3f, 0f);
		[FieldComment(Name="Интенсивность поворота")]
		public Vector3 rateRotation = new Vector3(0.5f, 0.5f, 0.5f);
		[FieldComment(Name="Множитель скорости при движении", Comment="Умножает текущую скорость игрока")]
		public float inputVelocityScale = 1f;
		[FieldComment(Name="Максимальная скорость при движении", Comment="Раскачивание учитывает скорость движения игрока, но не более чем это значение")]
		public float maxInputVelocity = 1000.0f;
	}
	
	[Serializable]
	public class TransformShakeSettings
	{
		[FieldComment(Name="Скорость")]
		public float speed;
		[FieldComment(Name="Амплитуда")]
		public Vector3 amplitude;
	}
}
