/*
 * Support notification kinds, Ticket at 0 through StaleTickets at 3.
 */
namespace Melvalio.Poco.Enums.Support;

public enum SupportNotificationType
{
    Ticket,
    Contact,
    KnowledgeBase,
    StaleTickets
}
