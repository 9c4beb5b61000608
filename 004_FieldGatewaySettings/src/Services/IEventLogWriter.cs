namespace FieldGatewaySettings.Services;

public interface IEventLogWriter
{
    void Info(int eventId, string message);
    void Warning(int eventId, string message, TimeSpan? throttleWindow = null);
    void Error(int eventId, string message, TimeSpan? throttleWindow = null);
}
