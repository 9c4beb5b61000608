namespace FieldGatewaySettings.Services;

public interface IGatewayTaskQueue
{
    ValueTask EnqueueAsync(object workItem);
    ValueTask<object> DequeueAsync(CancellationToken cancellationToken);
    void Start();
    void Stop();
}
