/*
 * Forwards one preview frame to a registered handler as a message: arg1 and arg2 hold the camera
 * resolution, the object holds the frame bytes, and a bundle carries the preview orientation under
 * "orientation".
 */
using Android.Hardware;
using Android.OS;

namespace uk.co.dalledor.android.countermark.camera
{
    internal sealed class PreviewCallback : Java.Lang.Object, Camera.IPreviewCallback
    {
        private readonly CameraController mCameraController;
        private Handler                    mPreviewHandler;
        private int                        mPreviewMessage;

        public PreviewCallback(CameraController cameraController)
        {
            mCameraController = cameraController;
        }

        public void setHandler(Handler previewHandler, int previewMessageId)
        {
            mPreviewHandler = previewHandler;
            mPreviewMessage = previewMessageId;
        }

        public void OnPreviewFrame(byte[] data, Camera camera)
        {
            Android.Graphics.Point cameraResolution = mCameraController.getCameraResolution();
            // The handler is read once into a local, so the null check and the send use the same
            // value.
            Handler                theHandler       = mPreviewHandler;
            if (cameraResolution != null && theHandler != null)
            {
                Message theMessage = theHandler.ObtainMessage(mPreviewMessage, cameraResolution.X, cameraResolution.Y, data);

                Bundle bundle = new Bundle();
                bundle.PutInt("orientation", mCameraController.getPreviewOrientation());
                theMessage.Data = bundle;

                theMessage.SendToTarget();
                // Clearing the handler sends only one frame per setHandler call; later frames are
                // dropped until a handler is set again.
                mPreviewHandler = null;
            }
        }
    }
}
