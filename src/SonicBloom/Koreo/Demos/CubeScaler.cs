using UnityEngine;

namespace SonicBloom.Koreo.Demos
{
	/// <summary>
	/// A simple class that lerps between two scale values based on 
	/// the value of the curve payload of the Event received.
	/// </summary>
	/// <seealso cref="KoreographyEvent.CurveValueAtTime"/>
	[AddComponentMenu("Koreographer/Demos/Cube Scaler")]
	public class CubeScaler : MonoBehaviour 
	{
		/// <summary>
		/// The smallest scale value this object will have.
		/// </summary>
		public float minScale = 0.5f;

		/// <summary>
		/// The largest scale value this object will have.
		/// </summary>
		public float maxScale = 1.5f;

		/// <summary>
		/// The unique ID of the Event on which this component 
		/// should place scale.
		/// </summary>
		/// <seealso cref="Koreography.SetEventID"/>
		/// <seealso cref="KoreographyEvent.GetEventID"/>
		/// <seealso cref="Koreography.RegisterForEvents"/>
		/// <seealso cref="Koreography.UnregisterForEvents"/>
		[EventID]
		public string eventID;
		
		/// <summary>
		/// This method gets called when this <see cref="GameObject"/> is instantiated. For more
		/// information on this and other MonoBehaviour events, see '<see href="http://docs.unity3d.com/ScriptReference/MonoBehaviour.html">MonoBehaviour's Events</see>.'
		/// </summary>
		/// <seealso cref="http://docs.unity3d.com/ScriptReference/MonoBehaviour.html">MonoBehaviour's Events</seealso>
		void Start () 
		{
			// Register for the event specified by "eventID".
			Koreographer.Instance.RegisterForEventsWithTime(eventID, AdjustScale);
		}

		/// <summary>
		/// This method gets called when this <see cref="GameObject"/> is being destroyed. For more
		/// information on this and other MonoBehaviour events, see '<see href="http://docs.unity3d.com/ScriptReference/MonoBehaviour.html">MonoBehaviour's Events</see>.'
		/// </summary>
		/// <seealso cref="http://docs.unity3d.com/ScriptReference/MonoBehaviour.html">MonoBehaviour's Events</seealso>
		void OnDestroy()
		{
			// No need to unregister for events after being destroyed. That gets handled automatically.
			// Only bother to unregister if explicitly destroyed.
			if (Koreographer.Instance != null)
			{
				// Removes every callback this component registered, so AdjustScale is dropped even
				// if eventID changed after Start. While registered, each event with a curve sets a
				// uniform scale. Mathf.Lerp clamps the curve value to [0, 1]: with min 0.5 and max
				// 1.5, a value of 0.25 gives 0.75. Events without a curve payload leave the scale
				// as it was.
				Koreographer.Instance.UnregisterForAllEvents(this);
			}
		}

		// This defines what to do on an event that has a curve payload assigned to it.
		/// <summary>
		/// The method called for an Event with a curve. This method is registered in the 
		/// <see cref="Start"/> method. There are three ways you can listen for events in
		/// Koreographer: Polling, receiving a raw callback, and receiving a callback with
		/// time information. Please see '<see href="http://sonicbloomeng.github.io/unity-koreographer/0.8/eventlisteners.html">How to Receive Events</see>'
		/// for more information.
		/// </summary>
		/// <param name="evt">The <see cref="KoreographyEvent"/> for which to listen.</param>
		/// <param name="sampleTime">This parameter defines the time, in samples, of the event.</param>
		/// <param name="sampleDelta">This parameter provides the difference between when the event was expected (based on the destination time requested) and the sampleTime. This can be useful for music synchronized gameplay, as you can account for this difference in your game's timing.</param>
		void AdjustScale(KoreographyEvent evt, int sampleTime, int sampleDelta, DeltaSlice deltaSlice)
		{
			// Payload checks will prevent warning messages when CurvePayload
			// events are missing CurvePayload instances.
			if (evt.HasCurvePayload())
			{
				// Grab the value of the curve at the current sample time.
				float curveValue = evt.GetValueOfCurveAtTime(sampleTime);
				
				// Map the [0, 1] curve value to a [minScale, maxScale]
				// value. Uses the linear interpolation function 
				// provided by Mathf.
				transform.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, curveValue);
			}
		}
	}
}
