/*
 * Plays a media file in the background with the Media Foundation media engine, and plays the
 * system exclamation sound if playback fails. Play sets a flag under instanceLock and returns at
 * once, dropping the request if a sound is already playing. A thread-pool work item then runs
 * PlayToEnd, which blocks until the engine reports an end or an error, and clears the flag
 * afterwards. Media Foundation is started once per process, through a Lazy.
 */
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using System.Threading;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Media.MediaFoundation;
using Windows.Win32.System.Com;

namespace RenriVel.Common.UI;

[SupportedOSPlatform("windows8.0")]
internal class MediaPlayer
{
    /// <summary>
    /// Guarded by instanceLock; it is read through Playing and written by Play and its worker.
    /// </summary>
    private bool playing;

    public bool Playing
    {
        get
        {
            lock (instanceLock)
            {
                return playing;
            }
        }
    }

    /// <summary>
    /// Plays the specified file asynchronously. 
    /// If the file could not be played, a system exclamation sound is played instead.
    /// </summary>
    /// <param name="path">The file path.</param>
    public void Play(string path)
    {
        lock (instanceLock)
        {
            // Only play one sound at a time.
            if (playing)
                return;

            // The flag is set inside the lock before the work is queued, so a second call made in
            // between sees it and returns.
            playing = true;
        }

        ThreadPool.QueueUserWorkItem(a =>
        {
            try
            {
                // Something wrong happended while playing, 
                // play a system exclamation instead.
                if (!PlayToEnd(path))
                    System.Media.SystemSounds.Exclamation.Play();
            }
            finally
            {
                // The finally block clears the flag even if PlayToEnd or the exclamation sound
                // throws, so later calls are not blocked forever.
                lock (instanceLock)
                {
                    playing = false;
                }
            }
        });
    }

    private object instanceLock = new object();

    /// <summary>
    /// MFStartup runs once, on first use, and its HRESULT is cached; a failure is therefore
    /// remembered, and later calls return false without retrying.
    /// </summary>
    private static readonly Lazy<HRESULT> mediaFoundationStartup = new(() => PInvoke.MFStartup(PInvoke.MF_VERSION));

    private static bool PlayToEnd(string path)
    {
        IMFMediaEngine? mediaEngine = null;

        try
        {
            var hr = mediaFoundationStartup.Value;

            // A failure in startup, factory creation or attribute creation returns false, which
            // makes the caller play the exclamation sound.
            if (hr.Failed
                || PInvoke.CoCreateInstance<IMFMediaEngineClassFactory>(
                    PInvoke.CLSID_MFMediaEngineClassFactory,
                    null,
                    CLSCTX.CLSCTX_INPROC_SERVER,
                    out var factory).Failed
                || PInvoke.MFCreateAttributes(out var attributes, 1).Failed)
            {
                return false;
            }

            var notify = new MediaEngineNotify();
            // Registering the callback lets the engine's events reach notify, which is what ends
            // the wait below.
            attributes.SetUnknown(PInvoke.MF_MEDIA_ENGINE_CALLBACK, notify);

            factory.CreateInstance(
                (uint)MF_MEDIA_ENGINE_CREATEFLAGS.MF_MEDIA_ENGINE_PLAYBACK_ONLY,
                attributes,
                out mediaEngine);

            // Only file paths are supported.
            using var url = PInvoke.SysAllocString(Path.GetFullPath(path));
            
            // The source is the full path, so a relative path is resolved against the current
            // directory.
            mediaEngine.SetSource(url);
            mediaEngine.Play();

            // Blocking wait for media engine to end
            notify.Completed.Wait();

            // Completed is set for both the ended and the error event, and Failed tells them
            // apart.
            return !notify.Failed;
        }
        catch (Exception)
        {
            // Exceptions, for example from CreateInstance or SetSource, are reported as failure.
            return false;
        }
        finally
        {
            try
            {
                // The engine is shut down on every exit path; errors during shutdown are swallowed
                // so they do not replace the result.
                mediaEngine?.Shutdown();
            }
            catch (Exception)
            {
            }
        }
    }

    [GeneratedComClass]
    private sealed partial class MediaEngineNotify : IMFMediaEngineNotify
    {
        public bool Failed { get; private set; }

        public ManualResetEventSlim Completed { get; } = new ManualResetEventSlim();

        public void EventNotify(uint @event, nuint param1, uint param2)
        {
            var e = (MF_MEDIA_ENGINE_EVENT)@event;

            switch (e)
            {
                // Something went wrong while playing.
                case MF_MEDIA_ENGINE_EVENT.MF_MEDIA_ENGINE_EVENT_ERROR:
                    Failed = true;
                    Completed.Set();
                    break;

                // Playback completed successfully.
                case MF_MEDIA_ENGINE_EVENT.MF_MEDIA_ENGINE_EVENT_ENDED:
                    Completed.Set();
                    break;

                // Other engine events are ignored and leave the wait blocked.
                default:
                    break;
            }
        }
    }
}
