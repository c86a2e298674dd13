namespace FenbeFen_FDM_Service.Server.TaskScheduling
{
    /// <summary>
    /// the management interface of the task scheduling management
    /// </summary>
    public interface ITaskSchedulingManagement
    {
        /// <summary>
        /// the method to start one task independently from the scheduled time
        /// </summary>
        void ExecuteTask(string taskName);
    }
}
