/*
 * Replaces the Image Source mapping so that source loads for ImageHandlerEx run one at a time.
 * Each call waits on a per-handler semaphore, skips work if the native view was disposed
 * meanwhile, and loads only if the source has not changed while it waited.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Maui;
using Microsoft.Maui.Handlers;

using RenriVel.Mobile.Droid.Effects.Helpers;

namespace RenriVel.Mobile.Droid.Handlers;

public class ImageHandlerEx
	: ImageHandler
{
	private readonly SemaphoreSlim semaphoreSlim = new(1);
	
	public ImageHandlerEx()
		: base(ImageHandler.Mapper, ImageHandler.CommandMapper)
	{
	}

    static ImageHandlerEx()
    {
        Mapper.ReplaceMapping<IImage, IImageHandler>(nameof(IImage.Source), CustomMapSource);
    }

    public static async void CustomMapSource(IImageHandler handler, IImage image)
    {
        if (handler is ImageHandlerEx imageHandler)
            await imageHandler.CustomMapSourceCore(imageHandler, image);
    }

    public async Task CustomMapSourceCore(ImageHandlerEx handler, IImage image)
    {
        // The source is captured before waiting. For example, if B and then C are set while A is
        // loading, B's call finds C once it gets the semaphore and skips, so only C loads.
        var savedSource = image.Source;

        await semaphoreSlim.WaitAsync();

        // Each early return must release the semaphore, or later loads would wait forever.
        if (PlatformView.IsDisposed())
        {
            semaphoreSlim.Release();

            return;
        }

        if (savedSource == image.Source)
        {
            await ImageHandler.MapSourceAsync(handler, image);
        }

        semaphoreSlim.Release();

        return;
    }
}
