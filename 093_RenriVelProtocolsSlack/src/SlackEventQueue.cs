/*
 * Routes incoming Slack events to subscribed handlers through a bounded queue. A static
 * constructor builds two lookup tables: one from each event class to its Slack type names and
 * generated JSON type info, and one from each type name to that type info. SubscribeEvent
 * registers one handler under every name of a class. Enqueue turns a raw event into its concrete
 * class only when its type has both a handler and a mapping, then queues the event with its
 * handler for Dequeue to read. Dispose clears the handlers and completes the queue.
 */
using System.Collections.ObjectModel;using System.Text.Json;using System.Text.Json.Serialization.Metadata;using System.Collections.Concurrent;using System.Threading.Channels;namespace RenriVel.Protocols.Slack.Client;
class SlackEventQueue:IDisposable{
/// <summary>
/// Filled once by the static constructor; Dictionary.Add throws if two classes list the same name,
/// which would make the type fail to initialize.
/// </summary>
static readonly Dictionary<string,JsonTypeInfo>eventNameMapping=new();
static readonly IReadOnlyDictionary<Type,EventMapping>eventTypeMapping;
static SlackEventQueue(){Dictionary<Type,EventMapping>writeableMapping=new()
{
{typeof(SlackMessageEvent),new(new[]{"message"},SlackJsonSourceGenerationContext.Default.SlackMessageEvent)},
{typeof(UserPresenceChange),new(new[]{"presence_change","manual_presence_change"},SlackJsonSourceGenerationContext.Default.UserPresenceChange)},
{typeof(SlackTypingEvent),new(new[]{"user_typing"},SlackJsonSourceGenerationContext.Default.SlackTypingEvent)},
{typeof(UserStatusChange),new(new[]{"user_status_changed"},SlackJsonSourceGenerationContext.Default.UserStatusChange)},
{typeof(ReactionChange),new(new[]{"reaction_added","reaction_removed"},SlackJsonSourceGenerationContext.Default.ReactionChange)},
{typeof(SlackUserChangeEvent),new(new[]{"user_change","user_profile_changed"},SlackJsonSourceGenerationContext.Default.SlackUserChangeEvent)},
{typeof(TeamJoinEvent),new(new[]{"team_join"},SlackJsonSourceGenerationContext.Default.TeamJoinEvent)},
{typeof(SlackChannelMarkedEvent),new(new[]{"channel_marked","im_marked"},SlackJsonSourceGenerationContext.Default.SlackChannelMarkedEvent)},
{typeof(ThreadSubscriptionEvent),new(new[]{"thread_subscribed","thread_unsubscribed"},SlackJsonSourceGenerationContext.Default.ThreadSubscriptionEvent)},
{typeof(ChannelMemberEvent),new(new[]{"member_joined_channel","member_left_channel"},SlackJsonSourceGenerationContext.Default.ChannelMemberEvent)},
{typeof(ChannelRenamedEvent),new(new[]{"channel_rename","group_rename"},SlackJsonSourceGenerationContext.Default.ChannelRenamedEvent)},
{typeof(ChannelUpdatedEvent),new(new[]{"channel_updated"},SlackJsonSourceGenerationContext.Default.ChannelUpdatedEvent)},
{typeof(ChannelJoinedEvent),new(new[]{"channel_joined","group_joined","mpim_joined"},SlackJsonSourceGenerationContext.Default.ChannelJoinedEvent)},
{typeof(ChannelLeftEvent),new(new[]{"channel_left","group_left","mpim_left"},SlackJsonSourceGenerationContext.Default.ChannelLeftEvent)},
{typeof(ChannelCreatedEvent),new(new[]{"channel_created","im_created"},SlackJsonSourceGenerationContext.Default.ChannelCreatedEvent)},
{typeof(ReconnectEvent),new(new[]{"goodbye"},SlackJsonSourceGenerationContext.Default.ReconnectEvent)},
{typeof(SlackStarAddedEvent),new(new[]{"star_added"},SlackJsonSourceGenerationContext.Default.SlackStarAddedEvent)},
{typeof(SlackStarRemovedEvent),new(new[]{"star_removed"},SlackJsonSourceGenerationContext.Default.SlackStarRemovedEvent)},
{typeof(SlackDndEvent),new(new[]{"dnd_updated_user","dnd_updated"},SlackJsonSourceGenerationContext.Default.SlackDndEvent)},
{typeof(UpdateGlobalThreadStateEvent),new(new[]{"update_global_thread_state"},SlackJsonSourceGenerationContext.Default.UpdateGlobalThreadStateEvent)},
{typeof(ChannelDeletedEvent),new(new[]{"channel_deleted","group_deleted"},SlackJsonSourceGenerationContext.Default.ChannelDeletedEvent)},
{typeof(ChannelArchivedEvent),new(new[]{"channel_archive","group_archive"},SlackJsonSourceGenerationContext.Default.ChannelArchivedEvent)},
{typeof(ChannelUnarchivedEvent),new(new[]{"channel_unarchive","group_unarchive"},SlackJsonSourceGenerationContext.Default.ChannelUnarchivedEvent)},
{typeof(FilePublicEvent),new(new[]{"file_public"},SlackJsonSourceGenerationContext.Default.FilePublicEvent)},
{typeof(FileSharedEvent),new(new[]{"file_shared"},SlackJsonSourceGenerationContext.Default.FileSharedEvent)},
{typeof(FileCreatedEvent),new(new[]{"file_created"},SlackJsonSourceGenerationContext.Default.FileCreatedEvent)},
{typeof(UpdateThreadEvent),new(new[]{"update_thread_state"},SlackJsonSourceGenerationContext.Default.UpdateThreadEvent)}
};
eventTypeMapping=new ReadOnlyDictionary<Type,EventMapping>(writeableMapping);
// Flattens the per-class name lists, so "reaction_added" and "reaction_removed" both point to the
// ReactionChange type info.
foreach(var mapping in eventTypeMapping)foreach(var evt in mapping.Value.EventNames)eventNameMapping.Add(evt,mapping.Value.TypeInfo);
}
/// <summary>
/// Keyed by Slack type name, not by class. TryAdd keeps the first handler, so a second subscription
/// for the same class, or for a class sharing a name, is ignored without error.
/// </summary>
readonly ConcurrentDictionary<string,Func<SlackEvent, CancellationToken,Task>>handlers=new();
/// <summary>
/// Capacity 1000; with the default bounded mode, writers wait for space when the queue is full
/// instead of dropping events.
/// </summary>
readonly Channel<SlackEventHandler>events=Channel.CreateBounded<SlackEventHandler>(1000);
public void SubscribeEvent<T>(Func<SlackEvent, CancellationToken,Task>handler)where T:SlackEvent{
// Only classes listed in the static table can be subscribed; any other SlackEvent subtype throws
// here.
if(!eventTypeMapping.TryGetValue(typeof(T),out var mapping))throw new InvalidOperationException($"unknown event type {typeof(T)}");
foreach(var evt in mapping.EventNames)handlers.TryAdd(evt,handler);
}
/// <summary>
/// Returns true once the event is queued and false when nobody handles its type, so unhandled
/// events are never deserialized. It may wait for queue space, and the token can cancel that wait.
/// </summary>
public async ValueTask<bool>Enqueue(SlackEvent evt, CancellationToken cancellationToken){
var name=evt.type;
if(handlers.TryGetValue(name,out var handler) && eventNameMapping.TryGetValue(name,out var info)){
// The handler receives the concrete subclass, for example SlackMessageEvent for "message", rather
// than the base event it was given.
var deserialized=Deserialize(evt.Json,info);// early deserialization
deserialized.Json=evt.Json;
await events.Writer.WriteAsync(new(deserialized,handler),cancellationToken);
return true;
}
return false;
}
/// <summary>
/// Waits until an event is available. After Dispose, events already queued can still be read until
/// the queue is empty.
/// </summary>
public ValueTask<SlackEventHandler>Dequeue(CancellationToken cancellationToken)=>events.Reader.ReadAsync(cancellationToken);
/// <summary>
/// Copies the raw JSON onto the result, since Json is ignored during deserialization.
/// </summary>
SlackEvent Deserialize(string json,JsonTypeInfo typeInfo){var payload=(SlackEvent)JsonSerializer.Deserialize(json,typeInfo);payload.Json=json;return payload;}
/// <summary>
/// With the handlers gone, later Enqueue calls return false instead of writing to the completed
/// channel.
/// </summary>
public void Dispose(){handlers.Clear();events.Writer.TryComplete();}
/// <summary>
/// Ties one event class to the Slack type names it is sent under and to its source-generated
/// deserializer.
/// </summary>
record EventMapping(string[] EventNames,JsonTypeInfo TypeInfo);
/// <summary>
/// A queued item: the already deserialized event together with the handler that must process it.
/// </summary>
public record SlackEventHandler(SlackEvent Event, Func<SlackEvent, CancellationToken,Task>Handler);}
