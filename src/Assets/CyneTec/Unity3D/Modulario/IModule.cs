/*
 * Contract for modules that receive a TasksManagerBase through SetTasksManager.
 */
namespace Assets.CyneTec.Unity3D.Modulario
{
    public interface IModule
    {
        void SetTasksManager(TasksManagerBase tasksManager);
    }
}
