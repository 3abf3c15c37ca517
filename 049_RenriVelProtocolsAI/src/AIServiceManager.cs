namespace RenriVel.Protocols.AI;

/// <summary>
/// Gives the chat service of the AI configuration in force; the service is made on first use and
/// made anew after the configuration changed.
/// </summary>
public sealed class AIServiceManager
{
    private readonly IAIServiceConfigurationProvider configurationProvider;
    private readonly IChatAIServiceFactory serviceFactory;
    private readonly object serviceLock = new();
    private IChatAIService? chatService;
    private int updating;

    public AIServiceManager(IAIServiceConfigurationProvider configurationProvider, IChatAIServiceFactory serviceFactory)
    {
        this.configurationProvider = configurationProvider;
        this.serviceFactory = serviceFactory;
        this.configurationProvider.ConfigurationChanged += ConfigurationProvider_ConfigurationChanged;
    }

    public IChatAIService GetChatService()
    {
        lock (this.serviceLock)
        {
            return this.chatService ??= this.serviceFactory.Create(this.configurationProvider.Current);
        }
    }

    /// <summary>
    /// Runs a change of several settings of the configuration as one change: the service is made
    /// anew once, after all of them.
    /// </summary>
    public void UpdateConfiguration(Action update)
    {
        Interlocked.Increment(ref this.updating);
        try
        {
            update();
        }
        finally
        {
            Interlocked.Decrement(ref this.updating);
            DropService();
        }
    }

    private void ConfigurationProvider_ConfigurationChanged(object? sender, EventArgs e)
    {
        if (Volatile.Read(ref this.updating) == 0)
        {
            DropService();
        }
    }

    private void DropService()
    {
        lock (this.serviceLock)
        {
            (this.chatService as IDisposable)?.Dispose();
            this.chatService = null;
        }
    }
}
