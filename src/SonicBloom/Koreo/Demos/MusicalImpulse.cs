using UnityEngine;

namespace SonicBloom.Koreo.Demos
{
	/// <summary>
	/// A simple MonoBehavior that causes impulsive jumps to occur on
	/// detection of a Koreographer event.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	[AddComponentMenu("Koreographer/Demos/Musical Impulse")]
	public class MusicalImpulse : MonoBehaviour 
	{
		/// <summary>
		/// The unique ID of the Event on which this component 
		/// should pulse with impulse.
		/// </summary>
		/// <seealso cref="Koreography.SetEventID"/>
		/// <seealso cref="KoreographyEvent.GetEventID"/>
		/// <seealso cref="Koreography.RegisterForEvents"/>
		/// <seealso cref="Koreography.UnregisterForEvents"/>
		[EventID]
		public string eventID;
		
		/// <summary>
		/// The upward velocity to apply on call to <see cref="AddImpulse"/>
		/// </summary>
		/// <seealso cref="AddImpulse"/>
		public float jumpSpeed = 3.0f;
		
		// A cached reference to the rigidbody component for jumping.
		private Rigidbody rigidbodyCom;

		/// <summary>
		/// This method gets called when this <see cref="GameObject"/> is instantiated. For more
		/// information on this and other MonoBehaviour events, see '<see href="http://docs.unity3d.com/ScriptReference/MonoBehaviour.html">MonoBehaviour's Events</see>.'
		/// </summary>
		/// <seealso cref="http://docs.unity3d.com/ScriptReference/MonoBehaviour.html">MonoBehaviour's Events</seealso>
		void Start () 
		{
			// Register with the specified Koreographer event with our
			// defined AddImpulse callback.
			Koreographer.Instance.RegisterForEvents(eventID, AddImpulse);
			
			// Cache the Rigidbody component for efficiency.
			rigidbodyCom = GetComponent<Rigidbody>();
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
				// Drops every callback of this component, including AddImpulse, whatever eventID
				// holds now.
				Koreographer.Instance.UnregisterForAllEvents(this);
			}
		}

		// This is our method that will be called when 
		// the event is triggered.
		/// <summary>
		/// The method called for an Event. This method is registered in the 
		/// <see cref="Start"/> method. There are three ways you can listen for events in
		/// Koreographer: Polling, receiving a raw callback, and receiving a callback with
		/// time information. Please see '<see href="http://sonicbloomeng.github.io/unity-koreographer/0.8/eventlisteners.html">How to Receive Events</see>'
		/// for more information.
		/// </summary>
		/// <param name="evt">The <see cref="KoreographyEvent"/> for which to listen.</param>
		void AddImpulse(KoreographyEvent evt)
		{
			// Jump up upon receiving the event. However...
			// You can do anything here! This ball generally loves 
			// to just, well... jump but give it whatever kind of 
			// behavior you need.
			Vector3 vel = rigidbodyCom.velocity;
			// Replaces vertical speed rather than adding to it, so repeated events don't stack and
			// a falling body turns upward at once. Horizontal speed is kept. Under default gravity
			// of 9.81, jumpSpeed 3 rises about 0.46 m.
			vel.y = jumpSpeed;
			// Vector3 is a struct, so the edited copy must be written back.
			rigidbodyCom.velocity = vel;
		}
	}
}
