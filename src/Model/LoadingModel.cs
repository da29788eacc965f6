/*
 * Holds a LoadingModel class with nothing but an empty constructor.
 */
namespace KeyMissionUtility.Model
{
    class LoadingModel
    {
        public LoadingModel()
        { }
    }
}
