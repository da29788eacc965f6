/*
 * Holds a view's X and Y position together with the width and height of its window.
 */
namespace KeyMissionUtility.View
{
    public struct PlayViewInfo
    {
        public int viewX
        {
            set;
            get;
        }
        public int viewY
        {
            set;
            get;
        }
        public int windowWidth
        {
            set;
            get;
        }
        public int windowHeight
        {
            set;
            get;
        }
    }
}
