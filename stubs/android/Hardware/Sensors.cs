// Stand-in for Android.Hardware.SensorManager, Sensor, SensorEvent, ISensorEventListener and the
// SensorType, SensorDelay and SensorStatus enums of Mono.Android: this device has no sensors, so
// no default sensor is found and no listener can be registered.
using System.Collections.Generic;

namespace Android.Hardware
{
	public enum SensorType
	{
		Accelerometer = 1,
		Light = 5,
	}

	public enum SensorDelay
	{
		Normal = 3,
	}

	/// <summary>No accuracy is ever reported here, so no value is named.</summary>
	public enum SensorStatus
	{
	}

	public sealed class Sensor : Java.Lang.Object
	{
		Sensor () { }
	}

	public class SensorEvent : Java.Lang.Object
	{
		SensorEvent () { }

		public IList<float> Values { get; }
	}

	public interface ISensorEventListener
	{
		void OnAccuracyChanged (Sensor sensor, SensorStatus accuracy);
		void OnSensorChanged (SensorEvent e);
	}

	public class SensorManager : Java.Lang.Object
	{
		/// <summary>Made by Context.GetSystemService (Context.SensorService).</summary>
		internal SensorManager () { }

		public Sensor GetDefaultSensor (SensorType type) => null;

		/// <summary>Registration needs a sensor, and there is none, so it fails as Android's does.</summary>
		public bool RegisterListener (ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriodUs) => false;

		public void UnregisterListener (ISensorEventListener listener) { }
	}
}
