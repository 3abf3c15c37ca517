/*
 * Shows a live CameraX preview and sends its frames to an ML Kit scanner limited to QR codes,
 * passing each decoded raw value to the shared view's CodeScanned. ConnectHandler creates the
 * filter and analyzer, then waits for the camera provider future. Its listener binds preview and
 * analysis to the activity lifecycle on the main thread. DisconnectHandler unbinds the camera and
 * releases everything it made.
 */
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using AndroidX.AppCompat.App;
using AndroidX.Camera.Core;
using AndroidX.Camera.Lifecycle;
using AndroidX.Camera.View;
using AndroidX.Core.Content;
using AndroidX.Lifecycle;
using Google.Common.Util.Concurrent;
using Java.Lang;
using Java.Util.Concurrent;
using RenriVel.Mobile.UI.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Handlers;
using Sentry;
using Xamarin.Google.MLKit.Vision.BarCode;

namespace RenriVel.Mobile.Droid.Handlers;

public class QRScannerViewHandler : ViewHandler<QRScannerView, PreviewView>
{
	public QRScannerViewHandler()
		: base(PropertyMapper)
	{
	}

	public QRScannerViewHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) 
		: base(mapper, commandMapper)
	{
	}

	/// <summary>
	/// Created with the handler and closed in DisconnectHandler; Analyzer reaches it through its
	/// handler reference.
	/// </summary>
	IBarcodeScanner scanner = BarcodeScanning.GetClient(new BarcodeScannerOptions.Builder()
		.SetBarcodeFormats(Xamarin.Google.MLKit.Vision.Barcode.Common.Barcode.FormatQrCode).Build());

	private ICamera camera = null;
	private ProcessCameraProvider cameraProvider;
	private IListenableFuture cameraProviderFuture;
	private Java.Lang.Runnable cameraProviderFutureListener;
	private CameraFilter cameraFilter;
	private Analyzer analyzer;

	protected override PreviewView CreatePlatformView()
	{
		return new PreviewView(Context);
	}

	protected override void ConnectHandler(PreviewView platformView)
	{
		base.ConnectHandler(platformView);

		platformView.EnsureId();

		// Disconnect sets this to null, so each new connect builds a fresh filter.
		cameraFilter ??= new();
		analyzer = new Analyzer(this);
		
		// The provider can only be used once this future completes, so all binding happens in the
		// listener that AddListener below runs on the main executor.
		cameraProviderFuture = ProcessCameraProvider.GetInstance(Context);
		cameraProviderFutureListener = new Runnable(() =>
		{
			try
			{
				cameraProvider = cameraProviderFuture.Get() as ProcessCameraProvider;

				using var preview = new Preview.Builder().Build();

				preview.SetSurfaceProvider(platformView.SurfaceProvider);

				var activity = Context as AppCompatActivity;

				// Keeping only the latest frame drops frames that arrive while one is still being
				// scanned, so scans never queue up.
				using var imageAnalyzer = new ImageAnalysis.Builder().SetBackpressureStrategy(ImageAnalysis.StrategyKeepOnlyLatest).Build();
				imageAnalyzer.SetAnalyzer(ContextCompat.GetMainExecutor(Context), analyzer);

				using var cameraSelector = new CameraSelector.Builder().AddCameraFilter(cameraFilter).Build();

				// The activity acts as lifecycle owner, and the filter's ordering decides the
				// camera.
				camera = cameraProvider.BindToLifecycle(activity, cameraSelector, preview, imageAnalyzer);
			}
			catch (System.Exception ex)
			{
				// Tags the report with one entry per available camera (Camera0, Camera1, ...) or
				// "not found". If gathering that throws, for example while cameraProvider is still
				// null, both exceptions are reported separately.
				try
				{
					var cameras = cameraProvider.AvailableCameraInfos.Select(c => $"LensFacing: {c.LensFacing}, " +
						$"CameraState: {c.CameraState?.Value}, IsInitialized: {c.CameraState.IsInitialized}").ToList();

					SentrySdk.CaptureException(ex, scope =>
					{
						scope.Level = SentryLevel.Error;

						if (cameras.Count == 0)
						{
							scope.SetTag("Camera", "not found");
						}

						for (int i = 0; i < cameras.Count; i++)
						{
							scope.SetTag($"Camera{i}", cameras[i]);
						}
					});
				}
				catch (System.Exception ex2)
				{
					SentrySdk.CaptureException(ex2, scope =>
					{
						scope.Level = SentryLevel.Error;
					});

					SentrySdk.CaptureException(ex, scope =>
					{
						scope.Level = SentryLevel.Error;
					});
				}

				UserDialogs.Instance.Toast(ex.Message);
			}
		});

		cameraProviderFuture.AddListener(cameraProviderFutureListener, ContextCompat.GetMainExecutor(Context));
	}

	protected override void DisconnectHandler(PreviewView platformView)
	{
		base.DisconnectHandler(platformView);

		// Unbind before disposing the provider so the use cases stop first.
		cameraProvider?.UnbindAll();
		cameraProvider?.Dispose();
		cameraProvider = null;

		camera?.Dispose();
		cameraProviderFuture?.Dispose();
		cameraProviderFutureListener?.Dispose();

		cameraFilter?.Dispose();
		cameraFilter = null;

		scanner.Close();
		scanner.Dispose();

		analyzer?.Dispose();
		analyzer = null;
	}

	public static IPropertyMapper<QRScannerView, QRScannerViewHandler> PropertyMapper = new PropertyMapper<QRScannerView, QRScannerViewHandler>(ViewHandler.ViewMapper);

	/// <summary>
	/// Also serves as the success listener of each scan task; the handle constructor lets the Java
	/// runtime recreate the wrapper.
	/// </summary>
	private class Analyzer : Java.Lang.Object, ImageAnalysis.IAnalyzer, Android.Gms.Tasks.IOnSuccessListener
	{
		public Analyzer(QRScannerViewHandler handler)
		{
			this.handler = handler;
		}

		public Analyzer(nint handle, Android.Runtime.JniHandleOwnership transfer)
			: base(handle, transfer)
		{
		}

		private QRScannerViewHandler handler;

		public Android.Util.Size DefaultTargetResolution
		{
			get
			{
				return new Android.Util.Size(1280, 720);
			}
		}

		public void Analyze(IImageProxy imageProxy)
		{
			var image = imageProxy.Image;

			// A proxy without an image is closed at once. Otherwise it stays open until the scan
			// task completes, because no newer frame is delivered while it is held.
			if (image != null)
			{
				var scanInput = Xamarin.Google.MLKit.Vision.Common.InputImage.FromMediaImage(image, imageProxy.ImageInfo.RotationDegrees);

				var results = handler.scanner.Process(scanInput);

				results.AddOnCompleteListener(new OnCompleteListener(imageProxy.Close));

				results.AddOnSuccessListener(this);
			}
			else
			{
				imageProxy.Close();
			}
		}

		/// <summary>
		/// Each Barcode in the list is reported on its own, so a frame with two codes calls
		/// CodeScanned twice.
		/// </summary>
		public void OnSuccess(Java.Lang.Object result)
		{
			var arrayList = result as Android.Runtime.JavaList;

			foreach (var item in arrayList)
			{
				if (item is Xamarin.Google.MLKit.Vision.Barcode.Common.Barcode barcode)
				{
					handler?.VirtualView?.CodeScanned(barcode.RawValue);
				}
			}
		}

		/// <summary>
		/// Runs the callback on success and failure alike, which is why imageProxy.Close is
		/// attached here.
		/// </summary>
		private class OnCompleteListener : Java.Lang.Object, Android.Gms.Tasks.IOnCompleteListener
		{
			private readonly System.Action callback;

			public OnCompleteListener(System.Action callback)
			{
				this.callback = callback;
			}

			public void OnComplete(Android.Gms.Tasks.Task task)
			{
				callback();
			}
		}
	}

	/// <summary>
	/// Orders cameras by lens facing value: 1 first, then 2, then 0, then -1, dropping any other
	/// value. For example, inputs 0, 1, -1 come out as 1, 0, -1.
	/// </summary>
	private class CameraFilter : Java.Lang.Object, ICameraFilter
	{
		public CameraFilter()
		{
		}

		public AndroidX.Camera.Core.Impl.Identifier Identifier => AndroidX.Camera.Core.Impl.Identifier.Create(this);

		public IList<ICameraInfo> Filter(IList<ICameraInfo> list)
		{
			return CameraInternalFilter(list).ToList();

			IEnumerable<ICameraInfo> CameraInternalFilter(IList<ICameraInfo> list)
			{
				foreach (var ci in list.Where(ci => GetLensFacing(ci) == 1))
					yield return ci;

				foreach (var ci in list.Where(ci => GetLensFacing(ci) == 2))
					yield return ci;

				foreach (var ci in list.Where(ci => GetLensFacing(ci) == 0))
					yield return ci;

				foreach (var ci in list.Where(ci => GetLensFacing(ci) == -1))
					yield return ci;
			}
		}

		/// <summary>
		/// Cameras whose LensFacing throws get -1, so they sort last and do not break the filter.
		/// </summary>
		internal static int GetLensFacing(ICameraInfo ci)
		{
			try
			{
				return ci.LensFacing;
			}
			catch (Java.Lang.IllegalArgumentException)
			{
				return -1;
			}
		}
	}
}
