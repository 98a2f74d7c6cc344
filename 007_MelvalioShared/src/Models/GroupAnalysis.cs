/*
 * A stored record of one shot-group analysis. It holds the creating user and UTC time, bore
 * diameter, reference and shooting distances with integer unit codes, and the linked favorite's id
 * and name. It also holds measured group size, MOA value, height, width, radius, average elevation
 * and average windage. Only bore diameter has validation and display attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared.Models
{
    public class GroupAnalysis : ObnoliaTableData
    {
        public string Title { get; set; }

        public string UserId { get; set; }

        public DateTime DateCreatedUtc { get; set; }

        [Required] [Display(Name = "Bore Diameter")]
        public decimal BoreDiameter { get; set; }

        public int BoreDiameterUnits { get; set; }

        public decimal ReferenceDistance { get; set; }

        public int ReferenceUnits { get; set; }

        public decimal Distance { get; set; }

        public int DistanceUnits { get; set; }

        public string Notes { get; set; }
        public string FavoriteId { get; set; }

        public string FavoriteName { get; set; }

        public decimal GroupSize { get; set; }

        public decimal MoaValue { get; set; }

        public decimal Height { get; set; }

        public decimal Width { get; set; }

        public decimal Radius { get; set; }
        public decimal AverageElevation { get; set; }
        public decimal AverageWindage { get; set; }
    }
}
