/*
 * Declares Play Games event visibility and the client that lists, fetches and increments events.
 * The fetch calls take a DataSource that decides whether cached events may be returned, and they
 * report a ResponseStatus with their results through a callback. IncrementEvent takes no callback,
 * so the caller receives no outcome for it. Step counts are unsigned, so a negative increment
 * cannot be expressed.
 */
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Values are pinned to 1 and 2, so zero is not a valid visibility, and a default-initialized
    /// field holds no named member.
    /// </summary>
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
    /// <summary>
    /// An interface for the Events feature of Play Games.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Convenience method for retrieving all the visible events for this user and for this title.
        /// </summary>
        /// <param name="source">The source from which to load the events. For example, if
        /// this is set to Cache, do not go to network if events are not cached.</param>
        /// <param name="callback">Callback to invoke once the operation completes. If the request
        /// succeeds, parameters will be provided with the status code and the event that
        /// was created.</param>
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Loads the event (identified by the given event ID) from the server.
        /// </summary>
        /// <param name="source">The source from which to load the event. For example, if
        /// this is set to Cache, do not go to network if the event is not cached.</param>
        /// <param name="eventId">The ID of the event to fetch.</param>
        /// <param name="callback">Callback to invoke one the operation completes. If the request succeeds,
        /// parameters will be provided with a status code and the event.</param>
        void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event, identified by the given eventId, by the given number of steps
        /// (potentially affecting other events, depending on their criteria and whether or not the steps 
        /// in this event count towards the other event).
        /// </summary>
        /// <remarks>
        /// Note that this API is designed to account for conflicting requests. For example,
        /// if the client duplicates an increment request (as can happen in some strange 
        /// cases of network failure), the system will detect and handle the duplication correctly.
        /// </remarks>
        /// <param name="eventId">The event ID to increment.</param>
        /// <param name="stepsToIncrement">The number of steps to increment the event by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
