/*
 * Writes Information, Warning and Error entries to the Windows event log under one source name,
 * dropping repeats of an event ID that arrive within a throttle window. Warning and Error default
 * to a one-minute window and Information is never throttled. The internal constructor can send
 * every entry to a callback instead of the event log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace FieldGatewaySettings.Services;

public sealed class WindowsEventLogWriter : IEventLogWriter, IDisposable
{
    private readonly string sourceName;
    private readonly Action<EventLogEntryType, int, string>? writeCallback;
    /// <summary>
    /// Last written time per event ID, shared by all levels: a Warning with ID 7001 also throttles
    /// a later Error with ID 7001.
    /// </summary>
    private readonly Dictionary<int, DateTime> lastWriteTimes = new Dictionary<int, DateTime>();
    private readonly object sync = new object();

    public WindowsEventLogWriter(string sourceName)
        : this(sourceName, null)
    {
    }

    internal WindowsEventLogWriter(string sourceName, Action<EventLogEntryType, int, string>? writeCallback)
    {
        this.sourceName = sourceName;
        this.writeCallback = writeCallback;
    }

    public void Info(int eventId, string message)
    {
        Write(EventLogEntryType.Information, eventId, message, TimeSpan.Zero);
    }

    public void Warning(int eventId, string message, TimeSpan? throttleWindow = null)
    {
        Write(EventLogEntryType.Warning, eventId, message, throttleWindow ?? TimeSpan.FromMinutes(1));
    }

    public void Error(int eventId, string message, TimeSpan? throttleWindow = null)
    {
        Write(EventLogEntryType.Error, eventId, message, throttleWindow ?? TimeSpan.FromMinutes(1));
    }

    private void Write(EventLogEntryType type, int eventId, string message, TimeSpan throttleWindow)
    {
        if (!CanWrite(eventId, throttleWindow))
        {
            return;
        }

        if (writeCallback != null)
        {
            writeCallback(type, eventId, message);
            return;
        }

        if (!OperatingSystem.IsWindows())
        {
            return;
        }

        try
        {
            // The bare catch swallows any failure to write, so it does not reach the caller.
            EventLog.WriteEntry(sourceName, message, type, eventId);
        }
        catch
        {
        }
    }

    private bool CanWrite(int eventId, TimeSpan throttleWindow)
    {
        if (throttleWindow <= TimeSpan.Zero)
        {
            return true;
        }

        lock (sync)
        {
            DateTime lastWriteTime;
            // Example with the default window: ID 7002 is written at t=0 s, a second at t=30 s is
            // dropped, and a third at t=60 s is written, since 60 s is not under the window.
            if (lastWriteTimes.TryGetValue(eventId, out lastWriteTime) && DateTime.UtcNow - lastWriteTime < throttleWindow)
            {
                return false;
            }

            // Only written entries reset the window; dropped ones do not extend it.
            lastWriteTimes[eventId] = DateTime.UtcNow;
            return true;
        }
    }

    public void Dispose()
    {
    }
}
