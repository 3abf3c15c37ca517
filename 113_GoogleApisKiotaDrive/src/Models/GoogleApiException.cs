/*
 * Gives the Drive models namespace its own GoogleApiException, adding nothing beyond the shared
 * base type.
 */
namespace Google.Apis.Kiota.Drive.Models {
    internal class GoogleApiException : Google.Apis.Kiota.Models.GoogleApiException {
        public GoogleApiException() {
            
        }

    }
}
