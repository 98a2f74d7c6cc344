/*
 * One calculator log entry with a UTC creation time and a type that defaults to Undefined. Detail
 * is required, and Host is required and limited to 2048 characters.
 */
using Melvalio.Poco.Enums.Support;
using Melvalio.Poco.Extensions;

using System;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Models.FourDofWebCalculatorLogs
{
    public class FourDofWebCalculatorLogModel
    {
        public string Id { get; set; }
        public DateTime DateCreatedUtc { get; set; }
        public FourDofWebCalculatorLogType Type { get; set; }

        [Required]
        public string Detail { get; set; }

        [StringLength(2048)]
        [Required]
        public string Host { get; set; }
    }
}
