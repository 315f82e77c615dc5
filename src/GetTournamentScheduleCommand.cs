/*
 * Runs the schedule cloud script, expands each returned entry into timed events in TournamentData,
 * then signals completion. Execute retains the command and attaches to the shared cloud script
 * response signal before dispatching the request, so the reply cannot be missed. The handler
 * ignores replies for other functions, detaches, parses the "schedule" array and releases the
 * command. Events are appended to TournamentEvents; entries from earlier runs are not cleared.
 */
using strange.extensions.command.impl;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Internal;
using System;
using System.Collections.Generic;
using System.Globalization;
using PlayFab.Json;

public class GetTournamentScheduleCommand : Command
{
    [Inject]
    public ExecuteCloudScriptSignal CloudScriptSignal { get; set; }

    [Inject]
    public ExecuteCloudScriptResponseSignal CloudScriptResponseSignal { get; set; }

    [Inject]
    public TournamentData TournamentData { get; set; }

    [Inject]
    public GetScheduleCompleteSingal GetScheduleCompleteSingal { get; set; }

    public override void Execute()
    {
        // Keeps the command alive past Execute until the asynchronous reply is handled; paired
        // with Release at the end of the handler.
        Retain();
        // The listener stays attached until the schedule response arrives; responses for other
        // functions are ignored.
        CloudScriptResponseSignal.AddListener(OnCloudScriptResponse);
		// The function name here must match the string checked in the handler exactly, or the
		// reply is never processed.
		CloudScriptSignal.Dispatch(new ExecuteCloudScriptRequest() { FunctionName = "GetTournementSchedule", GeneratePlayStreamEvent = true });
    }

    void OnCloudScriptResponse(ExecuteCloudScriptResult result)
    {
        if (result.FunctionName == "GetTournementSchedule")
        {
            CloudScriptResponseSignal.RemoveListener(OnCloudScriptResponse);
            // The raw result is turned back into a string and parsed with PlayFab's serializer
            // strategy so the "schedule" field can be read out.
            JsonObject root = JsonWrapper.DeserializeObject<JsonObject>(result.FunctionResult.ToString(), PlayFabUtil.ApiSerializerStrategy);

            List<TournementScheduleEntry> entries = JsonWrapper.DeserializeObject<List<TournementScheduleEntry>>(root["schedule"].ToString());

            DateTime now = DateTime.Now;
            // Start is the current hour with minutes dropped and end is 23:00 today; at 14:37 this
            // gives 14:00 and 23:00.
            DateTime start = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, 0);
            DateTime end = new DateTime(now.Year, now.Month, now.Day, 23, 0, 0, 0);

            foreach (TournementScheduleEntry entry in entries)
            {
                DateTime runner = start;
                // A do-while, so each entry yields at least one event, the first one step after
                // start and the last the first time at or past end. With Every=2 and Increment=30
                // the step is 60 minutes: from 14:00 that gives 15:00 through 23:00, nine events.
                do
                {
                    runner = runner.AddMinutes((entry.Every * entry.Increment));

                    Guid guid = Guid.NewGuid();
                    TournementEvent evt = new TournementEvent();
                    evt.UUID = guid.ToString();
                    evt.Type = entry.Type;
                    evt.StartTime = runner;
                    // Invariant culture keeps the stored string format independent of the device
                    // locale.
                    evt.StartTimeString = runner.ToString(CultureInfo.InvariantCulture);

                    this.TournamentData.TournementEvents.Add(evt);
                }
                while (runner < end);
            }
            this.GetScheduleCompleteSingal.Dispatch();
            Release();
        }
    }
}
