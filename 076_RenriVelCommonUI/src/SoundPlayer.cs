/*
 * Plays sounds on macOS through NSSound, keeping at most one current sound in a static field
 * guarded by soundlock. Play(path) does not interrupt a sound that is still playing. PlayPreview
 * replaces whatever is playing and remembers the new sound as the preview. The icon overload beeps
 * the same way for every icon.
 */
using AppKit;
using Foundation;
using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI;

public static class SoundPlayer
{
	private static object soundlock = new object();

	private static NSSound? sound = null;
	private static NSSound? previewSound = null;

	public static void Play(string path)
	{
		PlatformPlay(path);
	}

	public static void Play(MessageBoxIcon icon)
	{
		PlatformPlay(icon);
	}

	private static bool PlatformIsPlaying
	{
		get
		{
			lock (soundlock)
			{
				return sound != null && sound.IsPlaying();
			}
		}
	}

	private static void PlatformPlay(string path)
	{
		lock (soundlock)
		{
			// If the current sound is still playing, the request is dropped, not queued.
			if (sound == null || !sound.IsPlaying())
			{
				var newSound = CreateSound(path);

				if (newSound != null)
				{
					ReplaceSound(newSound);
					newSound.Play();
				}
			}
		}
	}


	public static void PlayPreview(string path)
	{
		lock (soundlock)
		{
			var newSound = CreateSound(path);
			// The current sound is replaced even when loading fails, so a failed preview still
			// stops the sound that was playing.
			ReplaceSound(newSound);

			if (newSound != null)
			{
				(previewSound = newSound).Play();
			}
		}
	}

	public static void StopPreview()
	{
		lock (soundlock)
		{
			// The stop is needed only while the preview is still the current sound, because
			// ReplaceSound has already stopped and disposed any sound it replaced.
			if (previewSound != null && previewSound == sound)
			{
				previewSound.Stop();
			}

			previewSound = null;
		}
	}

	/// <summary>
	/// Callers must hold soundlock. The old sound is stopped and disposed before the field is
	/// overwritten, and previewSound is cleared so it never points at a disposed sound.
	/// </summary>
	private static void ReplaceSound(NSSound? newSound)
	{
		if (sound != null)
		{
			sound.Stop();
			sound.Dispose();

			if (previewSound == sound)
			{
				previewSound = null;
			}
		}

		sound = newSound;
	}

	/// <summary>
	/// A load failure is written to standard error and yields null, not an exception.
	/// </summary>
	private static NSSound? CreateSound(string path)
	{
		try
		{
			return new NSSound(path, false);
		}
		catch (Exception ex)
		{
			Console.Error.WriteLine("Failed loading sound \"" + path + "\": " + ex.Message);
			return null;
		}
	}

	private static void PlatformPlay(MessageBoxIcon icon)
	{
		AppKitFramework.NSBeep();
	}
}
