// Stand-in for ZXing.Net.Mobile.Forms, for running on the stand-in phone: there is no camera, so
// the phone hands in what was scanned through RaiseScanResult.
using System;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public event Action<Result> OnScanResult;

        /// <summary>The phone hands in a scanned code; it reaches the app only while scanning.</summary>
        public void RaiseScanResult(Result result)
        {
            if (IsScanning)
                OnScanResult?.Invoke(result);
        }
    }
}
