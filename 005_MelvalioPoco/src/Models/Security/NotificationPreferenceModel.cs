/*
 * A list of message types that starts empty rather than null.
 */
using System.Collections.Generic;

namespace Melvalio.Poco.Models.Security;

public class NotificationPreferenceModel
{
    public List<MessageType> MessageTypes { get; set; } = new List<MessageType>();
}
