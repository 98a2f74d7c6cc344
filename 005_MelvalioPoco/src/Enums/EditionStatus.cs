/*
 * Enumerates four edition states, from Draft at 0 to Retired at 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums;

public enum EditionStatus
{                 
    Draft,
    SubscribersOnly,
    AllUsers,
    Retired
}
