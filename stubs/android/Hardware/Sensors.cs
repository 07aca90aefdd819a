// Stand-in for Android.Hardware.SensorManager, Sensor, SensorEvent, ISensorEventListener and the
// SensorType, SensorDelay and SensorStatus enums of Mono.Android: this device has an accelerometer,
// which reports when the host turns the phone, and no light sensor.
using System.Collections.Generic;
using System.Linq;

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
		internal Sensor () { }
	}

	public class SensorEvent : Java.Lang.Object
	{
		internal SensorEvent (float[] values) { Values = values; }

		public IList<float> Values { get; }
	}

	public interface ISensorEventListener
	{
		void OnAccuracyChanged (Sensor sensor, SensorStatus accuracy);
		void OnSensorChanged (SensorEvent e);
	}

	public class SensorManager : Java.Lang.Object
	{
		static readonly Sensor sAccelerometer = new Sensor ();
		// Android takes a listener once per sensor: registering it again changes nothing.
		static readonly HashSet<ISensorEventListener> sListeners = new HashSet<ISensorEventListener> ();

		/// <summary>Made by Context.GetSystemService (Context.SensorService).</summary>
		internal SensorManager () { }

		/// <summary>The phone has an accelerometer and no light sensor.</summary>
		public Sensor GetDefaultSensor (SensorType type) => type == SensorType.Accelerometer ? sAccelerometer : null;

		public bool RegisterListener (ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriodUs)
		{
			lock (sListeners)
				sListeners.Add (listener);
			return true;
		}

		public void UnregisterListener (ISensorEventListener listener)
		{
			lock (sListeners)
				sListeners.Remove (listener);
		}

		/// <summary>
		/// The user turns the phone a number of quarter turns from its natural portrait: the display
		/// rotates and the accelerometer reports gravity along the new axes, on the main thread.
		/// </summary>
		internal static void Turn (int quarterTurns)
		{
			Android.Views.Display.CurrentRotation = (Android.Views.SurfaceOrientation)(quarterTurns & 3);
			double angle = (quarterTurns & 3) * System.Math.PI / 2;
			var gravity = new[] { (float)(9.81 * System.Math.Sin (angle)), (float)(9.81 * System.Math.Cos (angle)), 0f };
			ISensorEventListener[] listeners;
			lock (sListeners)
				listeners = sListeners.ToArray ();
			foreach (var l in listeners)
				l.OnSensorChanged (new SensorEvent (gravity));
		}
	}
}
