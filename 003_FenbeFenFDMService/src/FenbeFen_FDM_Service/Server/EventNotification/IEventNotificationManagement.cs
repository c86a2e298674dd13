namespace FenbeFen_FDM_Service.Server.EventNotification
{
    /// <summary>
    /// defines the interface to be notified when a new event is available
    /// </summary>
    public interface IEventNotificationReceiver
    {
        /// <summary>
        /// the method invoked when there is a new event
        /// </summary>
        void OnNewEvent();
    }

    /// <summary>
    /// defines the interface for applying event markers, that allows to select events based on labels
    /// </summary>    
    public interface IEventMarker : System.IDisposable
    {
        /// <summary>
        /// the method to mark the relevant informations with a labels 
        /// </summary>
        /// <param name="labels">the event category labels</param>
        void MarkEvents(params string[] labels);

        /// <summary>
        /// the method to unmark the marked events by labels 
        /// </summary>
        /// <param name="labels">the event category labels</param>
        void UnmarkEvents(params string[] labels);
    }
        
    /// <summary>
    /// defines the interface for event based notification
    /// </summary>
    public interface IEventNotificationManagement
    {
        /// <summary>
        /// internal method called from the client transmission services
        /// </summary>
        /// <param name="receiver">the event receiver</param>
        void StartNotifyOnNewEvents(IEventNotificationReceiver receiver);

        /// <summary>
        /// internal method called from the client transmission services
        /// </summary>
        /// <param name="receiver">the event receiver</param>
        void StopNotifyOnNewEvents(IEventNotificationReceiver receiver);

        /// <summary>
        /// true if generate event for the current user
        /// </summary>
        bool GenerateEvents { get; set; }

        /// <summary>
        /// the method called from the client to enquire the list of available events
        /// </summary>
        /// <param name="fromDate">only data from this date will be returned</param>
        /// <param name="maxCount">the maximum number of event to be returned</param>
        /// <returns>a list of events sorted by date ascendent</returns>
        EventInfo[] PeekEvents(int maxCount, ref System.DateTime fromDate);


        #region limit notifier to the event mark

        /// <summary>
        /// mark the events with labels
        /// the enabled events are derived by the user role
        /// </summary>        
        void MarkEvents(params string[] labels);

        /// <summary>
        /// unmark the event
        /// </summary> 
        void UnmarkEvents(params string[] labels);

        /// <summary>
        /// clear all labels
        /// </summary>
        void ClearEventLabels();

        /// <summary>
        /// returns the current event labels
        /// </summary>
        string[] EventLabels { get; }

        /// <summary>
        /// create a labels context: all labels added since this call will be removed
        /// when the context will dispose
        /// </summary>
        IEventMarker CreateEventMarker(params string[] labels);

        #endregion

    }
}
