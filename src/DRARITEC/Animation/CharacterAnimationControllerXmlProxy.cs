/*
 * Converts a BaseAnimationController's animation events to and from an XML-serializable form. The
 * constructor sorts the controller's AnimationEvents by type into three proxy lists, and
 * LoadSettings replaces the controller's event list with new events rebuilt from those lists.
 * Events of any other type are not captured. On restore, audio events come first, then composite
 * FX, then projectile events, whatever their original order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRARITEC.Audio;
using UnityEngine;

namespace DRARITEC.Animation
{
	public class CharacterAnimationControllerXmlProxy
	{
		[XmlAttribute("Name")]
		public string Name;

		[XmlArray("AudioEvents")]
		public List<AudioEventProxy> AudioEvents = new List<AudioEventProxy>();

		[XmlArray("CompositeFXEvents")]
		public List<CompositeFXProxy> CompositeFXEvents = new List<CompositeFXProxy>();

		[XmlArray("ProjectileEvents")]
		public List<ProjectileEventProxy> ProjectileEvents = new List<ProjectileEventProxy>();

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create instances when
		/// deserializing.
		/// </summary>
		public CharacterAnimationControllerXmlProxy()
		{
		}

		public CharacterAnimationControllerXmlProxy(string name, BaseAnimationController controller)
		{
			Name = name;
			AddAudioEvents(controller.AnimationEvents.OfType<SoundAnimationEvent>());
			AddCompositeFxEvents(controller.AnimationEvents.OfType<CompositeFXEvent>());
			AddProjectileEvents(controller.AnimationEvents.OfType<ProjectileLaunchEvent>());
			Debug.Log($"Made a backup for \"{controller.name}\".");
		}

		public void LoadSettings(ref BaseAnimationController controller)
		{
			// Existing events are discarded outright, so the controller ends up holding only what
			// these three lists describe.
			controller.AnimationEvents = new List<IAnimationEvent>();

			foreach (var proxy in AudioEvents)
			{
				var newEvent = new SoundAnimationEvent();
				// The proxy fills the newly created event, given the controller's transform,
				// before it is appended.
				proxy.LoadSettings(ref newEvent, controller.transform);
				controller.AnimationEvents.Add(newEvent);
			}

			foreach (var proxy in CompositeFXEvents)
			{
				var newEvent = new CompositeFXEvent();
				proxy.LoadSettings(ref newEvent, controller.transform);
				controller.AnimationEvents.Add(newEvent);
			}

			foreach (var proxy in ProjectileEvents)
			{
				var newEvent = new ProjectileLaunchEvent();
				proxy.LoadSettings(ref newEvent, controller.transform);
				controller.AnimationEvents.Add(newEvent);
			}

			Debug.Log($"Restored events count: {AudioEvents.Count} audio, {CompositeFXEvents.Count} composite fx");

			Debug.Log($"\"{controller.name}\" restored from backup.");
		}

		private void AddAudioEvents(IEnumerable<SoundAnimationEvent> events)
		{
			foreach (var soundEvent in events)
			{
				AudioEvents.Add(new AudioEventProxy(soundEvent));
			}
		}

		private void AddCompositeFxEvents(IEnumerable<CompositeFXEvent> events)
		{
			foreach (var fxEvent in events)
			{
				CompositeFXEvents.Add(new CompositeFXProxy(fxEvent));
			}
		}

		private void AddProjectileEvents(IEnumerable<ProjectileLaunchEvent> events)
		{
			foreach (var projectileEvent in events)
			{
				ProjectileEvents.Add(new ProjectileEventProxy(projectileEvent));
			}
		}
	}
}
