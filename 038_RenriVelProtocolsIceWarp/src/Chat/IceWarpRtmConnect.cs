/*
 * Reply that supplies a WebSocket URL together with selfId, jwt, domainId and the ok flag.
 */
using System.Net.Http;
using System.Text.Json;
using System.Web;

namespace RenriVel.Protocols.IceWarp.Chat;

public class IceWarpRtmConnect
{
    public bool ok { get; set; }
    public string webSocketUrl { get; set; }
    public string selfId { get; set; }
    public string jwt { get; set; }
    public string domainId { get; set; }
}
