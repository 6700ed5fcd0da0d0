/*
 * Events client that fetches all events or one event from the chosen DataSource, with callbacks
 * that receive a ResponseStatus, and increments an event by a step count.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEventsClient
	{
		void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

		void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

		/// <summary>
		/// The step count is a uint, so a negative increment cannot be passed.
		/// </summary>
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
