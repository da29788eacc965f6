/*
 * Opens a CameraLinkView modelessly, with no device name and no connection flag, and keeps a
 * reference to it.
 */
namespace KeyMissionUtility.ViewModel
{
    class CamerLinkViewModel
    {
        private KeyMissionUtility.View.CameraLinkView wlink;

        public void ViewShow()
        {
            wlink = new KeyMissionUtility.View.CameraLinkView();
            wlink.Show();
        }
    }
}
